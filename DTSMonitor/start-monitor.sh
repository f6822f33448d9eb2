#!/usr/bin/env bash
# Starts the node program DTSMonitor.exe under Mono (build it first: dotnet build DTS.sln).
# Usage: DTSMonitor/start-monitor.sh [/hide]     /hide starts it in the tray.
# CONFIGURATION=Release runs the Release build. With no DISPLAY, it starts Xvfb on :99 (XVFB_DISPLAY).
set -e
dir="$(cd "$(dirname "$0")" && pwd)"
exe="$dir/bin/${CONFIGURATION:-Debug}/net48/DTSMonitor.exe"
if [ -z "$DISPLAY" ]; then
    export DISPLAY=":${XVFB_DISPLAY:-99}"
    Xvfb "$DISPLAY" -screen 0 1280x1024x24 >/dev/null 2>&1 &
    sleep 2
fi
# The monitor opens HKCU\Software\Microsoft\Windows\CurrentVersion\Run at load; Mono keeps keys as lowercase folders.
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
export MONO_IOMAP=all
exec mono "$exe" "$@"
