using System;
using System.Threading;
using System.Windows.Forms;
using SolidWorks.DTS.Common;
using SolidWorks.DTS.Services;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;

namespace DTSMonitor
{
    static class Program
    {
        private static Thread runnerServiceThread;
        private static Thread monitorThread;

        private static String[] args;

        private static EventWaitHandle serviceStartEvent;
        private static EventWaitHandle exitEvent;

        [STAThread]
        static void Main(String[] args)
        {
            bool createdNew;

            // The named event serves as a single-instance guard. Only the process that creates it
            // runs the service and the window; any later launch just signals it and exits.
            using (EventWaitHandle appMainWindowEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "SW_DTS", out createdNew))
            {
                // the handle was created by this instance
                if (createdNew)
                {
                    Program.args = args;
                    DTSSettings.LoadPorts();

                    // These are manual-reset events so that one Set releases every waiter.
                    // exitEvent is awaited by both Main and the runner thread.
                    exitEvent = new ManualResetEvent(false);
                    serviceStartEvent = new ManualResetEvent(false);

                    runnerServiceThread = new Thread(RunnerService);
                    runnerServiceThread.Start();

                    // The window starts only after the service host is open, so it never runs
                    // while the local runner is not yet listening.
                    serviceStartEvent.WaitOne();

                    // finally start the monitor thread as a STA thread
                    monitorThread = new Thread(MonitorThread);
                    // A new thread defaults to MTA regardless of [STAThread] on Main, and Windows
                    // Forms needs STA.
                    monitorThread.SetApartmentState(ApartmentState.STA);
                    monitorThread.Start();

                    exitEvent.WaitOne();
                }
                else
                {
                    // someone else owns it - signal the running instance and leave
                    appMainWindowEvent.Set();
                }
            }
        }       

        private static void MonitorThread()
        {
            bool hidden = true;

            // The out parameter always replaces the initial value. With no arguments, hidden ends
            // up false.
            HandleArguments(args, out hidden);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new NetworkMonitor(hidden));

            // Closing the window lets the runner thread close the service host and lets Main
            // return.
            exitEvent.Set();
        }

        private static void RunnerService()
        {
            using (ServiceHost runnerService = ServiceHost<RunnerService, IRunnerService>.GetServiceHost(ServiceType.Runner))
            {
                runnerService.Open(); // start service

                // Someone is waiting for the service to be fully opened
                serviceStartEvent.Set();

                // Blocks here until someone else says I am done.
                exitEvent.WaitOne();

                runnerService.Close();
            }
        }

        private static void HandleArguments(String[] args, out bool hidden)
        {
            hidden = false;

            // go over command line arguments
            foreach (String arg in args)
            {
                // if /hide is passed make hidden true
                if (String.Compare(arg, "/hide", true) == 0)
                {
                    hidden = true;
                }
            }
        }
    }
}
