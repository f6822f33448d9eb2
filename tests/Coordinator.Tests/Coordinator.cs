/*
 * Provides the coordinator fixture shared by the coordinator collection's tests, plus a recording
 * node that they inspect. The constructor moves any existing DTS.db aside, creates a fresh
 * database, shifts every port up by 10000, hosts the TestNode next to the real Node and Task
 * services, and connects it as localhost. Dispose undoes this in reverse. Static helpers each open
 * a proxy for one call, while Distribute, Run and WaitFor let tests drive a batch and wait on what
 * the node receives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using SolidWorks.DTS.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolidWorks.DTS.Services.Tests
{
    /// <summary>
    /// A node for the tests: it takes every atom and records what the coordinator sends it. Being
    /// on the initiator's machine, it also receives the initiator's reports.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TestNode : IRunnerService
    {
        /// <summary>
        /// Calls can arrive concurrently under ConcurrencyMode.Multiple, so each list is read and
        /// written only under its own lock.
        /// </summary>
        public readonly List<AtomTask> Started = new List<AtomTask>();
        public readonly List<Report> Reports = new List<Report>();

        public bool RunAtomTask(AtomTask task) { lock (Started) Started.Add(task); return true; }
        public bool Report(Report report) { lock (Reports) Reports.Add(report); return true; }
        /// <summary>
        /// Runs the power task on a clone against a fresh Node and returns the clone, leaving the
        /// received task untouched.
        /// </summary>
        public PowerTask RunPowerTask(PowerTask task) { PowerTask result = task.Clone(); result.Execute(new Node()); return result; }
        public void AbortTask() { }
        public bool DeleteTasks(int[] tasks) { return false; }
        public bool DistributeTask(BatchTask task) { return false; }
        public bool ConnectTo(string user, string coordinator) { return false; }
        public void Disconnect() { }
        public void DisconnectEvent() { }
        public void Refresh() { }
        public bool IsConnected() { return false; }
        public bool IsRunningTask() { return false; }
        public void AddDataSource(string dataSource, string version) { }
        public NodeState SetOverridedState(NodeStateOverride state) { return NodeState.Idle; }

        /// <summary>
        /// Matches on Id, the id the test chose, not on InternalId, and returns a snapshot array
        /// taken under the lock.
        /// </summary>
        public AtomTask[] Runs(int hostId) { lock (Started) return Started.Where(a => a.Id == hostId).ToArray(); }
        public T[] Received<T>() where T : Report { lock (Reports) return Reports.OfType<T>().ToArray(); }
        /// <summary>
        /// True when any status report with that state lists the id among its joined ids.
        /// </summary>
        public bool Told(TaskState status, int hostId) { return Received<StatusReport>().Any(r => r.Status == status && r.Joined.Contains(hostId)); }
    }

    /// <summary>
    /// The coordinator's node and task services, joined as CoordinatorServiceHost.OnStart joins
    /// them, on a fresh DTS.db (an existing one is put back afterwards) and on ports 10000 above
    /// the configured ones, with the test node connected as "localhost".
    /// </summary>
    public class Coordinator : IDisposable
    {
        public static readonly Identity Creator = new Identity("localhost", "tester");
        public readonly TestNode Node = new TestNode();
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();
        private readonly string saved = DTSSettings.DatabaseLocation + ".saved";
        /// <summary>
        /// Shared by every Distribute call in the process, and each batch and each atom takes the
        /// next number. For example, Distribute(2) on a fresh run gives batch 1001 and atoms 1002
        /// and 1003.
        /// </summary>
        private static int nextId = 1000;

        public Coordinator()
        {
            // A .saved file left by an interrupted run is the one to put back.
            if (!File.Exists(saved) && File.Exists(DTSSettings.DatabaseLocation)) File.Move(DTSSettings.DatabaseLocation, saved);
            // Runs even when the file was just moved, since File.Delete does nothing for a missing
            // file, so the database created next starts empty.
            File.Delete(DTSSettings.DatabaseLocation);
            try
            {
                Assert.True(DatabaseManager.EnsureCoordinatorDBExistence());
                DTSSettings.LoadPorts();
                // Shifted after loading so that every endpoint built below uses the new numbers;
                // for example, 16162 becomes 26162. The shifted values stay in the static table
                // for the rest of the process.
                foreach (Port port in DTSSettings.Ports.Values) port.PortNumber += 10000;
                Uri runner = DTSEndpoint.GetEndpointUri(ServiceType.Runner);
                hosts.Add(new ServiceHost(Node, runner));
                hosts[0].AddServiceEndpoint(typeof(IRunnerService), DTSEndpoint.GetBinding(), runner);
                hosts.Add(ServiceHost<NodeService, INodeService>.GetServiceHost(ServiceType.Node));
                hosts.Add(ServiceHost<TaskService, ITaskService>.GetServiceHost(ServiceType.Task));
                hosts.ForEach(h => h.Open());
                Connect("localhost");
            }
            catch (Exception)
            {
                // Aborts whatever hosts were opened and puts the saved database back before
                // rethrowing.
                Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            // Aborts in the reverse order of opening, so the Node and Task services go before the
            // test runner host.
            for (int i = hosts.Count - 1; i >= 0; i--) hosts[i].Abort();
            File.Delete(DTSSettings.DatabaseLocation);
            if (File.Exists(saved)) File.Move(saved, DTSSettings.DatabaseLocation);
        }

        public static T Tasks<T>(Func<TaskServiceProxy, T> call)
        {
            TaskServiceProxy proxy = TaskServiceProxy.Create();
            // The proxy is closed even when the call throws, so no channel stays open between
            // calls.
            try { return call(proxy); } finally { proxy.Close(); }
        }

        public static T Nodes<T>(Func<NodeServiceProxy, T> call)
        {
            NodeServiceProxy proxy = NodeServiceProxy.Create();
            try { return call(proxy); } finally { proxy.Close(); }
        }

        /// <summary>
        /// Only the idle test node ("localhost") is handed tasks; a busy node is never called.
        /// </summary>
        public static bool Connect(string machine, NodeState status = NodeState.Idle)
        {
            return Nodes(p => p.Connect(new Node { Machine = machine, User = "tester", Status = status, ArchitectureCPU = ComputerArchitecture.X64 }));
        }

        public static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "timed out");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// A batch of atoms, due now unless scheduled later, distributed to the coordinator.
        /// </summary>
        public static BatchTask Distribute(int atoms, bool afterPrevious = false, Identity creator = null, double inSeconds = -1, Action<BatchTask> shape = null)
        {
            BatchTask batch = new BatchTask { Id = ++nextId, Name = "batch", Creator = creator ?? Creator, Version = new ProductVersion(27, 0),
                Type = TaskType.FileConversion, Timeout = 30, AfterPrevious = afterPrevious, Scheduled = DateTime.Now.AddSeconds(inSeconds) };
            for (int i = 0; i < atoms; i++)
            {
                batch.AddTask(new ConversionAtomTask { Id = ++nextId, Name = "atom", Filename = "/tmp/" + nextId + ".sldprt" });
            }
            if (shape != null) shape(batch);
            Assert.True(Tasks(p => p.DistributeTask(batch)));
            return batch;
        }

        /// <summary>
        /// The node's execution report for an atom it was handed.
        /// </summary>
        public static void Finish(AtomTask atom, TaskState status = TaskState.Completed, TaskResult result = TaskResult.Succeeded, string executor = "localhost")
        {
            // The report carries the atom's InternalId, as the coordinator knows it, not the Id
            // the test chose.
            ExecutionReport report = new ExecutionReport { Id = atom.InternalId, Status = status, Result = result, Initiator = atom.Creator,
                Executor = new Identity(executor, "tester"), Version = atom.Version };
            Tasks(p => { p.Report(report); return true; });
        }

        /// <summary>
        /// Waits until the node has been handed the atom (its nth run), and returns it.
        /// </summary>
        public AtomTask Run(AtomTask atom, int run = 1)
        {
            WaitFor(() => Node.Runs(atom.Id).Length >= run);
            // Runs are kept in arrival order, so the nth run is at index run - 1.
            return Node.Runs(atom.Id)[run - 1];
        }

        public static BatchTask Batch(BatchTask batch, TaskFilter filter = TaskFilter.All)
        {
            // Matches on Creator as well as Id, because batches from different creators may share
            // an Id.
            return Tasks(p => p.GetDistributedBatches(filter)).FirstOrDefault(b => b.Id == batch.Id && b.Creator.Equals(batch.Creator));
        }

        public static AtomTask[] Atoms(BatchTask batch)
        {
            DateTime modified = DateTime.MinValue;
            return Tasks(p => p.GetDistributedAtoms(Batch(batch), ref modified));
        }
    }

    /// <summary>
    /// xUnit creates one Coordinator for all classes in this collection and disposes it after the
    /// last of them.
    /// </summary>
    [CollectionDefinition("coordinator")]
    public class CoordinatorCollection : ICollectionFixture<Coordinator> { }
}
