using System.ServiceProcess;

namespace SolidWorks.DTS.Services
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main()
        {
    // Blocks while the service control manager runs the coordinator host.
    ServiceBase.Run(new ServiceBase[] { new CoordinatorServiceHost() });
        }
    }
}
