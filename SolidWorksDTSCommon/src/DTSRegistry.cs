using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;
using DTS;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// Configuration settings used by multiple components of the DTS architecture.
    /// </summary>
    public static class DTSRegistry
    {
        #region Registry Keys

        /// <summary>
        /// Registry Key name for the name of the machine which is hosting the DTS Coordinator service.
        /// </summary>
        public static readonly string RegCoordinatorMachine = "Coordinator Machine";

        /// <summary>
        /// Registry Key name for the name of the url that gives the endpoint for the DTS Coordinator service.
        /// </summary>
        public static readonly string RegCoordinator = "Coordinator";

        /// <summary>
        /// Registry Key name for the whether the Monitor has launched the DTS Coordinator service.  Determining if this was an auto-launch or not.
        /// </summary>
        public static readonly string RegHasLaunchedCoordinator = "Has Launched Coordinator";

        /// <summary>
        /// Registry Key name for the maximum size of the Task log, displayed on the DTS Monitor, Task Details tab.
        /// </summary>
        public static readonly string RegTaskLogSize = "Task Log Size";

        /// <summary>
        /// Registry Key name for the current state of the DTS Scheduler.
        /// </summary>
        public static readonly string RegStateOverride = "State Override";

        /// <summary>
        /// Registry Key name for the horizontal position of the DTS Monitor dialog.
        /// </summary>
        public static readonly string RegDialogLocationX = "Dialog X";

        /// <summary>
        /// Registry Key name for the vertical position of the DTS Monitor dialog.
        /// </summary>
        public static readonly string RegDialogLocationY = "Dialog Y";

        /// <summary>
        /// Registry Key name for the width of the DTS Monitor dialog.
        /// </summary>
        public static readonly string RegDialogSizeWidth = "Dialog Width";

        /// <summary>
        /// Registry Key name for the height of the DTS Monitor dialog.
        /// </summary>
        public static readonly string RegDialogSizeHeight = "Dialog Height";

        /// <summary>
        /// Registry Key name for the state (minimized, maximized, normal) of the DTS Monitor dialog.
        /// </summary>
        public static readonly string RegDialogState = "Dialog State";

        /// <summary>
        /// Registry Key name for the position of the vertical splitter dividing the Task List and Task Details on the DTS Monitor dialog.
        /// </summary>
        public static readonly string RegDialogSplitterDistance = "Splitter Distance";

        /// <summary>
        /// Registry Key name format string for the width of a column in a grid control in the DTS Monitor dialog.
        /// </summary>
        public static readonly string RegDialogColumnWidth = "{0} Width";

        /// <summary>
        /// Registry Key name for the number of seconds of idle activity before the DTS Service Manager normally begins service shutdown.
        /// </summary>
        public static readonly string RegIdleTimeout = "Idle Timeout";

        /// <summary>
        /// Registry Key name for the collection of DTS Coordinator AddressURIs that the DTS Monitor has seen.  This is used to remember coordinators from session to session.
        /// </summary>
        public static readonly string RegMRUCoordinators = "Coordinators";

        /// <summary>
        /// Registry Key name for whether logging of Service activity is enabled.  Used by all Services.
        /// </summary>
        public static readonly string RegIsLoggingEnabled = "Is Logging Enabled";

        /// <summary>
        /// Registry Key name for the amount of information written to the Service Extended Log files.  Used by all Services.
        /// </summary>
        public static readonly string RegLoggingLevel = "Logging Level";

        /// <summary>
        /// Registry Key name for whether Task Nodes should abort their parents in their AbortTaskTree method.
        /// </summary>
        public static readonly string RegAbortParents = "Abort Parents";

        #endregion // Keys

        /// <summary>
        /// Current registry path to write SolidWorks DTS specific settings.
        /// </summary>
        private static string SWRegistryPath
        {
            // The key is per product version, so each installed version keeps separate settings,
            // for example Software\SolidWorks\<version string>.
            get { return string.Format(@"Software\SolidWorks\{0}", global::DTS.DTSBackOffice.GetSWVersionString()); }
        }

        /// <summary>
        /// Current registry path to write SolidWorks DTS specific settings.
        /// </summary>
        private static string RegistryPath
        {
            // Path.Combine joins with a backslash, which is also the registry separator, so it
            // works for key paths here.
            get { return System.IO.Path.Combine(SWRegistryPath, DTSSettings.ProductName); }
        }

        #region opening/creating registry keys

        /// <summary>
        /// Opening read-only never creates the key and may return null. Opening writable creates
        /// the key if it is missing, so callers asking for write access get a key unless creation
        /// throws.
        /// </summary>
        private static RegistryKey GetCurrentUser(string key, bool writable)
        {
            RegistryKey currentUser = Registry.CurrentUser.OpenSubKey(key, writable);
            if (currentUser == null && writable)
            {
                currentUser = Registry.CurrentUser.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            return currentUser;
        }

        private static RegistryKey GetLocalMachine(string key, bool writable)
        {
            RegistryKey localMachine = Registry.LocalMachine.OpenSubKey(key, writable);
            if (localMachine == null && writable)
            {
                localMachine = Registry.LocalMachine.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            return localMachine;
        }

        /// <summary>
        /// The key returned by each of these accessors belongs to the caller, who must dispose it.
        /// </summary>
        public static Microsoft.Win32.RegistryKey GetLocalMachineGeneral(bool writable) { return GetLocalMachine(GetRegistryPathGeneral(), writable); }

        public static Microsoft.Win32.RegistryKey GetCurrentUserTS(bool writable) { return GetCurrentUser(GetRegistryPathTS(), writable); }
        public static Microsoft.Win32.RegistryKey GetCurrentUserDTS(bool writable) { return GetCurrentUser(GetRegistryPathDTS(), writable); }
        public static Microsoft.Win32.RegistryKey GetCurrentUserGeneral(bool writable) { return GetCurrentUser(GetRegistryPathGeneral(), writable); }
        public static Microsoft.Win32.RegistryKey GetCurrentUserUI(bool writable) { return GetCurrentUser(GetRegistryPathUserInterface(), writable); }
        public static Microsoft.Win32.RegistryKey GetCurrentUserMRU(bool writable) { return GetCurrentUser(GetRegistryPathMRU(), writable); }

        #endregion

        /// <summary>
        /// Task Scheduler settings sit beside the product key under the version key, not under the
        /// product name; the DTS key is nested one level below them.
        /// </summary>
        private static string GetRegistryPathTS() { return System.IO.Path.Combine(SWRegistryPath, "Task Scheduler"); }
        private static string GetRegistryPathDTS() { return System.IO.Path.Combine(GetRegistryPathTS(), "DTS"); }
        private static string GetRegistryPathGeneral() { return RegistryPath; }
        private static string GetRegistryPathUserInterface() { return System.IO.Path.Combine(RegistryPath, "UI"); }
        private static string GetRegistryPathMRU() { return System.IO.Path.Combine(RegistryPath, "MRU"); }

        /// <summary>
        /// Never throws: a null key, a missing value or any read error all yield defaultValue.
        /// </summary>
        public static object GetValue(RegistryKey regKey, string name, object defaultValue)
        {
            try
            {
                if (regKey == null)
                {
                    return defaultValue;
                }
                return regKey.GetValue(name, defaultValue);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Reports failure as false instead of throwing; a null key also ends up here through the
        /// caught exception.
        /// </summary>
        public static bool SetValue(RegistryKey regKey, string name, object value)
        {
            try
            {
                regKey.SetValue(name, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
