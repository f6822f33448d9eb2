using System;
using System.Runtime.InteropServices;
using System.Threading;

#pragma warning disable CS8625

namespace SolidWorks.DTS.Services
{
	using SolidWorks.DTS.Common;

	/// <summary>
	/// Polls the time since the last user input once a second and raises the event only when the
	/// idle state flips.
	/// </summary>
	public class IdleMonitor
	{
		// This object will be notified when the machine has changed state between idle and not idle.
		private event IdleEvent idleEvent;
		// This timer monitors the system's idle state.
		private Timer idleTimer;
		// The amount of time in milliseconds that the system must be idle so that the machine is considered idle.
		private uint idleTimeout;
		// Indicates whether the system is idle or not.
		private bool idle;

		// Constructor of the monitor.  The idle timeout is given in milliseconds.
		public IdleMonitor(uint idleTimeout)
		{
			this.idleTimeout = idleTimeout;
			this.idleEvent = null;
			this.idle = false;

			// Start a timer with a one second interval to check idle status.
			idleTimer = new Timer(IdleTimer,
									  null,
									  (int)DTSTimeout.SystemIdleTimerResolution,
									  (int)DTSTimeout.SystemIdleTimerResolution);
		}


		public IdleEvent IdleEvent
		{
			set { idleEvent = value; }
		}

		// Returns the timeout of the idle state in seconds.
		public uint IdleTimeout
		{
			// Stored in milliseconds, reported in seconds; 90000 ms gives 90.
			get { return idleTimeout / 1000; }
		}

		// Call this function to determine the idle state manually.
		public bool IsIdle()
		{
			User32.LASTINPUTINFO lastInputInfo = new User32.LASTINPUTINFO();
			lastInputInfo.cbSize = (uint)Marshal.SizeOf(lastInputInfo);
			User32.GetLastInputInfo(ref lastInputInfo);
			// The unsigned subtraction still gives the right elapsed time after the tick counter
			// wraps around.
			return ((uint)(Environment.TickCount - lastInputInfo.dwTime) > idleTimeout);
		}

		// Internal function to handle idle state changes and send notifications to the notification handler.
		private void IdleTimer(Object state)
		{
			bool isIdle = IsIdle();
			// Comparing with the last known state means handlers get called once per change, not
			// on every tick.
			if (isIdle != idle)
			{
				idle = isIdle;
				idleEvent?.Invoke(this);
			}
		}
	}
}
