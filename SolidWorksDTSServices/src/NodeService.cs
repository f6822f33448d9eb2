/*
 * Keeps a registry of worker nodes, keyed by machine name, and hands Idle nodes to a task service
 * when nodes are requested. Connect, UpdateNode and Disconnect keep the dictionary current, and
 * they wake a background request loop whenever a node reports Idle; RequestNodes sets how many
 * nodes are wanted and wakes the same loop. Each round of the loop picks random Idle nodes that
 * are not quarantined and passes them to the task service, which returns an array of nodes and the
 * updated request count. The loop then pings the returned nodes to refresh their status and drops
 * any that fail to answer. A second loop waits out each quarantine before waking the request loop
 * again, so freed nodes are reconsidered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using SolidWorks.DTS.Common;
using System.Linq;

namespace SolidWorks.DTS.Services
{
    /// <summary>
    /// One service instance handles every call, and calls may run concurrently, which is why the
    /// node dictionary and the request count each have their own lock.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class NodeService : INodeService, IDisposable
    {
        /// <summary>
        /// Holds one entry per machine name, because a node that connects again replaces its
        /// earlier entry.
        /// </summary>
        private Dictionary<string, Node> nodes;
        /// <summary>
        /// Holds the number of nodes still wanted, and at 0 the request loop does nothing.
        /// RequestNodes overwrites it, and so does the out value from NodesAvailable.
        /// </summary>
        private int requests;
        private Consumer consumer, quarantineConsumer;
        private Log log;
        /// <summary>
        /// Holds the last connected node flagged as Coordinator, and RefreshCoordinator targets
        /// this node's machine.
        /// </summary>
        private Node coordinator;

        public NodeService()
        {
            nodes = new Dictionary<string, Node>();
            requests = 0;
            log = new Log(DTSSettings.EventLogSourceNode);

            // Both loops start here so that they are already waiting before the first Connect or
            // RequestNodes call.
            consumer = new Consumer(ConsumeRequests);
            consumer.Start();

            quarantineConsumer = new Consumer(FreeQuarantine);
            quarantineConsumer.Start();
        }

        public void Dispose()
        {
            // Signals the request and quarantine loops' ExitEvents, then tells every connected node
            // that the coordinator is going away.
            consumer.ExitEvent.Set();
            quarantineConsumer.ExitEvent.Set();
            BroadcastDisconnect();
        }

        public Node[] GetNodes()
        {
            Node[] n = null;

            // The copy is taken under the lock, so the returned array is a snapshot, and later
            // connects and disconnects do not change its length.
            lock (((ICollection)nodes).SyncRoot)
            {
                n = new Node[nodes.Count];
                nodes.Values.CopyTo(n, 0);
            }

            return n;
        }

        private void RefreshCoordinator()
        {
            try
            {
                // If no coordinator node has connected yet, coordinator is null and the failure is
                // logged only as a warning, so Connect still returns true.
                RunnerServiceProxy runnerService = RunnerServiceProxy.CreateFast(new DummyRunnerCallback(), coordinator.Machine);
                runnerService.Refresh();
                runnerService.Close();
            }
            catch (Exception ex)
            {
                log.WriteWarning(ex);
            }
        }

        public bool Connect(Node node)
        {
            try
            {
                lock (((ICollection)nodes).SyncRoot)
                {
                    // A machine that connects again replaces its old entry, including its old
                    // Quarantine and Status, with the incoming node.
                    if (nodes.ContainsKey(node.Machine))
                    {
                        nodes.Remove(node.Machine);
                    }

                    nodes.Add(node.Machine, node);
                }

                // Only non-coordinator nodes make the coordinator machine refresh.
                if (node.Coordinator)
                {
                    coordinator = node;
                }
                else
                {
                    RefreshCoordinator();
                }

                // A node that connects as Idle can be handed out at once, so the request loop is
                // woken.
                if (node.Status == NodeState.Idle)
                {
                    consumer.ConsumeEvent.Set();
                }

                return true;
            }
            catch (Exception ex)
            {
                log.WriteError(ex);
            }

            return false;
        }

        public bool IsConnected(String machine)
        {
            lock (((ICollection)nodes).SyncRoot)
            {
                return nodes.ContainsKey(machine);
            }
        }

        public void Disconnect(String machine)
        {
            lock (((ICollection)nodes).SyncRoot)
            {
                nodes.Remove(machine);
            }
        }

        public void UpdateNode(Node node)
        {
            try
            {
                lock (((ICollection)nodes).SyncRoot)
                {
                    // Updates for unknown machines are ignored. Only CurrentTask and Status are
                    // copied, so the stored node's Quarantine value is kept.
                    if (!nodes.ContainsKey(node.Machine))
                    {
                        return;
                    }

                    Node n = nodes[node.Machine];
                    n.CurrentTask = node.CurrentTask;
                    n.Status = node.Status;
                }

                if (node.Status == NodeState.Idle)
                {
                    consumer.ConsumeEvent.Set();
                }
            }
            catch (KeyNotFoundException ex)
            {
                log.WriteWarning(ex);
            }
        }

        public void RequestNodes(int requests, out int totalNodes)
        {
            lock (this)
            {
                // This replaces the count rather than adding to it, so calling with 3 and then
                // with 2 leaves 2 outstanding.
                this.requests = requests;
                totalNodes = nodes.Count;
            }

            consumer.ConsumeEvent.Set();
        }

        public void Quarantine(String machine)
        {
            lock (((ICollection)nodes).SyncRoot)
            {
                // With one node or none, nothing is quarantined, so a lone node can still be
                // selected.
                if (nodes.Count <= 1)
                {
                    return;
                }

                if (nodes.ContainsKey(machine))
                {
                    // The current TickCount marks when the quarantine started, and
                    // GetRandomAvailableNodes compares it against NodeQuarantineTimeout.
                    nodes[machine].Quarantine = Environment.TickCount;
                    quarantineConsumer.ConsumeEvent.Set();
                }
            }
        }

        private void FreeQuarantine()
        {
            while (quarantineConsumer.WaitEvents())
            {
                // Each quarantine signal waits one full timeout and then wakes the request loop,
                // which can now select nodes whose quarantine has ended.
                Thread.Sleep((int)DTSTimeout.NodeQuarantineTimeout);
                consumer.ConsumeEvent.Set();
            }
        }

        private List<Node> GetRandomAvailableNodes(int requestCount)
        {
            List<Node> randomNodes = new List<Node>();
            List<Node> availableNodes = new List<Node>();
            Random rand = new Random();

            lock (((ICollection)nodes).SyncRoot)
            {
                int tickCount = Environment.TickCount;

                foreach (Node node in nodes.Values)
                {
                    // Int subtraction wraps in an unchecked context, so this survives the
                    // TickCount rollover. With Quarantine = int.MaxValue - 1000 and tickCount =
                    // int.MinValue + 1000, the difference is 2001. A Quarantine of 0 means never
                    // quarantined.
                    bool inQuarantine = node.Quarantine != 0 && tickCount - node.Quarantine < (int)DTSTimeout.NodeQuarantineTimeout;

                    if (node.Status == NodeState.Idle && !inQuarantine)
                    {
                        availableNodes.Add(node);
                    }
                }
            }

            // Nodes are drawn without replacement. With 5 eligible nodes and a requestCount of 3,
            // three distinct nodes are returned; with a requestCount of 10, all 5 are returned in
            // random order.
            while (availableNodes.Count > 0 && randomNodes.Count < requestCount)
            {
                int index = rand.Next(0, availableNodes.Count);
                randomNodes.Add(availableNodes[index]);
                availableNodes.RemoveAt(index);
            }

            return randomNodes;
        }

        private void ConsumeRequests()
        {
            while (consumer.WaitEvents())
            {
                // Locking the service keeps RequestNodes from overwriting requests during a round.
                // Each continue releases the lock and waits for the next signal.
                lock (this)
                {
                    if (requests == 0)
                    {
                        continue;
                    }

                    List<Node> randomNodes = GetRandomAvailableNodes(requests);

                    if (randomNodes.Count == 0)
                    {
                        continue;
                    }

                    TaskServiceProxy taskService = TaskServiceProxy.Create();

                    try
                    {
                        // `requests` is passed as out, so the task service sets the
                        // outstanding count.
                        Node[] availableNodes = taskService.NodesAvailable(randomNodes.ToArray(), out requests);
                        taskService.Close();

                        if (availableNodes != null && availableNodes.Length > 0)
                        {
                            // While at least one pinged node is still Idle, another round is
                            // triggered for any remaining requests.
                            if (PingNodes(availableNodes))
                            {
                                consumer.ConsumeEvent.Set();
                            }
                        }
                    }
                    catch (TimeoutException ex)
                    {
                        log.WriteError(ex);
                        // The channel has failed here, so it is aborted rather than closed.
                        taskService.Abort();
                    }
                    catch (CommunicationException ex)
                    {
                        log.WriteError(ex);
                        taskService.Abort();
                    }
                    catch (Exception ex)
                    {
                        log.WriteError(ex);
                    }
                }
            }
        }

        private void BroadcastDisconnect()
        {
            lock (((ICollection)nodes).SyncRoot)
            {
                foreach (KeyValuePair<String, Node> node in nodes)
                {
                    RunnerServiceProxy taskRunnerService = RunnerServiceProxy.CreateFast(new DummyRunnerCallback(), node.Value.Machine);

                    // A failure aborts only this node's proxy, and the loop goes on to notify the
                    // remaining nodes.
                    try
                    {
                        taskRunnerService.DisconnectEvent();
                        taskRunnerService.Close();
                    }
                    catch (Exception)
                    {
                        taskRunnerService.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Updates each node's status from its ping. Nodes that time out or fail to communicate are
        /// removed. Returns true if any node is Idle.
        /// </summary>
        private bool PingNodes(Node[] pingNodes)
        {
            List<string> noResponseNodes = new List<string>();
            bool anyIdle = false;

            foreach (Node node in pingNodes)
            {
                RunnerServiceProxy taskRunnerService = RunnerServiceProxy.Create(new DummyRunnerCallback(), node.Machine);

                try
                {
                    PingPowerTask powerTask = new PingPowerTask();
                    taskRunnerService.RunPowerTask(powerTask);
                    taskRunnerService.Close();

                    // The remote ping runs outside the lock, and the lock is taken only to store
                    // the result. A node that disconnected during the ping is skipped.
                    lock (((ICollection)nodes).SyncRoot)
                    {
                        if (nodes.ContainsKey(node.Machine))
                        {
                            nodes[node.Machine].Status = powerTask.Status;

                            if (powerTask.Status == NodeState.Idle)
                            {
                                anyIdle = true;
                            }
                        }
                    }
                }
                catch (TimeoutException)
                {
                    taskRunnerService.Abort();
                    // Nodes that time out or fail to communicate are recorded here and removed
                    // after the loop.
                    noResponseNodes.Add(node.Machine);
                }
                catch (CommunicationException)
                {
                    taskRunnerService.Abort();
                    noResponseNodes.Add(node.Machine);
                }
                catch (Exception ex)
                {
                    // Any other exception is only logged, and the node stays registered with its
                    // old status.
                    log.WriteError(ex);
                }
            }

            // All removals are done in one locked pass after every ping has finished.
            lock (((ICollection)nodes).SyncRoot)
            {
                foreach (String machine in noResponseNodes)
                {
                    nodes.Remove(machine);
                }
            }

            return anyIdle;
        }
    }
}
