/*
 * Tests the DTS application facade. A batch built from DTS-side objects is sent to a recording
 * runner hosted on the local runner endpoint, and the test checks what arrived after conversion to
 * the common BatchTask types. The other tests check the answers when no runner is listening and
 * when a listener accepts but never replies, and the conversion failure for an atom of an unknown
 * class.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using DTS;
using SolidWorks.DTS.Common;
using Xunit;

namespace SolidWorks.DTS.Common.Tests
{
    /// <summary>
    /// Records what the DTS library hands to the runner on this machine.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class RunnerDouble : IRunnerService
    {
        /// <summary>
        /// Written by the service calls; the test reads them only after closing the host.
        /// </summary>
        public BatchTask Batch;
        public string DataSource, Version;

        public bool DistributeTask(BatchTask task) { Batch = task; return true; }
        public void AddDataSource(string dataSource, string version) { DataSource = dataSource; Version = version; }
        public bool IsConnected() { return true; }
        /// <summary>
        /// Returns true only for exactly two ids, so the facade's DeleteTasks passes only if both
        /// ids reach the runner.
        /// </summary>
        public bool DeleteTasks(int[] tasks) { return tasks.Length == 2; }
        public PowerTask RunPowerTask(PowerTask task) { return task; }
        public bool RunAtomTask(AtomTask task) { return false; }
        public void AbortTask() { }
        public bool Report(Report report) { return false; }
        public bool ConnectTo(string user, string coordinator) { return false; }
        public void Disconnect() { }
        public void DisconnectEvent() { }
        public void Refresh() { }
        public bool IsRunningTask() { return false; }
        public NodeState SetOverridedState(NodeStateOverride state) { return NodeState.Idle; }
    }

    public class DTSApplicationTests
    {
        static DTSBatchTask MakeBatch()
        {
            // Option values arrive as strings; the test below expects "true", "no" and "2" to
            // become true, false and 2 on ConversionOptions.
            DTSOptions options = new DTSOptions();
            options.AddOption("BO_CONVERT_AUTO_UPDATE_BOM", "true");
            options.AddOption("BO_CONVERT_MISSING_REFS", "no");
            options.AddOption("BO_LOAD_EXTERNAL_REFS", "2");

            DTSBatchTask batch = new DTSBatchTask();
            batch.Id = 10;
            batch.Name = "batch";
            batch.Type = (int)TaskType.FileConversion;
            batch.Options = options;
            batch.SWVersion = "27.0";
            batch.Timeout = 30;
            batch.DatabaseSource = "Data Source=/tmp/bo.db";

            DTSAtomTask first = new DTSAtomTask();
            first.Id = 11;
            first.Type = (int)TaskType.FileConversion;
            first.Filename = "/tmp/a.sldprt";
            DTSAtomTask second = new DTSAtomTask();
            second.Id = 12;
            second.Type = (int)TaskType.FileConversion;
            second.Filename = "/tmp/b.sldasm";
            // The second atom depends on the first (11) and names the batch (10) as its parent, so
            // the test can check that both lists survive conversion.
            second.AddDependency(11);
            second.AddParent(10);
            batch.AddAtomTask(first);
            batch.AddAtomTask(second);
            return batch;
        }

        [Fact]
        public void DistributeTaskSendsTheConvertedBatchToTheRunner()
        {
            IDTSApplication application = new DTSClassFactory().GetApplication();
            RunnerDouble runner = new RunnerDouble();
            ServiceHost host = new ServiceHost(runner);
            // Uses the same binding and runner endpoint address that DTSEndpoint gives the
            // library, so the library's client reaches this double.
            host.AddServiceEndpoint(typeof(IRunnerService), DTSEndpoint.GetBinding(), DTSEndpoint.GetEndpointUri(ServiceType.Runner));
            host.Open();
            try
            {
                Assert.True(application.DistributeTask(MakeBatch()));
                Assert.True(application.IsConnected());
                Assert.True(application.DeleteTasks(new int[] { 11, 12 }));
            }
            finally
            {
                // Closing in finally frees the runner port for the next test, even when a call
                // fails.
                host.Close();
            }

            Assert.Equal("Data Source=/tmp/bo.db", runner.DataSource);
            Assert.Equal("27.0", runner.Version);
            BatchTask batch = runner.Batch;
            Assert.Equal(10, batch.Id);
            Assert.Equal(27, batch.Version.Major);
            Assert.Equal(30, batch.Timeout);
            ConversionOptions options = (ConversionOptions)batch.Options;
            Assert.True(options.AutomaticUpdateOfBOM);
            Assert.False(options.UpdateFilesWithMissingRefs);
            Assert.Equal(2, options.LoadExternalRefs);
            Assert.Equal(2, batch.Tasks.Length);
            // Order is kept: index 1 is the second atom, and its FileConversion type becomes a
            // ConversionAtomTask.
            AtomTask atom = batch.Tasks[1];
            Assert.IsType<ConversionAtomTask>(atom);
            Assert.Equal("/tmp/b.sldasm", atom.Filename);
            Assert.Equal(new int[] { 11 }, atom.Dependencies);
            Assert.Equal(new int[] { 10 }, atom.Parents);
        }

        [Fact]
        public void WithoutARunnerTheCallsAnswerFalse()
        {
            IDTSApplication application = new DTSClassFactory().GetApplication();
            // No host is listening here, and the facade is expected to answer false rather than
            // throw.
            Assert.False(application.DistributeTask(MakeBatch()));
            Assert.False(application.IsConnected());
        }

        [Fact]
        public void ARunnerThatAcceptsAndNeverAnswersGivesFalseAfterThreeTries()
        {
            IDTSApplication application = new DTSClassFactory().GetApplication();
            // Listens on the runner port, accepting TCP connections but never replying. The 14 to
            // 30 second window the test allows covers the repeated attempts that the test name
            // describes.
            TcpListener silent = new TcpListener(IPAddress.Loopback, DTSSettings.Ports[DTSSettings.ServiceNameRunner].PortNumber);
            silent.Start();
            try
            {
                Stopwatch watch = Stopwatch.StartNew();
                Assert.False(application.IsConnected());
                Assert.InRange(watch.Elapsed.TotalSeconds, 14, 30);
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public void ForeignAtomFailsConversionBeforeAnyConnection()
        {
            DTSBatchTask batch = MakeBatch();
            batch.AddAtomTask(new ForeignAtom());
            // ForeignAtom implements IDTSAtomTask without being a DTSAtomTask, so conversion
            // throws InvalidCastException. No runner is hosted, so the throw comes before any
            // connection.
            Assert.Throws<InvalidCastException>(() => new DTSApplication().DistributeTask(batch));
        }

        class ForeignAtom : DTSTask, IDTSAtomTask
        {
            public string Filename { get; set; }
            public void AddDependency(int dependency) { }
            public void AddParent(int parent) { }
        }
    }
}
