/*
 * Integration tests that drive the shared coordinator through its proxies and check, through the
 * recording TestNode, what it hands out and reports. The first tests follow whole jobs: node
 * registration, a batch from distribution to completion, and termination followed by restart. The
 * rest pin down the rules these depend on: status reports and retries, batch and dependency
 * ordering, termination by creator, report forwarding, quarantine, and RequestBus and Request
 * timing.
 */
using System;
using System.Linq;
using System.Threading;
using SolidWorks.DTS.Common;
using Xunit;
using static SolidWorks.DTS.Services.Tests.Coordinator;

namespace SolidWorks.DTS.Services.Tests
{
    [Collection("coordinator")]
    public class CoordinatorTests
    {
        private readonly Coordinator coordinator;
        private readonly TestNode node;

        public CoordinatorTests(Coordinator coordinator)
        {
            this.coordinator = coordinator;
            node = coordinator.Node;
            // xUnit builds this class again for each test, so every test starts with localhost
            // connected as Idle, whatever the previous test left.
            Connect("localhost");
        }

        // ---- the jobs ----

        [Fact]
        public void NodeServiceKeepsTheNodesThatConnect()
        {
            Assert.True(Connect("node2", NodeState.Busy));
            Assert.Contains(Nodes(p => p.GetNodes()), n => n.Machine == "node2" && n.Status == NodeState.Busy);
            Assert.True(Nodes(p => p.IsConnected("node2")));
            Nodes(p => { p.Disconnect("node2"); return true; });
            WaitFor(() => !Nodes(p => p.IsConnected("node2")));
        }

        [Fact]
        public void DistributedBatchIsScheduledQueuedPooledHandedToTheNodeAndReported()
        {
            BatchTask batch = Distribute(2);
            AtomTask first = coordinator.Run(batch.Tasks[0]), second = coordinator.Run(batch.Tasks[1]);
            Assert.Equal(Creator, first.Creator);
            Assert.Equal("27.0", first.Version.ToString());
            Assert.Equal(30, first.Timeout);
            Assert.NotEqual(first.InternalId, second.InternalId);
            foreach (TaskState state in new[] { TaskState.Scheduled, TaskState.Queued })
            {
                Assert.True(node.Told(state, batch.Id), state.ToString());
            }
            // The batch itself is reported as Scheduled and Queued, and its atoms also go through
            // Pooled and InProgress once handed to the node.
            foreach (TaskState state in new[] { TaskState.Scheduled, TaskState.Queued, TaskState.Pooled, TaskState.InProgress })
            {
                Assert.True(node.Told(state, first.Id), state.ToString());
            }

            BatchTask listed = Batch(batch, TaskFilter.InProgress);
            Assert.Equal(2, listed.TasksTotal);
            DateTime modified = DateTime.MinValue;
            AtomTask[] atoms = Tasks(p => p.GetDistributedAtoms(listed, ref modified));
            Assert.Equal(new[] { first.Id, second.Id }, atoms.Select(a => a.Id));
            Assert.All(atoms, a => Assert.Equal(TaskState.InProgress, a.Status));
            // modified is updated through ref, so asking again with nothing changed returns no
            // atoms.
            Assert.Empty(Tasks(p => p.GetDistributedAtoms(listed, ref modified)));

            Finish(first);
            Finish(second);
            WaitFor(() => node.Received<CompletionReport>().Any(r => r.Id == batch.Id));
            Assert.Contains(node.Received<ExecutionReport>(), r => r.Id == second.Id && r.Result == TaskResult.Succeeded);
            listed = Batch(batch, TaskFilter.Finished);
            Assert.Equal(TaskState.Completed, listed.Status);
            Assert.Equal(2, listed.TasksCompleted);
            Assert.All(Tasks(p => p.GetDistributedAtoms(listed, ref modified)), a => Assert.Equal(TaskState.Completed, a.Status));
        }

        [Fact]
        public void DeletedBatchIsTerminatedAndRestoreBringsItBack()
        {
            BatchTask batch = Distribute(1, inSeconds: 3600);
            BatchTask listed = Batch(batch, TaskFilter.Scheduled);
            // The Executor set on the terminate request is kept as the batch's executor, as the
            // later assertion on its user shows.
            listed.Executor = new Identity("localhost", "deleter");
            Tasks(p => { p.TerminateTask(listed); return true; });
            Assert.True(node.Told(TaskState.Terminated, batch.Tasks[0].Id));
            listed = Batch(batch, TaskFilter.Finished);
            Assert.Equal(TaskState.Terminated, listed.Status);
            Assert.Equal("deleter", listed.Executor.User);

            Assert.True(Tasks(p => p.RestartTask(listed)));
            Finish(coordinator.Run(batch.Tasks[0]));
            WaitFor(() => Batch(batch).Status == TaskState.Completed);
        }

        // ---- the rules they rest on ----

        [Fact]
        public void UpdateTaskStatusPoolsRunningAndRunsAnAbortedAtomThreeTimesInAll()
        {
            BatchTask batch = Distribute(1);
            AtomTask atom = coordinator.Run(batch.Tasks[0]);
            // A Running report from the node is forwarded to the initiator, but the coordinator's
            // own state for the atom stays Pooled.
            StatusReport running = new StatusReport { Status = TaskState.Running, Initiator = Creator, Version = atom.Version };
            running.AddJoined(atom.InternalId);
            Tasks(p => { p.Report(running); return true; });
            Assert.True(node.Told(TaskState.Running, atom.Id));
            Assert.Equal(TaskState.Pooled, Atoms(batch)[0].Status);

            // Each abort sends the atom out again with Retried one higher, so runs 1, 2 and 3 show
            // Retried 0, 1 and 2. After the third abort the atom is Failed, the batch counts as
            // Completed and no fourth run appears.
            for (int run = 1; run <= 3; run++)
            {
                atom = coordinator.Run(batch.Tasks[0], run);
                Assert.Equal(run - 1, atom.Retried);
                Finish(atom, TaskState.Aborted, TaskResult.Aborted);
            }
            WaitFor(() => Batch(batch).Status == TaskState.Completed);
            Assert.Equal(TaskState.Failed, Atoms(batch)[0].Status);
            Assert.Equal(3, node.Runs(atom.Id).Length);
        }

        [Fact]
        public void AfterPreviousBatchWaitsForTheBatchQueuedBeforeIt()
        {
            BatchTask first = Distribute(1, afterPrevious: true);
            BatchTask waiting = Distribute(1, afterPrevious: true);
            BatchTask free = Distribute(1);
            AtomTask firstAtom = coordinator.Run(first.Tasks[0]);
            AtomTask freeAtom = coordinator.Run(free.Tasks[0]);
            // Leaves time in which the waiting atom would be handed out if it were not held back;
            // the free batch has already run alongside the first.
            Thread.Sleep(500);
            Assert.Empty(node.Runs(waiting.Tasks[0].Id));
            Assert.Equal(TaskState.Queued, Atoms(waiting)[0].Status);

            Finish(firstAtom);
            Finish(coordinator.Run(waiting.Tasks[0]));
            Finish(freeAtom);
            WaitFor(() => Batch(waiting).Status == TaskState.Completed && Batch(free).Status == TaskState.Completed);
        }

        [Fact]
        public void AtomWaitsUntilItsDependenciesHaveEnded()
        {
            // The shape step sets the dependency by the test-chosen Id before the batch is sent.
            BatchTask batch = Distribute(2, shape: b => b.Tasks[1].Dependencies = new[] { b.Tasks[0].Id });
            AtomTask part = coordinator.Run(batch.Tasks[0]);
            Thread.Sleep(500);
            Assert.Empty(node.Runs(batch.Tasks[1].Id));

            Finish(part);
            Finish(coordinator.Run(batch.Tasks[1]));
            WaitFor(() => Batch(batch).Status == TaskState.Completed);
        }

        [Fact]
        public void TerminateTasksTakesHostIdsOfItsCreatorOnly()
        {
            Identity other = new Identity("localhost", "other");
            BatchTask mine = Distribute(2, inSeconds: 3600);
            // The other creator's batch reuses mine's Id, so only the creator passed to
            // TerminateTasks tells them apart.
            BatchTask theirs = Distribute(1, creator: other, inSeconds: 3600, shape: b => b.Id = mine.Id);

            // Terminating an atom's Id ends that atom alone, and its sibling stays Scheduled.
            Assert.True(Tasks(p => p.TerminateTasks(new[] { mine.Tasks[1].Id }, Creator)));
            Assert.Equal(new[] { TaskState.Scheduled, TaskState.Terminated }, Atoms(mine).Select(a => a.Status).ToArray());
            Assert.True(Tasks(p => p.TerminateTasks(new[] { mine.Id }, Creator)));
            Assert.Equal(TaskState.Terminated, Batch(mine).Status);
            Assert.Equal(TaskState.Scheduled, Batch(theirs).Status);
            StatusReport report = node.Received<StatusReport>().Last(r => r.Status == TaskState.Terminated);
            // Terminating the batch reports the batch id and then the atom that was still live;
            // the atom terminated earlier is not listed again.
            Assert.Equal(new[] { mine.Id, mine.Tasks[0].Id }, report.Joined);

            Assert.True(Tasks(p => p.TerminateTasks(new[] { mine.Id }, other)));
            Assert.Equal(TaskState.Terminated, Batch(theirs).Status);
        }

        [Fact]
        public void ExecutionReportOfATerminatedAtomLeavesItTerminatedAndReachesTheInitiatorUnderItsHostId()
        {
            BatchTask batch = Distribute(1);
            AtomTask atom = coordinator.Run(batch.Tasks[0]);
            // The atom is terminated while it is running. Its later completion report is forwarded
            // to the initiator under the test-chosen Id, and the atom's state stays Terminated.
            Assert.True(Tasks(p => p.TerminateTasks(new[] { atom.Id }, Creator)));
            Finish(atom);
            WaitFor(() => node.Received<ExecutionReport>().Any(r => r.Id == atom.Id));
            Assert.Equal(TaskState.Terminated, Atoms(batch)[0].Status);
        }

        [Fact]
        public void ReportsForAnIdWithNoAtomAreForwardedAsTheyCame()
        {
            BatchTask batch = Distribute(1, inSeconds: 3600);
            // 999999 matches no atom, yet the report reaches the initiator unchanged. A status
            // report joined only to the batch's InternalId leaves the batch Scheduled.
            ExecutionReport execution = new ExecutionReport { Id = 999999, Status = TaskState.Completed, Result = TaskResult.Succeeded, Initiator = Creator,
                Executor = new Identity("localhost", "tester"), Version = new ProductVersion(27, 0) };
            Tasks(p => { p.Report(execution); return true; });
            StatusReport status = new StatusReport { Status = TaskState.InProgress, Initiator = Creator, Version = new ProductVersion(27, 0) };
            status.AddJoined(Batch(batch).InternalId);
            Tasks(p => { p.Report(status); return true; });
            Assert.Contains(node.Received<ExecutionReport>(), r => r.Id == 999999);
            Assert.Equal(TaskState.Scheduled, Batch(batch).Status);
        }

        [Fact]
        public void SeriousFailureQuarantinesItsExecutorOnly()
        {
            // node2 is connected as Busy, so it is never handed the atom and appears only as the
            // executor named in a report.
            Assert.True(Connect("node2", NodeState.Busy));
            BatchTask batch = Distribute(1);
            AtomTask atom = coordinator.Run(batch.Tasks[0]);
            Finish(atom);
            // A plain Failed result from localhost does not quarantine it; only the FailedTimeout
            // from node2 does.
            Finish(atom, TaskState.Failed, TaskResult.Failed, "localhost");
            // The TickCount readings before and after bracket the call, and node2's Quarantine
            // value must fall between them.
            int before = Environment.TickCount;
            Finish(atom, TaskState.Failed, TaskResult.FailedTimeout, "node2");
            int after = Environment.TickCount;

            Node[] nodes = Nodes(p => p.GetNodes());
            Assert.Equal(0, nodes.Single(n => n.Machine == "localhost").Quarantine);
            Assert.InRange(nodes.Single(n => n.Machine == "node2").Quarantine, before, after);
            // Disconnecting node2 keeps it out of later tests, which share the fixture.
            Nodes(p => { p.Disconnect("node2"); return true; });
            WaitFor(() => Batch(batch).Status == TaskState.Completed);
        }

        [Fact]
        public void RequestBusKeepsOneRequestPerTaskOldestFirstAndDropsOneOverriddenTwice()
        {
            RequestBus bus = new RequestBus();
            Func<int, Request> request = id => new Request(new ConversionAtomTask { InternalId = id, Timeout = 60 }, s => { });
            Request first = request(1);
            bus.AddRequest(first);
            // A second request for id 1 is ignored while one is pending, so only two are counted.
            bus.AddRequest(request(1));
            bus.AddRequest(request(2));
            Assert.Equal(2, bus.GetPendingRequestCount());
            // Once the first request is marked started it is no longer offered, leaving request 2
            // next and one pending.
            first.SetRequested();
            Assert.Equal(2, bus.GetNextRequest().Id);
            Assert.Equal(1, bus.GetPendingRequestCount());

            bus.AddRequestOverride(1);
            bus.AddRequestOverride(1);
            // After two overrides, the original request object for id 1 is offered again; after a
            // third override, the bus offers request 2 instead.
            Assert.Same(first, bus.GetNextRequest());
            bus.AddRequestOverride(1);
            Assert.Equal(2, bus.GetNextRequest().Id);
            bus.RemoveRequestById(2);
            Assert.Null(bus.GetNextRequest());
        }

        [Fact]
        public void RequestTimesOutOnceAfterItsLastStart()
        {
            int timeouts = 0;
            Request request = new Request(new ConversionAtomTask { InternalId = 1, Timeout = 1 }, s => Interlocked.Increment(ref timeouts));
            request.SetRequested();
            Thread.Sleep(400);
            request.SetOverrided();
            Thread.Sleep(400);
            request.SetRequested();
            // Timeline with Timeout 1: started at 0 ms, overridden at 400, started again at 800.
            // At 1600 ms, 800 after the last start, nothing has fired; at 2200 ms exactly one
            // timeout has. So the first start no longer counts, and the timer runs from the last
            // start.
            Thread.Sleep(800);
            Assert.Equal(0, timeouts);
            Thread.Sleep(600);
            Assert.Equal(1, timeouts);
            request.Dispose();
        }
    }
}
