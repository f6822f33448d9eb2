/*
 * Runs this machine as a worker node for a coordinator, as a WCF service that client tools call
 * and that calls them back over a duplex channel. ConnectTo builds the node description, registers
 * it with the coordinator and starts a ping timer; if the ping fails, a reconnect timer takes over
 * until Connector succeeds. Node state (Idle, Busy, Processing) comes from the idle monitor, the
 * task runner and the client's override, and every change is pushed to the coordinator. Finished
 * tasks flow from TaskRunner through TaskFinishedEvent to the coordinator. Reports sent to this
 * node are written to a database chosen by initiator user and version, using a map kept in an XML
 * file. Most members read node, so ConnectTo has to run first.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Management;
using SolidWorks.DTS.Common;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Diagnostics;

namespace SolidWorks.DTS.Services
{
    /// <summary>
    /// A single instance serves every client, and Multiple concurrency lets calls run on several
    /// threads at once. That is why the shared fields are guarded with lock(this).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple
        , IncludeExceptionDetailInFaults = true, MaxItemsInObjectGraph = 2097152)]
    public class RunnerService : IRunnerService, IDisposable
    {
        /// <summary>
        /// Stays null until ConnectTo calls InitNode. Report and AddDataSource check for null;
        /// DistributeTask, Disconnect and DeleteTasks use node.Machine directly.
        /// </summary>
        private Node node;
        /// <summary>
        /// Passed to every proxy factory, and compared case-insensitively with the machine name in
        /// InitNode. It is empty until ConnectTo sets it.
        /// </summary>
        private string coordinator;
        private IdleMonitor idleMonitor;
        private TaskRunner taskRunner;
        private Log log;
        /// <summary>
        /// Written by ConnectTo, Disconnect, Pinger and Connector under lock(this). IsConnected
        /// reads it without the lock.
        /// </summary>
        private bool connected;
        /// <summary>
        /// Set only by SetOverridedState. IsFree checks it before the idle monitor and the task
        /// runner.
        /// </summary>
        private NodeStateOverride overrideState;
        /// <summary>
        /// Maps a user name to a map from a version string to a data source string. It is loaded
        /// from XML in the constructor and saved after each AddDataSource and on Dispose.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> dataSources;
        /// <summary>
        /// The client's duplex channel. ConnectTo, SetOverridedState and IsRunningTask refresh it.
        /// It is set to null whenever a call on it throws, so later notifications are skipped until
        /// a client calls one of those again.
        /// </summary>
        private IRunnerServiceCallback callback;
        /// <summary>
        /// Fires Pinger periodically while connected. Pinger disposes it when the connection is
        /// lost, and Connector creates it again once a reconnect succeeds.
        /// </summary>
        private Timer pingTimer;
        /// <summary>
        /// Fires Connector while disconnected and is disposed once a reconnect succeeds, so it
        /// takes turns with pingTimer.
        /// </summary>
        private Timer connectionTimer;

        public RunnerService()
        {
            node = null;
            coordinator = "";
            connected = false;
            overrideState = NodeStateOverride.None;
            // The log is created first because ReadDataSources and TaskRunner both write errors to
            // it.
            log = new Log(DTSSettings.EventLogSourceRunner);
            ReadDataSources();
            taskRunner = new TaskRunner(log);
            // Hooks TaskFinishedEvent below so that every task the runner completes is reported to
            // the coordinator.
            taskRunner.TaskFinishedEvent = new TaskFinishedEvent(TaskFinishedEvent);
            const int DEF_IDLE_TIMEOUT = 180;
            // The registry value is in seconds, defaults to 180 and is stored as an int, so it is
            // unboxed as int before the uint cast.
            uint idleTimeout = (uint)(int)DTSRegistry.GetValue(DTSRegistry.GetCurrentUserGeneral(false)
                    , DTSRegistry.RegIdleTimeout, DEF_IDLE_TIMEOUT);
            // Converts seconds to milliseconds: the default 180 becomes 180000.
            idleMonitor = new IdleMonitor(idleTimeout  * 1000);
            idleMonitor.IdleEvent = new IdleEvent(IdleEvent);
        }

        public void Dispose()
        {
            // Writes the monitor's timeout back to the same registry value the constructor read.
            // It then saves the data source map, clears leftover CAD processes and closes the
            // runner's instance.
            DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true), DTSRegistry.RegIdleTimeout, (int)idleMonitor.IdleTimeout);
            SaveDataSources();
            taskRunner.KillZombieSWProcesses();
            taskRunner.CloseInstance();
        }

        /// <summary>
        /// Execute runs on the clone, and the clone is returned as the result. node is passed as it
        /// stands, so it is null before any ConnectTo.
        /// </summary>
        public PowerTask RunPowerTask(PowerTask task)
        {
            PowerTask result = task.Clone();
            result.Execute(node);
            return result;
        }

        private bool IsFree()
        {
            // Paused is checked first, so it wins over everything else, including idleness.
            if (overrideState == NodeStateOverride.Paused) return false;
            // Allowed makes the node free whether or not the machine is idle or the runner
            // is busy.
            if (overrideState == NodeStateOverride.Allowed) return true;
            // With no override, both conditions must hold: the machine has idled past the timeout,
            // and the task runner reports itself free.
            return idleMonitor.IsIdle() && taskRunner.IsFree();
        }

        public bool RunAtomTask(AtomTask task)
        {
            // Each check runs only if the previous one passed, so a false result means nothing was
            // started and nothing was reported.
            bool result = IsFree();
            if (result) result = !taskRunner.IsRunningTask();
            if (result) result = taskRunner.IsSupported(task);
            if (result)
            {
                // The coordinator is told Processing with the task id before the task starts, so it does
                // not send a second task in the meantime.
                UpdateNodeStatus(NodeState.Processing, task.InternalId);
                // Started only after the Processing update has been sent, so the coordinator's
                // view is already set when the task begins.
                taskRunner.RunAtomTask(task);
                // Notifying the client is best effort: a failed callback is logged and dropped,
                // and the method still returns true.
                lock (this)
                {
                    try
                    {
                        if (callback != null) callback.OnTaskStarted(task);
                    }
                    catch (Exception e) { callback = null; log.WriteError(e); }
                }
            }
            return result;
        }

        public void AbortTask()
        {
            lock (this)
            {
                // Taking lock(this) serialises an abort with reporting, connection changes and the
                // ping handler.
                taskRunner.AbortTask();
            }
        }

        //********************** Reporting ***********************

        public bool Report(Report report)
        {
            // Returns false when no node exists yet, when the initiator is not this node's machine
            // and user, or when the report is none of the three known types.
            bool result = false;
            lock (this)
            {
                if (node == null) return false;
                // Identity equality decides acceptance, so only reports initiated by this node's
                // own machine and user are written to a database.
                if (!new Identity(node.Machine, node.User).Equals(report.Initiator)) return false;
                // NOTE: This part is extremely important: it dispatches the report accourding to its type!
                if (report is StatusReport) result = ReportStatus((StatusReport)report); else
                    if (report is ExecutionReport) result = ReportExecution((ExecutionReport)report); else
                        if (report is CompletionReport) result = ReportCompletion((CompletionReport)report);
            }
            return result;
        }

        /// <summary>
        /// Looks up the database by initiator user and version, then writes through a new
        /// DatabaseManager. Returns false, and logs, when no mapping exists.
        /// </summary>
        private bool ReportStatus(StatusReport report)
        {
            string dataSource;
            bool result = false;

            foreach (int joinedId in report.Joined)
            {
            }

            if (GetDataSource(report, out dataSource))
            {
                DatabaseManager manager = new DatabaseManager(dataSource, log);
                result = manager.WriteStatusReport(report);
            }
            else
                log.WriteError(string.Format("Unknown datasource (user: {0}, version: {1})", report.Initiator.User
                    , report.Version.ToString()));
            return result;
        }

        private bool ReportExecution(ExecutionReport report)
        {
            string dataSource = "";
            bool result = false;

            if (GetDataSource(report, out dataSource))
            {
                DatabaseManager manager = new DatabaseManager(dataSource, log);
                result = manager.WriteExecutionReport(report);
            }
            else
                log.WriteError(string.Format("Unknown datasource (user: {0}, version: {1})", report.Initiator.User
                    , report.Version.ToString()));
            return result;
        }

        /// <summary>
        /// Like the status and execution paths, but it also tells the client the task finished,
        /// whether or not the write succeeded.
        /// </summary>
        private bool ReportCompletion(CompletionReport report)
        {
            string dataSource = "";
            bool result = false;

            if (GetDataSource(report, out dataSource))
            {
                DatabaseManager manager = new DatabaseManager(dataSource, log);
                result = manager.WriteCompletionReport(report);
            }
            else
                log.WriteError(string.Format("Unknown datasource (user: {0}, version: {1})", report.Initiator.User
                    , report.Version.ToString()));
            // Report already holds lock(this) when it calls here. Monitor locks are re-entrant, so
            // taking it again on the same thread does not block.
            lock (this)
            {
                try
                {
                    if (callback != null)
                    {
                        callback.OnTaskFinished();
                    }
                }
                catch (Exception e) { callback = null; log.WriteError(e); }
            }
            return result;
        }

        //************* SolidWorksDTSRunnerService interface implementation *****************

        public bool ConnectTo(string user, string coordinator)
        {
            lock (this)
            {
                // The proxy is created outside the try, so a failure while creating it propagates
                // to the caller rather than returning false.
                NodeServiceProxy proxy = NodeServiceProxy.CreateFast(coordinator);
                // Captures the calling client's duplex channel. This only works when the call
                // arrives through WCF, because OperationContext.Current is null otherwise.
                callback = OperationContext.Current.GetCallbackChannel<IRunnerServiceCallback>();
                try
                {
                    this.coordinator = coordinator;
                    InitNode(user);
                    // InitNode must run first so the coordinator receives a full node description,
                    // with the initial Busy status.
                    connected = proxy.Connect(node);
                    proxy.Close();
                    // Creates the separate thread to check the connection status; timers of an
                    // earlier connect are stopped first, so only this one runs.
                    if (pingTimer != null) pingTimer.Dispose();
                    if (connectionTimer != null) { connectionTimer.Dispose(); connectionTimer = null; }
                    // The ping timer starts even when Connect returns false. Its first tick runs
                    // after one CoordinatorPingTimeout, and Pinger then moves to the reconnect
                    // timer if the coordinator does not report this machine as connected.
                    pingTimer = new Timer(new TimerCallback(Pinger), null, (int)DTSTimeout.CoordinatorPingTimeout, (int)DTSTimeout.CoordinatorPingTimeout);
                }
                catch (System.TimeoutException e)
                {
                    connected = false;
                    log.WriteError(e);
                    proxy.Abort();
                    return false;
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    connected = false;
                    log.WriteError(e);
                    proxy.Abort();
                    return false;
                }
                catch (System.Exception e) { connected = false; log.WriteError(e); throw; }
                // Timeout and communication failures return false after aborting the proxy. Any
                // other exception is rethrown after connected is cleared.
                return connected;
            }
        }

        public bool IsConnected()
        {
            return connected;
        }

        /// <summary>
        /// Local state is cleared and both timers are stopped before the coordinator is contacted,
        /// so the node counts as disconnected here even if that call fails.
        /// </summary>
        public void Disconnect()
        {
            lock (this)
            {
                NodeServiceProxy proxy = NodeServiceProxy.CreateFast(coordinator);
                connected = false;
                callback = null;
                if (pingTimer != null)
                {
                    pingTimer.Dispose();
                    pingTimer = null;
                }
                if (connectionTimer != null)
                {
                    connectionTimer.Dispose();
                    connectionTimer = null;
                }

                try
                {
                    // Needs a node from an earlier ConnectTo. Timeout and communication errors
                    // only abort the proxy and are not logged.
                    proxy.Disconnect(node.Machine);
                    proxy.Close();
                }
                catch (System.TimeoutException) { proxy.Abort(); }
                catch (System.ServiceModel.CommunicationException) { proxy.Abort(); }
                catch (System.Exception) { throw; }
                finally { proxy = null; }
            }
        }

        /// <summary>
        /// Passing true makes Pinger treat the connection as lost whatever the coordinator answers.
        /// It notifies the client and starts the reconnect timer.
        /// </summary>
        public void DisconnectEvent()
        {
            Pinger(true);
        }

        /// <summary>
        /// Only forwards a refresh to the client. A failure is logged as a warning and drops the
        /// callback.
        /// </summary>
        public void Refresh()
        {
            lock (this)
            {
                try
                {
                    if (callback != null)
                    {
                        callback.OnRefresh();
                    }
                }
                catch (Exception e) { callback = null; log.WriteWarning(e); }
            }
        }

        /// <summary>
        /// Takes no lock, and needs a node from ConnectTo. Returns false after logging when the
        /// coordinator cannot be reached or times out.
        /// </summary>
        public bool DistributeTask(BatchTask batch)
        {
            bool result = false;
            // Stamps this node's identity as the creator, overwriting whatever the caller set.
            batch.Creator = new Identity(node.Machine, node.User);
            TaskServiceProxy proxy = TaskServiceProxy.Create(coordinator);
            try
            {
                result = proxy.DistributeTask(batch);
                proxy.Close();
            }
            catch (System.TimeoutException e)
            {
                proxy.Abort();
                log.WriteError(e);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                proxy.Abort();
                log.WriteError(e);
            }
            catch (System.Exception)
            {
                throw;
            }
            return result;
        }

        //************************ Events handling ******************************

        private void IdleEvent(object source)
        {
            // Since the runner service just starts up it assumes itself to be in the busy state.
            // Once the client setts his overriden state it may change to the free state.
            if (connected)
                if (node.Status != NodeState.Processing)
                {
                    // A Processing node keeps its state until its task finishes. Only other nodes are
                    // switched between Idle and Busy here.
                    UpdateStatus(IsFree());
                }
            // The monitor passes itself as the source, and SetOverridedState passes this service.
            // Only the monitor's events push the state to the client, because SetOverridedState
            // returns the status directly.
            if (source == idleMonitor)
            {
                lock (this)
                {
                    try
                    {
                        if (callback != null) callback.OnStateChanged(node.Status);
                    }
                    catch (Exception e) { callback = null; log.WriteWarning(e); }
                }
            }
        }

        /// <summary>
        /// true reports Idle and false reports Busy; both send task id 0 to the coordinator.
        /// </summary>
        private void UpdateStatus(bool idle)
        {
            if (idle)
            {
                // Idling is only possible when the idle timeout exceed and the task runner is not busy.
                // The free state is only set when no local nor coordinated tasks run on the current node.
                // if the node idled by the idle timeout it means it has no local tasks to be performed,
                // but possibly it may take a coordinated task to be run already. Thus it's just imposible to
                // update it's state w/o having involved the coordinator.
                // Any local tasks may only be run if the node is in the Idle state.
                // Local tasks don't have to be reported to the coordinator, the runner node handles them on its own.
                UpdateNodeStatus(NodeState.Idle, 0);
            }
            else
            {
                // The running enry is set instantly when a local or coordinated task is being run.
                // NOTE: DistributeTask also sets the running state, because the coordinated task will be
                // handled by the coordinator anyway.
                lock (taskRunner)
                {
                    // The CAD instance is closed before the node is reported as Busy, so a
                    // busy machine does not keep it open.
                    taskRunner.CloseInstance();
                }
                // Sent after the instance is closed, with task id 0, meaning no current task.
                UpdateNodeStatus(NodeState.Busy, 0);
            }
        }

        // Invoked by the TaskRunner
        void TaskFinishedEvent(object source, Report report)
        {
            // Created before anything else, so a creation failure throws before the client is told
            // the task finished.
            TaskServiceProxy proxy = TaskServiceProxy.Create(coordinator);

            lock (this)
            {
                try
                {
                    if (callback != null)
                    {
                        callback.OnTaskFinished();
                    }
                }
                catch (Exception e) { callback = null; log.WriteError(e); }
            }

            // The executor is stamped here rather than by TaskRunner, using the identity from
            // ConnectTo.
            report.Executor = new Identity(node.Machine, node.User);
            if (report is ExecutionReport)
            {
                ExecutionReport exReport = (ExecutionReport)report;
                // Uses local time, not UTC.
                exReport.Finished = DateTime.Now;
                LogJournal(exReport);
            }
            try
            {
                // If the send fails with a timeout or communication error, the report is only
                // logged and is not retried.
                proxy.Report(report);
                proxy.Close();
            }
            catch (System.TimeoutException e)
            {
                log.WriteError(e);
                proxy.Abort();
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                log.WriteError(e);
                proxy.Abort();
            }
            catch (System.Exception e)
            {
                log.WriteError(e);
                // Rethrowing skips the final UpdateStatus, so the node keeps its Processing state.
                throw;
            }
            // Once the result has been sent, the node is set back to Idle or Busy according to
            // the override and idle state.
            UpdateStatus(IsFree());
        }

        //************************ Services *******************************

        private void InitNode(string user)
        {
            // These defaults remain when the WMI queries throw, giving 0 cores of RAM, 0 GB and
            // the X86 architecture.
            int architecture = 0;
            int numCores = 0;
            long ram = 0;

            // Counts logical processors, as reported by the runtime.
            numCores = Environment.ProcessorCount;

            try
            {
                // Only the first processor's AddressWidth is read: 64 maps to X64, and anything
                // else, including the default 0, maps to X86.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    // Just one set of data returned so break straight away
                    architecture = int.Parse(queryObj.GetPropertyValue("AddressWidth").ToString());
                    break;
                }

                // Iterate the collection of physical memory sticks and sum up the total RAM capacity
                ManagementObjectSearcher ramSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");
                // Adds the Capacity in bytes of each memory module. With no modules the sum stays
                // 0.
                foreach (ManagementObject queryObj in ramSearcher.Get())
                {
                    ram += long.Parse(queryObj.GetPropertyValue("Capacity").ToString());
                }
            }
            catch { }

            node = new Node();
            node.Machine = DTSSettings.MachineName;
            node.User = user;
            // Starts as Busy. IdleEvent moves it to Idle once the monitor and the override allow
            // it.
            node.Status = NodeState.Busy;
            node.CoresCPU = numCores;
            // Converts bytes to GiB as a double: two 8589934592-byte modules give 17179869184
            // bytes, or 16.0.
            node.SizeRAM = ram / (1024.0 * 1024 * 1024);
            node.ArchitectureCPU = architecture == 64 ? ComputerArchitecture.X64 : ComputerArchitecture.X86;
            // Marks the node as the coordinator when its own machine name matches the coordinator
            // string, ignoring case.
            node.Coordinator = (string.Compare(node.Machine, coordinator, true) == 0);
        }

        /// <summary>
        /// Callers pass a real task id only with Processing. Idle and Busy use 0.
        /// </summary>
        private void UpdateNodeStatus(NodeState status, int task)
        {
            // Status and task are written under one lock so they change together. The remote call
            // that follows runs outside it.
            lock (node)
            {
                node.Status = status;
                node.CurrentTask = task;
            }

            // Timeout and communication errors are logged and swallowed, so the local status is
            // already changed even when the coordinator never hears about it.
            NodeServiceProxy proxy = NodeServiceProxy.Create(coordinator);
            try
            {
                proxy.UpdateNode(node);
                proxy.Close();
            }
            catch (System.TimeoutException e)
            {
                log.WriteError(e);
                proxy.Abort();
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                log.WriteError(e);
                proxy.Abort();
            }
            catch (System.Exception e)
            {
                log.WriteError(e);
                throw;
            }
        }

        //************************ Data sources ***********************

        public void SaveDataSources()
        {
            // Locks the dictionary's SyncRoot, the same object ReadDataSources locks.
            lock (((ICollection)dataSources).SyncRoot)
            {
                XmlTextWriter xmlWriter = null;
                try
                {
                    // Overwrites the file in UTF-16. If an exception occurs, it is logged, the
                    // writer is closed and the method returns without rethrowing.
                    xmlWriter = new XmlTextWriter(GetDataSourcesLocation(), Encoding.Unicode);
                    // Writing XML in manual mode
                    xmlWriter.WriteStartDocument();
                    // The layout is datasources, then one user element with a name attribute for
                    // each user, then one source element for each version, with a version
                    // attribute and the data source as text. ReadDataSources expects this layout.
                    xmlWriter.WriteStartElement("datasources");
                    foreach (KeyValuePair<string, Dictionary<string, string>> userPair in dataSources)
                    {
                        xmlWriter.WriteStartElement("user");
                        xmlWriter.WriteAttributeString("name", userPair.Key);
                        foreach (KeyValuePair<string, string> versionPair in userPair.Value)
                        {
                            xmlWriter.WriteStartElement("source");
                            xmlWriter.WriteAttributeString("version", versionPair.Key);
                            xmlWriter.WriteString(versionPair.Value);
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Close();
                }
                catch (Exception e) { log.WriteError(e); if (xmlWriter != null) xmlWriter.Close(); }
            }
        }

        /// <summary>
        /// Resolves to the roaming application data folder, under SolidWorks, then the product
        /// name, then DataSources.xml. Creates the folder as a side effect, even when only reading.
        /// </summary>
        public string GetDataSourcesLocation()
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            folderPath = Path.Combine(folderPath, "SolidWorks");
            folderPath = Path.Combine(folderPath, DTSSettings.ProductName);
            if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);
            return Path.Combine(folderPath, "DataSources.xml");
        }

        public void ReadDataSources()
        {
            // The map is always replaced with an empty one first, so a missing or unreadable file
            // leaves no entries.
            dataSources = new Dictionary<string, Dictionary<string, string>>();
            if (!File.Exists(GetDataSourcesLocation())) return;
            lock (((ICollection)dataSources).SyncRoot)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With a null resolver, DTDs and external entities referenced by the file are
                    // not fetched.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(GetDataSourcesLocation());
                    // Finds user elements at any depth, and treats every child node of each one as
                    // a source that carries a version attribute.
                    XmlNodeList userList = xmlDoc.GetElementsByTagName("user");
                    foreach (XmlNode userNode in userList)
                    {
                        string user = userNode.Attributes["name"].Value;
                        // Add throws on a duplicate user or version. The catch logs it and skips
                        // the rest of the file, but entries read before that point remain.
                        dataSources.Add(user, new Dictionary<string, string>());
                        foreach (XmlNode sourceNode in userNode.ChildNodes)
                        {
                            string version = sourceNode.Attributes["version"].Value;
                            string dataSource = sourceNode.InnerText;
                            dataSources[user].Add(version, dataSource);
                        }
                    }
                }
                catch (Exception e) { log.WriteError(e); }
            }
        }

        /// <summary>
        /// Stored under the connected node's user and ignored before ConnectTo. An existing version
        /// is overwritten, and both branches save the whole file.
        /// </summary>
        public void AddDataSource(string dataSource, string version)
        {
            if (node == null) return;
            string user = node.User;
            if (!dataSources.ContainsKey(user))
            {
                dataSources.Add(user, new Dictionary<string, string>());
            }
            if (!dataSources[user].ContainsKey(version))
            {
                dataSources[user].Add(version, dataSource);
                SaveDataSources();
            }
            else
            {
                dataSources[user][version] = dataSource;
                SaveDataSources();
            }
        }

        /// <summary>
        /// Returns false, with dataSource null, unless both the user and the version string have an
        /// entry.
        /// </summary>
        public bool GetDataSource(Report report, out string dataSource)
        {
            dataSource = null;
            string user = report.Initiator.User;
            // The key is Version.ToString(), so it must match the version text stored in the XML
            // attribute exactly.
            string version = report.Version.ToString();
            if (dataSources.ContainsKey(user))
            {
                if (dataSources[user].ContainsKey(version))
                {
                    dataSource = dataSources[user][version];
                    return true;
                }
            }
            return false;
        }

        //************************ Task managment ******************************

        public bool DeleteTasks(int[] tasks)
        {
            // Returns false when not connected. Otherwise it asks the coordinator to terminate the
            // given ids on behalf of this node's identity.
            if (!IsConnected()) return false;
            Identity identity = new Identity(node.Machine, node.User);
            TaskServiceProxy proxy = TaskServiceProxy.Create(coordinator);
            try
            {
                // Any exception, not only a communication failure, is logged and turned into
                // false.
                proxy.TerminateTasks(tasks, identity);
                proxy.Close();
                return true;
            }
            catch (Exception e) { log.WriteError(e); proxy.Abort(); }
            return false;
        }

        /// <summary>
        /// The override takes effect at once and the new status is returned. Needs a node from
        /// ConnectTo.
        /// </summary>
        public NodeState SetOverridedState(NodeStateOverride state)
        {
            overrideState = state;
            // Also re-registers the calling client's callback, as ConnectTo and IsRunningTask do.
            callback = OperationContext.Current.GetCallbackChannel<IRunnerServiceCallback>();
            // Passing this instead of the monitor recomputes and reports the state to the
            // coordinator without pushing a state change through the callback.
            IdleEvent(this);
            return node.Status;
        }

        //******************************** Internals ***************************

        private void Pinger(object state)
        {
            // state is null when the timer fires and true when DisconnectEvent calls. Only true
            // forces a disconnect.
            bool forceDisconnect = false;
            if (state != null) forceDisconnect = (bool)state;
            lock (this)
            {
                NodeServiceProxy proxy = NodeServiceProxy.Create(coordinator);
                // Is Coordinator alive?
                try
                {
                    // Any exception, including a timeout, is treated as a lost coordinator.
                    connected = proxy.IsConnected(DTSSettings.MachineName); proxy.Close();
                }
                catch (Exception) { forceDisconnect = true; }
                if (forceDisconnect)
                {
                    connected = false; proxy.Abort();
                    try
                    {
                        if (callback != null) callback.OnConnectionLost();
                    }
                    catch (Exception e) { callback = null; log.WriteError(e); }
                }

                // Runs on every tick, whether or not the coordinator answered.
                if (taskRunner != null) taskRunner.KillZombieSWProcesses();

                if (!connected)
                {
                    // Creates the timer to try to reconnect to the coordinator, in place of any
                    // running one
                    if (connectionTimer != null) connectionTimer.Dispose();
                    // Retries Connect every ConnectionTimeout until Connector succeeds and stops
                    // this timer.
                    connectionTimer = new Timer(new TimerCallback(Connector), null, (int)DTSTimeout.ConnectionTimeout, (int)DTSTimeout.ConnectionTimeout);
                    // Lost connection - lost interest till the connection is reestablished
                    if (pingTimer != null) { pingTimer.Dispose(); pingTimer = null; }
                }
            }
        }

        /// <summary>
        /// Retries with the node built by the last ConnectTo, and holds lock(this) so it cannot
        /// overlap Pinger or Disconnect.
        /// </summary>
        private void Connector(object state)
        {
            lock (this)
            {
                NodeServiceProxy proxy = NodeServiceProxy.Create(coordinator);
                try
                {
                    // If this throws, the client callback is dropped, so the client is not told
                    // when a later attempt succeeds.
                    connected = proxy.Connect(node); proxy.Close();
                    if (callback != null) callback.OnConnectionEstablished();
                }
                catch (Exception) { callback = null; connected = false; proxy.Abort(); }

                // On success, pinging starts again and this reconnect timer is disposed from
                // within its own callback.
                if (connected)
                {
                    // Connection reestablished
                    // recreate the PingTimer
                    pingTimer = new Timer(new TimerCallback(Pinger), null, (int)DTSTimeout.CoordinatorPingTimeout, (int)DTSTimeout.CoordinatorPingTimeout);
                    // no need to check connections anymore
                    if (connectionTimer != null) { connectionTimer.Dispose(); connectionTimer = null; }
                }
            }
        }

        /// <summary>
        /// Besides answering, it re-registers the caller's callback channel, so a client that calls
        /// this again receives notifications once more.
        /// </summary>
        public bool IsRunningTask()
        {
            lock (this)
            {
                // Requires a WCF call context, as in ConnectTo.
                callback = OperationContext.Current.GetCallbackChannel<IRunnerServiceCallback>();
                return this.taskRunner.IsRunningTask();
            }
        }

        //Function LogJournal - copy the SolidWorks API Performance Journal to EventLog. 
        // SolidWorks DTS needs to complete a task without error. If it does not do this there should 
        // be some relevant information in the SolidWorks API Performance Journal as to why the task failed.
        // This function copies the SolidWorks API Performance Journal to the DTS EventLog.
        private bool LogJournal(ExecutionReport report)
        {
            // disable spatters in the event log, if jounral logging is off,
            // or if DTSLog is desabled.
            IEventPriority_e priority = IEventPriority_e.epEXTERNAL;
            // Returns false without writing when the log is not recording at external priority.
            if (!(log.IsLogging(priority))) return false;

            // successful execution, execution canceled by the user or some software problems on the client side.
            if (report.Result == TaskResult.Succeeded   ||
                report.Result == TaskResult.Cancelled    ||
                report.Result == TaskResult.Aborted ||
                report.Result == TaskResult.FailedTimeout      ||
                report.Result == TaskResult.Restarted)    return false;

            // only these task states are journaled.
            if (report.Status != TaskState.Idle     &&
                report.Status != TaskState.Running  &&
                report.Status != TaskState.Resending &&
                report.Status != TaskState.Synching) return false;

            // Built only for unsuccessful results and journaled states. The header holds the task
            // id, status and result.
            string fileData = "";
            string eventText = string.Format("TaskID:{0}\nTaskStatus:{1}\nTaskResult:{2}\n\n",
                    report.Id, report.Status, report.Result);

            // The journal path depends on the task's CAD version and may be null. That case takes
            // the "Unable to locate" branch.
            string logFilePath = SWRunner.GetSWApiPerformanceJournalPath(report.Version);

            // read PDF journal
            if (logFilePath != null && File.Exists(logFilePath))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(logFilePath))
                    {
                        string line;
                        // Each line is trimmed and joined with newline. An empty journal produces
                        // a placeholder message instead.
                        while ((line = sr.ReadLine()) != null)
                        {
                            line = line.Trim();
                            fileData = fileData + line + "\n";
                        }
                    }
                    if (fileData.Length == 0)
                    {
                        fileData = string.Format("Unable to read the SolidWorks Journal File \"{0}\"", logFilePath);
                    }
                }
                catch (Exception e)
                {
                    log.WriteError(e, priority);
                    fileData = string.Format("Unable to open the SolidWorks Journal File for reading \"{0}\"", logFilePath);
                }
            }
            else
            {
                fileData = string.Format("Unable to locate the SolidWorks Journal File \"{0}\"", logFilePath);
            }

            // write event log
            int eventTextSize = eventText.Length;
            // Over 32000 characters in total, only the end of the journal is kept. A 50-character
            // header and a 40000-character journal give Substring(40000 - 31950 = 8050), so the
            // message is exactly 32000 characters.
            int fileDataSize = fileData.Length;
            // event log max (31838-32766) 32000
            if (eventTextSize + fileDataSize > 32000)
            {
                // just print the last 32000 chars.
                log.WriteWarning(eventText + fileData.Substring(fileDataSize - (32000 - eventTextSize)), priority);
            }
            else {
                log.WriteWarning(eventText + fileData, priority);
            }

            // true means a warning entry was written, whether it holds journal text or one of the
            // placeholder messages.
            return true;
        }

    }
}
