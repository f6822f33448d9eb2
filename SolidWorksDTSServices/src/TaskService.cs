/*
 * A single shared WCF service instance, which may serve concurrent calls, brokers distributed task
 * execution between clients, a node service and per-machine runners. Batches go to a task manager.
 * When the manager frees atom tasks, each is wrapped in a request on the request bus, and the node
 * service is asked for that many nodes. Nodes later offered through NodesAvailable receive pending
 * requests one at a time over runner proxies, and each accepted task is marked in progress and
 * announced to its creator. Incoming execution reports can quarantine the executing machine,
 * requeue or drop the request, and then reach the task manager.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
    // Implementation of ITaskService
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple, MaxItemsInObjectGraph = 2097152)]
    public class TaskService : ITaskService, IDisposable
    {
        /// <summary>
        /// Pending requests, filled by FreeTasksEvent, drained by NodesAvailable and adjusted by
        /// Report and TaskTerminatedEvent; with one instance serving concurrent calls, every caller
        /// shares this bus.
        /// </summary>
        RequestBus requestBus = null;
        TaskManager taskManager = null;
        NodeCountEvent nodeCountEvent = null;
        Common.Log log = null;

        // Constructor
        public TaskService()
        {
            // The log is created first because every later failure path writes to it.
            this.log = new Common.Log(DTSSettings.EventLogSourceTask);
            this.requestBus = new RequestBus();
            bool abortParents = false;
            try
            {
                // Any failure here, such as a missing key, a null value (the cast to int throws)
                // or a non-integer value, falls back to not aborting parents; only a stored value
                // of exactly 1 enables it.
                abortParents = ((int)DTSRegistry.GetLocalMachineGeneral(false).GetValue(DTSRegistry.RegAbortParents) == 1);
            }
            catch (Exception)
            {
                abortParents = false;
            }
            this.taskManager = new TaskManager(abortParents, this.log);
            // The manager calls back into this service through these delegates: freed tasks become
            // requests, reports are forwarded to runners, and terminated tasks are removed from
            // the bus.
            this.taskManager.FreeTasksEvent = new FreeTasksEvent(this.FreeTasksEvent);
            this.taskManager.ReportEvent = new ReportEvent(this.ReportEvent);
            this.taskManager.TaskTerminatedEvent = new TaskTerminatedEvent(this.TaskTerminatedEvent);
            // The delegate is copied from the manager and later invoked by
            // RequestNodesForPendingRequests to pass on the total node count.
            this.nodeCountEvent = this.taskManager.NodeCountEvent;
        }

        public void Dispose()
        {
            this.taskManager.Dispose();
        }

        public Common.BatchTask[] GetDistributedBatches(Common.TaskFilter filter)
        {
            return this.taskManager.GetBatches(filter);
        }
        public Common.AtomTask[] GetDistributedAtoms(Common.BatchTask batch, ref DateTime lastModification)
        {
            return this.taskManager.GetAtoms(batch, ref lastModification);
        }

        /// <summary>
        /// Runs the power task on every node the node service lists and collects each reply. A node
        /// that times out or fails to communicate is logged and skipped, so with three nodes and
        /// one timeout the result holds two entries. Any other exception is logged here and by the
        /// outer handler, then rethrown.
        /// </summary>
        public Common.PowerTask[] BroadcastTask(Common.PowerTask powerTask)
        {
            List<Common.PowerTask> retValue = new List<Common.PowerTask>();
            Common.NodeServiceProxy nodeServiceProxy = Common.NodeServiceProxy.Create();
            try
            {
                Common.Node[] nodes = nodeServiceProxy.GetNodes();
                // The node proxy is closed before any runner is contacted, so the outer timeout
                // and communication handlers only cover failures while fetching or closing the
                // node list.
                nodeServiceProxy.Close();
                foreach (Common.Node node in nodes)
                {
                    Common.RunnerServiceProxy runnerServiceProxy = Common.RunnerServiceProxy.CreateFast(new Common.DummyRunnerCallback(), node.Machine);
                    try
                    {
                        Common.PowerTask ret = runnerServiceProxy.RunPowerTask(powerTask);
                        runnerServiceProxy.Close();
                        retValue.Add(ret);
                    }
                    catch (TimeoutException e)
                    {
                        this.log.WriteError(e);
                        runnerServiceProxy.Abort();
                    }
                    catch (CommunicationException e)
                    {
                        this.log.WriteError(e);
                        runnerServiceProxy.Abort();
                    }
                    catch (Exception e)
                    {
                        this.log.WriteError(e);
                        throw;
                    }
                }
            }
            catch (TimeoutException e)
            {
                this.log.WriteError(e);
                nodeServiceProxy.Abort();
            }
            catch (CommunicationException e)
            {
                this.log.WriteError(e);
                nodeServiceProxy.Abort();
            }
            catch (Exception e)
            {
                this.log.WriteError(e);
                throw;
            }
            return retValue.ToArray();
        }

        public bool DistributeTask(Common.BatchTask batch)
        {
            return this.taskManager.AddBatch(batch);
        }
        public bool UpdateTask(Common.Task task)
        {
            return true;
        }

        /// <summary>
        /// Both conditions must hold: a failed status and one of the listed results. For example,
        /// Failed with Cancelled gives true, Failed with any other result gives false, and a
        /// non-failed status gives false even when the result is Aborted.
        /// </summary>
        bool IsSeriousFailureReport(Common.ExecutionReport report)
        {
            if ((report.Status == Common.TaskState.Failed ||
                 report.Status == Common.TaskState.LicenseFailed ||
                 report.Status == Common.TaskState.FailedAndEdited) &&
                (report.Result == Common.TaskResult.Cancelled ||
                 report.Result == Common.TaskResult.FailedOpenInSW ||
                 report.Result == Common.TaskResult.ExecutorCrashed ||
                 report.Result == Common.TaskResult.Maintenance ||
                 report.Result == Common.TaskResult.FailedTimeout ||
                 report.Result == Common.TaskResult.Aborted))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Non-execution reports go straight to the task manager. Execution reports first pass
        /// through quarantine and the request bus, so the bus is already updated when the manager
        /// handles the report.
        /// </summary>
        public void Report(Common.Report report)
        {
            if (report is Common.ExecutionReport)
            {
                Common.ExecutionReport executionReport = (Common.ExecutionReport)report;
                if (IsSeriousFailureReport(executionReport))
                {
                    Common.NodeServiceProxy nodeServiceProxy = Common.NodeServiceProxy.Create();
                    try
                    {
                        // A quarantine failure of any kind is logged and swallowed, so the report
                        // still updates the bus and reaches the manager.
                        nodeServiceProxy.Quarantine(executionReport.Executor.Machine);
                        nodeServiceProxy.Close();
                    }
                    catch (Exception e)
                    {
                        this.log.WriteError(e);
                        nodeServiceProxy.Abort();
                    }
                }

                if (executionReport.Status == Common.TaskState.Failed ||
                    executionReport.Status == Common.TaskState.FailedAndEdited ||
                    executionReport.Status == Common.TaskState.LicenseFailed)
                {
                    // Any failed status puts the request back under the same task id through the
                    // override call; every other status removes it from the bus.
                    this.requestBus.AddRequestOverride(executionReport.Id);
                }
                else
                {
                    this.requestBus.RemoveRequestById(executionReport.Id);
                }
            }
            this.taskManager.HandleReport(report);
        }

        public void TerminateTask(Common.Task task)
        {
            this.taskManager.TerminateTask(task);
        }

        public bool RestartTask(Common.Task task)
        {
            return this.taskManager.RestartTask(task);
        }

        public bool TerminateTasks(int[] taskIds, Common.Identity taskInitiator)
        {
            return this.taskManager.TerminateTasks(taskIds, taskInitiator);
        }

        /// <summary>
        /// Pairs offered nodes with pending requests in order, first removing requests whose task
        /// the manager reports as cancelled. Only nodes whose runner refused the task are returned.
        /// Once the bus runs dry the loop stops, and the remaining nodes are neither used nor
        /// returned. Nodes that hit a timeout or communication failure are also left out. Other
        /// exceptions are rethrown without logging.
        /// </summary>
        public Common.Node[] NodesAvailable(Common.Node[] nodes, out int requestsLeft)
        {
            System.Threading.Thread.Sleep(50);
            List<Common.Node> unusedNodes = new List<Common.Node>();
            foreach (Common.Node node in nodes)
            {
                Request request = requestBus.GetNextRequest();
                while (request != null && taskManager.IsCancelled(request.Id))
                {
                    requestBus.RemoveRequestById(request.Id);
                    request = requestBus.GetNextRequest();
                }
                if (request == null)
                {
                    break;
                }

                // A separate runner proxy is created for each node and closed or aborted before
                // the next node is tried.
                Common.RunnerServiceProxy runnerServiceProxy = Common.RunnerServiceProxy.Create(new Common.DummyRunnerCallback(), node.Machine);
                try
                {
                    if (runnerServiceProxy.RunAtomTask(request.Task))
                    {
                        // Acceptance is recorded on the request, the task, the manager and finally
                        // the task's creator through ReportEvent, which delivers the InProgress
                        // status to the creator's machine.
                        request.SetRequested();
                        request.Task.Status = Common.TaskState.InProgress;
                        request.Task.Started = DateTime.Now;
                        request.Task.Executor = new Common.Identity(node.Machine, node.User);
                        this.taskManager.UpdateTaskStatus(request.Task);

                        Common.StatusReport statusReport = new Common.StatusReport();
                        statusReport.Status = Common.TaskState.InProgress;
                        statusReport.Initiator = request.Task.Creator;
                        statusReport.Version = request.Task.Version;
                        statusReport.Executor = new Common.Identity(node.Machine, node.User);
                        statusReport.AddJoined(request.Task.Id);
                        ReportEvent(this, statusReport);
                    }
                    else
                    {
                        unusedNodes.Add(node);
                    }
                    runnerServiceProxy.Close();
                }
                catch (TimeoutException e)
                {
                    this.log.WriteError(e);
                    runnerServiceProxy.Abort();
                }
                catch (CommunicationException e)
                {
                    this.log.WriteError(e);
                    runnerServiceProxy.Abort();
                }
                catch (Exception)
                {
                    throw;
                }
            }
            // Tells the caller how many requests still wait after this round, counted after any
            // cancelled requests have been removed.
            requestsLeft = requestBus.GetPendingRequestCount();
            return unusedNodes.ToArray();
        }

        // Delegate TaskReport event handling
        private void ReportEvent(object source, Common.Report report)
        {
            // Delivers the report to the runner on the initiator's machine. For completion and
            // execution reports the manager then learns whether delivery worked. A timeout or
            // communication failure leaves the delivered flag false and is treated as a failed
            // delivery.
            Common.RunnerServiceProxy runnerServiceProxy = Common.RunnerServiceProxy.Create(new Common.DummyRunnerCallback(), report.Initiator.Machine);
            bool reportDelivered = false;
            try
            {
                reportDelivered = runnerServiceProxy.Report(report);
                runnerServiceProxy.Close();
            }
            catch (TimeoutException e)
            {
                this.log.WriteError(e);
                runnerServiceProxy.Abort();
            }
            catch (CommunicationException e)
            {
                this.log.WriteError(e);
                runnerServiceProxy.Abort();
            }
            catch (Exception e)
            {
                this.log.WriteError(e);
                throw;
            }

            if (report is Common.CompletionReport || report is Common.ExecutionReport)
            {
                if (reportDelivered)
                {
                    // The outer check guarantees that one of the two branches below assigns the
                    // id, so the initial 0 is never passed on.
                    int taskId = 0;
                    if (report is Common.ExecutionReport)
                    {
                        taskId = ((Common.ExecutionReport)report).Id;
                    }
                    else if (report is Common.CompletionReport)
                    {
                        taskId = ((Common.CompletionReport)report).Id;
                    }
                    this.taskManager.ReportDelivered(taskId, report.Initiator);
                }
                else
                {
                    this.taskManager.ReportDeliveryFailed();
                }
            }
        }

        // Private methods
        private bool RequestNodesForPendingRequests()
        {
            // With nothing pending, the node service is not contacted and the call counts as a
            // success.
            if (requestBus.GetPendingRequestCount() == 0)
            {
                return true;
            }
            int totalNodesInSystem = 0;
            Common.NodeServiceProxy nodeServiceProxy = Common.NodeServiceProxy.Create();
            try
            {
                // Asks for one node per pending request and receives the total node count, which
                // is passed on through the node-count delegate. True means the request went
                // through; a timeout or communication failure yields false.
                nodeServiceProxy.RequestNodes(requestBus.GetPendingRequestCount(), out totalNodesInSystem);
                nodeServiceProxy.Close();
                this.nodeCountEvent(this, totalNodesInSystem);
                return true;
            }
            catch (TimeoutException e)
            {
                this.log.WriteError(e);
                nodeServiceProxy.Abort();
            }
            catch (CommunicationException e)
            {
                this.log.WriteError(e);
                nodeServiceProxy.Abort();
            }
            catch (Exception e)
            {
                this.log.WriteError(e);
                throw;
            }
            return false;
        }

        /// <summary>
        /// Each freed atom becomes a request carrying this service's timeout callback. One node
        /// request then covers the whole list, and an empty list does nothing.
        /// </summary>
        private void FreeTasksEvent(object source, List<Common.AtomTask> tasks)
        {
            if (tasks.Count > 0)
            {
                foreach (Common.AtomTask task in tasks)
                {
                    Request request = new Request(task, new RequestExecutionTimeoutEvent(this.RequestExecutionTimeoutEvent));
                    this.requestBus.AddRequest(request);
                }
                RequestNodesForPendingRequests();
            }
        }

        public void RequestExecutionTimeoutEvent(object source)
        {
            // The source must be the timed-out Request; any other object makes this cast throw
            // InvalidCastException.
            Request request = (Request)source;
            Common.RunnerServiceProxy runnerServiceProxy = Common.RunnerServiceProxy.Create(new Common.DummyRunnerCallback(), request.Task.Executor.Machine);
            try
            {
                // Asks the runner on the task's executing machine to abort the task, then requests
                // nodes again so pending work can go on.
                runnerServiceProxy.AbortTask();
                runnerServiceProxy.Close();
            }
            catch (TimeoutException e)
            {
                this.log.WriteError(e);
                runnerServiceProxy.Abort();
            }
            catch (CommunicationException e)
            {
                this.log.WriteError(e);
                runnerServiceProxy.Abort();
            }
            catch (Exception e)
            {
                this.log.WriteError(e);
                throw;
            }
            RequestNodesForPendingRequests();
        }

        public void TaskTerminatedEvent(object source, int id)
        {
            // Drops the terminated task's request from the bus so NodesAvailable cannot hand it
            // out again.
            this.requestBus.RemoveRequestById(id);
        }
    }

    /// <summary>
    /// Callback signatures used between the task manager, the requests and this service.
    /// </summary>
    public delegate void FreeTasksEvent(object source, List<Common.AtomTask> tasks);
    public delegate void NodeCountEvent(object source, int totalNodes);
    public delegate void ReportEvent(object source, Common.Report report);
    public delegate void RequestExecutionTimeoutEvent(object source);
    public delegate void TaskTerminatedEvent(object source, int id);
}
