using System;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading.Tasks;

using SolidWorks.DTS.Common;
using ServiceType = SolidWorks.DTS.Common.ServiceType;

namespace SolidWorks.DTS.Services
{
    /// <summary>
    /// This class hosts the coordinator service in a Windows service.
    /// The node and task endpoints are implemented in the NodeService and TaskService classes.
    /// </summary>
    internal class CoordinatorServiceHost : ServiceBase
    {
        #region Fields

        /// <summary>
        /// The service host that will allow nodes to communicate with the coordinator.
        /// </summary>
        private ServiceHost nodeServiceHost;

        /// <summary>
        /// The service host that will allow users to communicate with the coordinator.
        /// </summary>
        private ServiceHost taskServiceHost;

        /// <summary>
        /// Log file interface.
        /// </summary>
        private Log log;

        /// <summary>
        /// Designer variable needed by component designers. Not actually used for anything.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CoordinatorServiceHost()
        {
            InitializeComponent();
            // The log is created here rather than in OnStart so every early exit in OnStart can
            // write a warning.
            log = new Log(DTSSettings.EventLogSourceCoordinator);
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// This method is called when the service start event occurs.
        /// </summary>
        /// <param name="args">Service arguments obtained from the Service Control Manager</param>
        protected override void OnStart(string[] args)
        {
            // This service may only be started with the /M argument
            if (args.Length != 1 || string.Compare(args[0], "/M", true) != 0)
            {
                // The Services console passes no start parameters, so only a start that supplies
                // exactly one /M, in any letter case, gets past this check.
                log.WriteWarning("Coordinator service cannot be started manually");
                Stop();
                return;
            }

            // Need a database to start
            if (!File.Exists(DTSSettings.DatabaseLocation))
            {
                // This is checked before any endpoint opens, so nodes and users are never served
                // without the database file.
                log.WriteWarning("Coordinator service database missing");
                Stop();
                return;
            }

            try
            {
                // Get port settings
                DTSSettings.LoadPorts();

                // Instantiate the node service host
                nodeServiceHost =
                    ServiceHost<NodeService, INodeService>.GetServiceHost(ServiceType.Node);

                // Instantiate the task service host
                taskServiceHost =
                    ServiceHost<TaskService, ITaskService>.GetServiceHost(ServiceType.Task);

                // Open the service hosts
                nodeServiceHost.Open();
                // If this open throws, the node host is already open; Stop in the catch runs
                // OnStop, which closes it.
                taskServiceHost.Open();
            }
            catch (Exception ex)
            {
                log.WriteError(ex);
                Stop();
            }
        }

        /// <summary>
        /// This is called when the service is stopped.
        /// </summary>
        protected override void OnStop()
        {
            // Close the service host.
            if (nodeServiceHost != null && (nodeServiceHost.State != CommunicationState.Closed))
            {
                // Hosts stay null when OnStart returned before creating them, hence the null
                // checks; hosts already closed are skipped.
                nodeServiceHost.Close();
            }
            if (taskServiceHost != null && (taskServiceHost.State != CommunicationState.Closed))
            {
                taskServiceHost.Close();
            }
        }

        /// <summary>
        /// Releases all resources used by the CoordinatorServiceHost class.
        /// </summary>
        /// <param name="disposing">Dispose of managed resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Methods
        /// <summary>
        /// This method is required by Visual Studios designer projects.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "CoordinatorServiceHost";
        }

        #endregion
    }
}
