using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using SolidWorks.DTS.Common;

namespace DTS
{
    /// <summary>
    /// The CAD version this build belongs to, where that version is installed, and where the
    /// task-scheduler host keeps its back-office database.
    /// </summary>
    public static class DTSBackOffice
    {
        private const int VERSION_ADDEND = 1992;
        private const string RegBackOfficeDatabase = "Database";

        /// <summary>
        /// The major of Common's assembly version is the CAD major version of this build.
        /// </summary>
        public static int GetSWMajor()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.Major;
        }

        /// <summary>
        /// The product-year name, for example "SolidWorks 2019" for major 27.
        /// </summary>
        public static string GetSWVersionString()
        {
            return "SolidWorks " + (GetSWMajor() + VERSION_ADDEND).ToString();
        }

        /// <summary>
        /// Null when the registry names no installation of that year.
        /// </summary>
        public static string GetSWExecutablePath(int year)
        {
            string folder = GetSetupValue(year, "SolidWorks Folder");
            return (folder == null) ? null : Path.Combine(folder, "sldworks.exe");
        }

        public static string GetSWApiPerformanceJournalPath(int year)
        {
            return GetSetupValue(year, "Performance Journal");
        }

        /// <summary>
        /// The file is the one named under the Task Scheduler key, else BackOffice.db in the
        /// per-user application data folder of this version.
        /// </summary>
        public static string GetBackOfficeDatabaseSource()
        {
            string file = DTSRegistry.GetValue(DTSRegistry.GetCurrentUserTS(false), RegBackOfficeDatabase, null) as string;
            if (String.IsNullOrEmpty(file))
            {
                file = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SolidWorks"), GetSWVersionString()), "BackOffice.db");
            }
            // Enlist=False: under Mono, threads that opened a WCF channel carry an ambient transaction that never commits.
            return String.Format("Data Source={0};Enlist=False", file);
        }

        private static string GetSetupValue(int year, string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(String.Format(@"Software\SolidWorks\SolidWorks {0}\Setup", year)))
            {
                return DTSRegistry.GetValue(key, name, null) as string;
            }
        }
    }
}
