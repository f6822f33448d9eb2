using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;
using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
    /// <summary>
    /// Installer for the coordinator service.
    /// </summary>
    [RunInstaller(true)]
    public class CoordinatorServiceInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Designer variable needed by component designers.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates an instance of the coordinator service installer and adds the service installer and the service
        /// process installer to the installer collection.
        /// </summary>
        public CoordinatorServiceInstaller()
        {
            InitializeComponent();

            // Instantiate installers for process and services.
            ServiceInstaller serviceCoordinatorInstaller = new ServiceInstaller();
            ServiceProcessInstaller processCoordinatorInstaller = new ServiceProcessInstaller();
            
            // The registered service name comes from DTSSettings; the display name is only what
            // the Services console shows.
            serviceCoordinatorInstaller.ServiceName = DTSSettings.ServiceNameCoordinator;
            serviceCoordinatorInstaller.DisplayName = "SW Distributed TS Coordinator Service";
            // The service never starts at boot, and OnStart refuses any start without a single /M
            // argument, so whatever starts it must pass /M.
            serviceCoordinatorInstaller.StartType = ServiceStartMode.Manual;

            this.Installers.Add(serviceCoordinatorInstaller);

            // The services run under the system account
            processCoordinatorInstaller.Account = ServiceAccount.LocalSystem;
            // LocalSystem needs no credentials, so user name and password stay null.
            processCoordinatorInstaller.Username = null;
            processCoordinatorInstaller.Password = null;

            // Both installers go in Installers so install and uninstall handle the service and its
            // process together.
            this.Installers.Add(processCoordinatorInstaller);
        }

        /// <summary>
        /// Releases all resources used by the CoordinatorServiceInstaller class.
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

        /// <summary>
        /// This method is required by Visual Studios designer projects.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
