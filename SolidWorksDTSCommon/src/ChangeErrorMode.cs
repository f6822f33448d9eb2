using System;
using System.Runtime.InteropServices;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// Sets the process error mode and restores the previous one when disposed.
    /// </summary>
    public struct ChangeErrorMode : IDisposable
    {
        private uint m_oldMode;

        [DllImport("kernel32.dll", EntryPoint = "SetErrorMode")]
        private static extern uint SetErrorMode(uint newMode);

        public ChangeErrorMode(ErrorModes mode)
        {
            // SetErrorMode returns the mode that was in force before the call, and that value is
            // kept so Dispose can put it back.
            m_oldMode = SetErrorMode((uint)mode);
        }

        /// <summary>
        /// Explicit implementation, so restoring happens through a using block or a cast to
        /// IDisposable.
        /// </summary>
        void IDisposable.Dispose()
        {
            SetErrorMode(m_oldMode);
        }
    }
}
