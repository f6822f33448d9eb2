/*
 * Declares the user32 calls and constants used to find when the user last gave input, to walk the
 * window list and read a window's title, class and owning process, and to post or send window
 * messages such as key presses.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// P/Invoke declarations for user input and window access in user32.
    /// </summary>
    public class User32
    {
        /// <summary>
        /// These are uCmd values for GetWindow: GW_HWNDNEXT steps to the next window below in the
        /// z-order, and GW_CHILD gives the first child window.
        /// </summary>
        public const uint GW_HWNDNEXT = 2;
        public const uint GW_CHILD = 5;
        public const uint WM_KEYDOWN = 0x0100;
        public const uint WM_KEYUP = 0x0101;

        /// <summary>
        /// Set cbSize to Marshal.SizeOf of this struct before calling GetLastInputInfo, or the call
        /// fails. On success, dwTime holds the tick count of the last input.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        public static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        [DllImport("user32.dll")]
        public static extern IntPtr GetTopWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref int lpdwProcessId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, string lParam);
    }
}
