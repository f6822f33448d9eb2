using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Xml;
using System.Net;
using System.ServiceModel;

using DTS;


namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// Configuration settings used by multiple components of the DTS architecture.
    /// </summary>
    public static class DTSSettings
    {
        #region Service Settings

        /// <summary>
        /// Null until LoadPorts runs, so Ports returns null before the first load.
        /// </summary>
        private static Dictionary<string, Port> ports;

        /// <summary>
        /// Loades the Port numbers from the BO_DTSPorts.config file into the provate 'ports' dictionary.
        /// </summary>
        /// <returns>Whether the numbers were loaded successfully.</returns>
        public static bool LoadPorts()
        {
            // The dictionary is replaced on every call, so reloading drops entries from an earlier
            // load.
            XmlDocument portDoc = new XmlDocument();
            ports = new Dictionary<string, Port>();
            try
            {
               // Any error while reading the file is swallowed, such as a missing file, a missing
               // name attribute, a non-numeric port or a duplicate name. Ports added before the
               // error are kept, and the rest fall back to defaults below.
               portDoc.Load(SettingsPath);
               foreach (XmlNode portNode in portDoc.GetElementsByTagName("port"))
               {
                  string portServiceName = portNode.Attributes["name"].Value;
                  Port port = new Port(int.Parse(portNode.InnerText));
                  ports.Add(portServiceName, port);
               }
            }
            catch (Exception)
            {
            }

            // Each of the three core services always ends up with an entry. A service absent from
            // the file gets its default port marked NotFound, which makes the method return false.
            if (!ports.ContainsKey(ServiceNameNode))
            {
               ports.Add(ServiceNameNode, new Port(PortDefaultNumberNode, PortState.NotFound));
            }
            if (!ports.ContainsKey(ServiceNameTask))
            {
               ports.Add(ServiceNameTask, new Port(PortDefaultNumberTask, PortState.NotFound));
            }
            if (!ports.ContainsKey(ServiceNameRunner))
            {
               ports.Add(ServiceNameRunner, new Port(PortDefaultNumberRunner, PortState.NotFound));
            }

            ports[ServiceNameRunner].ValidateRange(PortDefaultNumberRunner);
            ports[ServiceNameNode].ValidateRange(PortDefaultNumberNode);
            ports[ServiceNameTask].ValidateRange(PortDefaultNumberTask);
            
            // True only if every port, including any extra ones read from the file, is in the
            // Valid state.
            foreach (Port port in ports.Values)
            {
               if (port.PortState != PortState.Valid)
               {
                  return false;
               }
            }

            return true;
        }

        /// <summary>
        /// A Dictionary of the Ports used by each service and whether they are OK.
        /// </summary>
        public static Dictionary<string, Port> Ports
        {
            get { return ports; }
        }

        #endregion Ports

        #region Path Settings

        /// <summary>
        /// The path to the folder containing this executing assembly.  Intended for other programs running from the same folder.
        /// </summary>
        public static string RunningPath
        {
            // This is the folder of this assembly, not of the host executable, so the config file
            // and the service manager are looked up next to this file.
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// The full path to the Services configuration file.
        /// </summary>
        private static string SettingsPath
        {
            get { return Path.Combine(RunningPath, SettingsFilename); }
        }

        /// <summary>
        /// The name of the Services configuration file.
        /// </summary>
        public static string SettingsFilename
        {
            get { return "BO_DTSPorts.config"; }
        }

        /// <summary>
        /// The name of the Dts Product.  Same for all components, services, and monitors of the DTS architecture.
        /// </summary>
        public static string ProductName
        {
            // Read from the file version resource of this assembly; the registry path and the
            // database folder both depend on it.
            get { return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductName; }
        }

        /// <summary>
        /// The name of the machine on which this component is running.
        /// </summary>
        public static string MachineName
        {
            // Falls back to the NetBIOS name if DNS lookup fails, so the two results may differ in
            // form.
            get 
            {
                try
                {
                    return Dns.GetHostName();
                }
                catch (Exception)
                {
                    return Environment.MachineName;
                }
            }
        }

        /// <summary>
        /// The full path to the DTS Database
        /// </summary>
        public static string DatabaseLocation
        {
            get { return Path.Combine(DatabaseDirectory, DatabaseName); }
        }

        /// <summary>
        /// The name of the DTS Database file (as in "MyDts.db")
        /// </summary>
        public static string DatabaseName
        {
            get { return "DTS.db"; }
        }

        /// <summary>
        /// The full path to the DTS database's constainer directory.
        /// </summary>
        public static string DatabaseDirectory
        {
            // Machine-wide folder, not per user. Example:
            // CommonApplicationData\SolidWorks\<version>\<product>\DTS_7. Changing DatabaseVersion
            // points at a new, empty folder.
            get { return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SolidWorks"), global::DTS.DTSBackOffice.GetSWVersionString()), ProductName, DatabaseVersion); }
        }

        /// <summary>
        /// The full path to the ServiceManager executable.
        /// </summary>
        public static string ServiceManagerPath
        {
            get { return Path.Combine(RunningPath, "DTSServiceManager.exe"); }
        }

        public static readonly string ServiceNameCoordinator = "CoordinatorServiceHost";
        public static readonly string ServiceNameRunner = "RunnerService";
        public static readonly string ServiceNameTask = "TaskService";
        public static readonly string ServiceNameNode = "NodeService";
        public static readonly string EventLogSourceCoordinator = "swDTSCoordinatorService";
        public static readonly string EventLogSourceRunner = "swDTSRunnerService";
        public static readonly string EventLogSourceTask = "swDTSTaskService";
        public static readonly string EventLogSourceNode = "swDTSNodeService";
        public static readonly string EventLogSourceMonitor = "swDTSMonitor";

        /// <summary>
        /// Defaults used when the config file does not list a port. Task, Node and Runner take
        /// three consecutive numbers: 16162, 16163 and 16164.
        /// </summary>
        public static readonly int PortDefaultNumberTask = 16162;
        public static readonly int PortDefaultNumberNode = 16163;
        public static readonly int PortDefaultNumberRunner = 16164;
        public static readonly string DatabaseVersion = "DTS_7";
        #endregion Paths

    }
}
