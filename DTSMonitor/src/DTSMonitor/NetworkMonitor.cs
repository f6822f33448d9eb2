/*
 * Keeps a tray-resident window that joins this machine to a coordinator, optionally starts a local
 * coordinator service first, and shows the coordinator's batches and nodes in two grids.
 * Connection goes through a duplex runner proxy whose callbacks are this form's public On...
 * methods, while task and node data come from short-lived proxies created per request. A
 * thread-pool timer drives DataSyncer, which uses the shared BlockManager refresh block to skip
 * overlapping syncs and marshals UpdateGridsProc onto the UI thread; service callbacks and user
 * actions only reschedule that timer through RequestDataSync. A separate thread waits on a named
 * restore event or the exit event to bring the window back or stop. The order is: the constructor
 * builds state, Load applies saved registry settings, Shown starts the timers and auto-connects,
 * and FormClosing disconnects, stops the timers, signals exit and saves the layout.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceProcess;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using SolidWorks.DTS.Common;
using SolidWorks.DTS.Services;

namespace DTSMonitor
{
    /// <summary>
    /// UseSynchronizationContext=false makes the service deliver callbacks on its own threads
    /// instead of the UI thread, so every callback that touches controls must go through Invoke.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext=false)]
    public class NetworkMonitor : System.Windows.Forms.Form, IRunnerServiceCallback
    {
        /// <summary>
        /// Set by OnTaskStarted and cleared by OnTaskFinished; while it is not null, the tray
        /// balloon text names this task in place of the busy or idle line.
        /// </summary>
        private AtomTask                                    runningTask;
        /// <summary>
        /// Assigned only from the return values of ConnectToNetwork and DisconnectFromNetwork.
        /// DisconnectFromNetwork returns true when the user cancels, so the flag stays set in that
        /// case.
        /// </summary>
        private bool                                        connected;
        /// <summary>
        /// Stays true from construction until the end of Shown. While it is set, cursor resets are
        /// skipped, settings handlers do not write, and ShowMessage falls back to balloons.
        /// </summary>
        private bool                                        loading;
        private bool                                        portsLoadedSuccessfully;
        /// <summary>
        /// When true, Load does not apply the saved window state, so a start with the hide argument
        /// stays minimized in the tray.
        /// </summary>
        private bool                                        startedHidden;
        private bool                                        isCoordinator;
        /// <summary>
        /// When false, the next successful StartCoordinator forces the Paused override and sets
        /// this flag. It is persisted in the registry and cleared again when node mode is chosen.
        /// </summary>
        private bool                                        hasLaunchedCoordinator;
        /// <summary>
        /// Holds the last window state that was not Minimized. The Resize handler updates it,
        /// RestoreWindow returns to it, and FormClosing saves it.
        /// </summary>
        private FormWindowState                             prevWindowState;
        /// <summary>
        /// Counts animator ticks. Its parity picks which tray icon is shown.
        /// </summary>
        private int                                         tick;
        /// <summary>
        /// Counts delayed sync requests since the last DataSyncer run. Once the count passes 10,
        /// the next request fires at once.
        /// </summary>
        private int                                         dataSyncRequestCounter;
        /// <summary>
        /// Holds the node state returned by SetOverridedState or pushed by OnStateChanged. Only the
        /// tray balloon text reads it.
        /// </summary>
        private NodeState                                   state;
        /// <summary>
        /// Holds the user's pause, allow or none choice for this machine. It is sent to the runner
        /// service, restored in Load and saved in FormClosing.
        /// </summary>
        private NodeStateOverride                           stateOverride;
        private Log                                         log;
        private Identity                                    identity;
        /// <summary>
        /// Maps InternalId to batch for each parent row in taskGrid. It carries the Expanded flags
        /// and cached atoms that GetTasks reuses on the next fetch.
        /// </summary>
        private Dictionary<int,BatchTask>                   batches;
        /// <summary>
        /// The duplex proxy created with this form as callback target. It is replaced on each
        /// connect and by ReestablishRunnerServiceConnection when it is closed or faulted.
        /// </summary>
        private RunnerServiceProxy                          runnerService;
        private ServiceController                           coordinatorServiceController;
        /// <summary>
        /// Created in Shown. RequestDataSync calls Change on it, so no sync may be requested before
        /// Shown has run.
        /// </summary>
        private System.Threading.Timer                      dataSyncTimer;
        /// <summary>
        /// Machine name of the coordinator to join. It comes from the registry in Load or from the
        /// setup page edit boxes.
        /// </summary>
        private string                                      coordinator;
        private TaskFilter                                  filter;
        /// <summary>
        /// A named auto-reset event: any process that opens the same name can Set it, and each Set
        /// wakes Restorer once to bring this window forward.
        /// </summary>
        private readonly EventWaitHandle                    restoreEvent;
        /// <summary>
        /// Manual-reset, so once FormClosing sets it, every later wait in Restorer returns at once
        /// and the loop ends.
        /// </summary>
        private readonly EventWaitHandle                    exitEvent;
        private readonly Thread                             restoreThread;
        /// <summary>
        /// Order matters: WaitAny returns the index of the handle that fired, and Restorer treats
        /// index 1 (exitEvent) as the signal to stop.
        /// </summary>
        private readonly WaitHandle[]                       eventArray;
        private readonly ResourceManager                    genResMgr;
        /// <summary>
        /// Periodically calls CallbackRefresh on a pool thread while connected. It is created in
        /// Shown and disposed in FormClosing.
        /// </summary>
        private System.Threading.Timer callbackTimer;
        /// <summary>
        /// Rebuilt for each print job in printTaskButton_Click. PrintPage draws through it one page
        /// at a time.
        /// </summary>
        private DataGridViewExPrinter dataGridViewPrinter;
        private string helpFile;
        private HelpProvider helpProvider;
        private Panel panel1;
        private Label label1;
        private SplitContainer splitContainer;
        private ToolStripEx taskToolStrip;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton taskSchedulerButton;
        private ToolStripButton printTaskButton;
        private ToolStripButton deleteTaskButton;
        private ToolStripComboBox showTaskCombo;
        private ToolStripLabel toolStripLabel2;
        private DataGridViewEx taskGrid;
        private ToolStripEx nodeToolStrip;
        private ToolStripLabel toolStripLabel3;
        private ToolStripButton pauseTasksButton;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip notifyMenuStrip;
        private ContextMenuStrip taskMenuStrip;
        private ToolStripMenuItem restoreToolStripMenuItem;
        private ToolStripMenuItem pauseTasksOnThisComputerToolStripMenuItem;
        private ToolStripMenuItem allowTasksOnThisComputerToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem disconnectFromNetworkToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem taskSchedulerToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem networkMonitorToolStripMenuItem;
        private DTSPrintDocument printDocument;
        private TabControlEx tabControl;
        private TabPage networkTabPage;
        private TabPage setupTabPage;
        private ButtonEx networkHelpButton;
        private CheckBox runSWMinimized;
        private Panel setupPanel;
        private ButtonEx setupHelp;
        private Panel radioPanel;
        private RadioButton nodeRadio;
        private RadioButton coordinatorRadio;
        private Label label2;
        private Panel coordinatorPanel;
        private Panel generalPanel;
        private Label label5;
        private Label label4;
        private NumericUpDown taskLogSizeEdit;
        private Label label6;
        private Button sendEmailButton;
        private TextBox coordinatorCoordinatorEdit;
        private Button coordinatorConnectButton;
        private CheckBox enableAfterLogInCheckbox;
        private Panel panel3;
        private Label label3;
        private ImageList tabImageList;
        private DataGridView nodeGrid;
        private Panel nodePanel;
        private Label label8;
        private Button nodeConnectButton;
        private Label label7;
        private Label coordinatorStatusLabel;
        private Label nodeStatusLabel;
        private ToolStripMenuItem connectToNetworkToolStripMenuItem;
        private ToolStripButton allowTasksButton;
        private System.Windows.Forms.Timer notifyIconAnimatorTimer;
        private ComboBox nodeCoordinatorCombo;
        private TextBox workingFolderEdit;
        private Label label9;
        private FolderBrowserDialog folderBrowserDialog;
        private Button browseButton;
        private IContainer components;
        private DataGridViewTextBoxColumn nodeColMachine;
        private DataGridViewTextBoxColumn nodeColRAM;
        private DataGridViewTextBoxColumn nodeColCPU;
        private DataGridViewTextBoxColumn nodeColStatus;
        private DataGridViewTextBoxColumn nodeColUser;
        private DataGridViewTextBoxColumn nodeColFiller;
        private ToolTip statusTip;
        private ExpandCollapseColumn taskColExp;
        private DataGridViewTextBoxColumn taskColTitle;
        private DataGridViewTextBoxColumn taskColTime;
        private DataGridViewTextBoxColumn taskColDate;
        private DataGridViewTextBoxColumn taskColStatus;
        private DataGridViewTextBoxColumn taskColProcessedBy;
        private ProgressColumn taskColProgress;
        private DataGridViewTextBoxColumn taskColOwner;
        private DataGridViewTextBoxColumn taskColFiller;
        private const uint HIDD_DTS_SETUP = 0x40D; // 1037 = DTS_SETUP
        private const uint HIDD_DTS_TASKS_NETWORK = 0x040E; // 1038 = DTS_TASKS_NETWORK
        private PictureBox setupPictureBox;

        /// <summary>
        /// Shared singleton. Its BM_REFRESH block is how DataSyncer and the expand handler keep two
        /// task-grid fills from running at once.
        /// </summary>
        private BlockManager m_blockManager = BlockManager.Instance;

        /// <summary>
        /// Prepares state before the window exists. Ports are loaded first so Shown can report
        /// failures, the node state starts as Busy until the service reports, and a hidden start
        /// minimizes without a taskbar entry so the tray icon is the only way in.
        /// </summary>
        public NetworkMonitor(bool hidden)
        {
            log = new Log(DTSSettings.EventLogSourceMonitor);
            loading = true;
            state = NodeState.Busy;
            startedHidden = hidden;
            hasLaunchedCoordinator = false;
            // Only the success flag is kept here. Shown walks DTSSettings.Ports for the details
            // when it is false.
            portsLoadedSuccessfully = DTSSettings.LoadPorts();

            InitializeComponent();

            identity = new Identity(DTSSettings.MachineName, Environment.UserName);
            // Must exist before SetNotifyIconTooltipText, called later in this constructor,
            // enumerates it.
            batches = new Dictionary<int, BatchTask>();
            restoreEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "SW_DTS");
            exitEvent = new ManualResetEvent(false);
            eventArray = new WaitHandle[2];
            eventArray[0] = restoreEvent;
            eventArray[1] = exitEvent;
            // The restore thread is a foreground thread, so it runs until FormClosing sets
            // exitEvent. Its below-normal priority matters little, since it mostly waits.
            restoreThread = new Thread(Restorer);
            restoreThread.Priority = ThreadPriority.BelowNormal;
            restoreThread.Start();

            genResMgr = new ResourceManager("DTSMonitor.NetworkMonitor.strings", GetType().Assembly);

            // Captured before a hidden start minimizes the window, so the first restore returns to
            // the designed state rather than Minimized.
            prevWindowState = WindowState;
            if (hidden)
            {
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
            }

            tick = 0;
            runningTask = null;
            filter = TaskFilter.All;
            stateOverride = NodeStateOverride.Allowed;
            SetNotifyIconTooltipText();

            coordinatorServiceController = new ServiceController(DTSSettings.ServiceNameCoordinator);

            helpProvider = new HelpProvider();
            // Builds the help path from a localized folder prefix plus the file name. The help
            // buttons later open topics from this same file.
            helpFile = genResMgr.GetString("LANG_FOLDER_IN_ENG") + "swtaskscheduler.chm"; 
            helpProvider.HelpNamespace = helpFile;
            helpProvider.SetShowHelp(this, true);

            taskGrid.RowExpandedCollapsed += new OnRowExpandedCollapsed(taskGrid_RowExpandedCollapsed);
        }

        /// <summary>
        /// Loops until WaitAny reports the exit event at index 1. Each restore signal marshals
        /// RestoreWindow onto the UI thread, and Invoke blocks this thread until it has run.
        /// </summary>
        private void Restorer()
        {
            while (WaitHandle.WaitAny(eventArray) != 1)
            {
                RestoreWindowCallback callback = RestoreWindow;
                // A signal that arrives before the window handle exists is dropped, because Invoke
                // needs a handle to reach the UI thread.
                if (IsHandleCreated)
                {
                    Invoke(callback);
                }
            }
        }

        private delegate void RestoreWindowCallback();

        /// <summary>
        /// Puts the taskbar entry back before Show, returns to the remembered state and brings the
        /// window to the front. The tray menu and double-click call this directly on the UI thread.
        /// </summary>
        private void RestoreWindow()
        {
            ShowInTaskbar = true;
            this.Show();
            WindowState = prevWindowState;
            this.Activate();
        }

        /// <summary>
        /// Starts the scheduler executable from the running path. A failure is logged and not shown
        /// to the user.
        /// </summary>
        private void RunTaskScheduler()
        {
            try
            {
                Process.Start(Path.Combine(DTSSettings.RunningPath, "swScheduler.exe"));
            }
            catch (Exception exc)
            {
                log.WriteError(exc);
            }
        }

        /// <summary>
        /// Ensures and compacts the coordinator database, then starts the coordinator service if it
        /// is stopped. The normal start passes /M; if that throws InvalidOperationException, the
        /// service manager is run hidden with /START and waited on. Returns false if the service is
        /// not Running afterwards or if any step throws, and the error is logged.
        /// </summary>
        private bool StartCoordinator()
        {
            try
            {
                DatabaseManager.EnsureCoordinatorDBExistence();
                DatabaseManager.CompactCoordinatorDB();
                // Refresh reloads the cached status, so the Stopped test sees the service's
                // current state.
                coordinatorServiceController.Refresh();
                if (coordinatorServiceController.Status == ServiceControllerStatus.Stopped)
                {
                    List<string> args = new List<string>();
                    args.Add("/M");
                    // if possible then try to start service in the usual way
                    try
                    {
                        coordinatorServiceController.Start(args.ToArray());
                    }
                    // else do a custom start and don't pass the minimized argument to ensure the service is started
                    catch (InvalidOperationException)
                    {
                        Process p = Process.Start(new ProcessStartInfo(DTSSettings.ServiceManagerPath)
                        {
                            Arguments = "/START",
                            WindowStyle = ProcessWindowStyle.Hidden,
                        });
                        p.WaitForExit();
                        p.Close();
                    }
                    // Waits up to 10 seconds. On timeout WaitForStatus throws, and the outer catch
                    // logs the error and returns false.
                    coordinatorServiceController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
                    if (coordinatorServiceController.Status != ServiceControllerStatus.Running)
                    {
                        return false;
                    }
                }
                // Only the first launch forces Paused. The flag is written to the registry so
                // later starts keep the user's saved override, until node mode clears it.
                if (!hasLaunchedCoordinator)
                {
                    stateOverride = NodeStateOverride.Paused;
                    hasLaunchedCoordinator = true;
                    // connected is still false while ConnectToNetwork runs, so this only sets the
                    // check marks. The Paused override reaches the service through
                    // SetOverridedState once ConnectTo succeeds.
                    UpdateNodeOverrideState(true);
                    DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true), DTSRegistry.RegHasLaunchedCoordinator, 1);
                }
                return true;
            }
            catch (Exception exc)
            {
                log.WriteError(exc);
                return false;
            }
        }

        /// <summary>
        /// Stops the coordinator service if it is running: a normal Stop that blocks until Stopped,
        /// or, on InvalidOperationException, the service manager run hidden with /STOP. Returns
        /// false if the service is not reported Stopped afterwards or if anything throws.
        /// </summary>
        private bool StopCoordinator()
        {
            try
            {
                coordinatorServiceController.Refresh();
                if (coordinatorServiceController.Status == ServiceControllerStatus.Running)
                {
                    // if possible then try to stop service in the usual way
                    try
                    {
                        coordinatorServiceController.Stop();
                        coordinatorServiceController.WaitForStatus(ServiceControllerStatus.Stopped);
                    }
                    // else do a custom stop
                    catch (InvalidOperationException)
                    {
                        Process p = Process.Start(new ProcessStartInfo(DTSSettings.ServiceManagerPath)
                        {
                            Arguments = "/STOP",
                            WindowStyle = ProcessWindowStyle.Hidden,
                        });
                        p.WaitForExit();
                        p.Close();
                    }
                    if (coordinatorServiceController.Status != ServiceControllerStatus.Stopped)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                log.WriteError(exc);
                return false;
            }
        }

        /// <summary>
        /// A faulted channel is aborted, which moves it to Closed, so the second test then rebuilds
        /// the proxy. For example, Faulted leads to Abort, then Closed, then Create. An Opened
        /// proxy is left as it is.
        /// </summary>
        private void ReestablishRunnerServiceConnection()
        {
            if (runnerService.State == CommunicationState.Faulted)
            {
                runnerService.Abort();
            }
            if (runnerService.State == CommunicationState.Closed ||
                runnerService.State == CommunicationState.Closing)
            {
                runnerService = RunnerServiceProxy.Create(this);
            }
        }

        /// <summary>
        /// Clears every grid and the batch cache first, so rows from an earlier session vanish even
        /// if this call fails. It then checks the working folder, starts the coordinator in
        /// coordinator mode, and calls ConnectTo on a new runner proxy. Returns true only when
        /// ConnectTo returns true; a false return and an exception both end with the same warning.
        /// </summary>
        private bool ConnectToNetwork()
        {
            batches.Clear();
            taskGrid.Rows.Clear();
            nodeGrid.Rows.Clear();

            // Check working directory
            DirectoryInfo workingDir = new DirectoryInfo(workingFolderEdit.Text);
            // A missing folder is offered for creation. Declining returns false. A failed create
            // only warns, and the access check below then prompts the user to browse.
            if (!workingDir.Exists)
            {
                string msg = string.Format(genResMgr.GetString("MSG_WANT_TO_CREATE_WORKING_FOLDER"), workingDir.FullName);
                if (ShowMessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        workingDir.Create();
                    }
                    catch (Exception exc)
                    {
                        log.WriteWarning(exc);
                        ShowMessageBox(genResMgr.GetString("MSG_WORKING_FOLDER_FAILED_TO_CREATE"),
                                  MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                else
                {
                    return false;
                }
            }

            // Check write permission to working folder
            if (!CheckWorkingFolderAccess(workingDir.FullName))
            {
                // A folder that cannot be written to, even after one re-pick in the browse dialog,
                // stops the connect.
                return false;
            }

            // The wait cursor is reset only when not loading. During startup, Shown resets it at
            // its end instead.
            Cursor = Cursors.WaitCursor;

            // Start coordinator
            if (isCoordinator && !StartCoordinator())
            {
                // ShowMessage picks a message box or a balloon by visibility, so a hidden start
                // reports this in the tray.
                ShowMessage(genResMgr.GetString("MSG_FAILED_TO_START_COORDINATOR"),
                            genResMgr.GetString("CONNECT_ERROR_TITLE"), MessageType.Error);
                if (!loading)
                {
                    Cursor = Cursors.Default;
                }
                return false;
            }

            // Connect
            runnerService = RunnerServiceProxy.Create(this);
            try
            {
                // ConnectTo takes the local user name and the coordinator machine. A false result
                // falls through to the warning below, just like an exception.
                if (runnerService.ConnectTo(Environment.UserName, coordinator))
                {
                    // Sent here because connected is still false during this call, so
                    // UpdateNodeOverrideState would only set check marks and not inform the
                    // service.
                    state = runnerService.SetOverridedState(stateOverride);
                    notifyIcon.Icon = Properties.Resources.IconConnected;
                    if (!loading)
                    {
                        Cursor = Cursors.Default;
                    }
                    // reflect connection state in GUI
                    networkTabPage.Enabled = true;
                    // The task log size can only be edited while disconnected.
                    // DisconnectFromNetwork enables it again.
                    taskLogSizeEdit.Enabled = false; 
                    tabControl.Refresh();
                    // An instant sync fills both grids right away. This call needs dataSyncTimer,
                    // which Shown creates before it first connects.
                    RequestDataSync(true);
                    return true;
                }
            }
            catch (Exception exc)
            {
                log.WriteError(exc);
                runnerService.Abort();
            }

            if (!loading)
            {
                Cursor = Cursors.Default;
            }

            // The message is formatted with the coordinator machine name.
            ShowMessage(string.Format(genResMgr.GetString("CONNECT_ERROR_MESSAGE"),coordinator),
                        genResMgr.GetString("CONNECT_ERROR_TITLE"), MessageType.Warning);
            return false;
        }

        /// <summary>
        /// Returns the value the caller stores in connected: true means the user cancelled and the
        /// connection stays, and false means it ended or was never made. If not connected, it only
        /// closes or aborts the proxy. Otherwise it asks for confirmation when this machine is the
        /// coordinator or when a task is running, then disconnects, closes the proxy, and stops the
        /// coordinator service when in coordinator mode.
        /// </summary>
        private bool DisconnectFromNetwork()
        {

            // No proxy exists until the first ConnectToNetwork, so there is nothing to close.
            if(runnerService == null)
            {
                return false;
            }

            // Stop
            if (!connected)
            {
                // A Close that throws CommunicationException is replaced by Abort, so the proxy
                // always ends up released.
                try
                {
                    runnerService.Close();
                }
                catch (CommunicationException)
                {
                    runnerService.Abort();
                }
                tabControl.Refresh();
                return false;
            }

            if (isCoordinator)
            {
                if (ShowMessageBox(genResMgr.GetString("MSG_SHUTTING_DOWN_COORDINATOR"), 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return true;
                }
            }

            // wrap in try catch to deal with issue where server dies and client hasn't noticed.
            try
            {
                // If the service is gone, IsRunningTask throws. The proxy is then aborted and the
                // disconnect continues without asking about running tasks.
                if (runnerService.IsRunningTask() && 
                    ShowMessageBox(genResMgr.GetString("MSG_SHUTTING_DOWN_TASK_RUNNING"), 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return true;
                }
            }
            catch (CommunicationException)
            {
                runnerService.Abort();
            }

            // reflect connection state in GUI
            networkTabPage.Enabled = false;
            // The network tab is disabled and log size editing is enabled again before the slow
            // disconnect, so the UI shows the new state at once.
            taskLogSizeEdit.Enabled = true;

            // Disconnect
            Cursor = Cursors.WaitCursor;
            notifyIcon.Icon = Properties.Resources.IconNotConnected;
            try
            {
                // required for removing the registry entry activated
                runnerService.Disconnect();
                runnerService.Close();
            }

            catch (CommunicationException)
            {
                // wrap in try catch to deal with issue where server dies and client hasn't noticed.
                runnerService.Abort();
            }
            // Runs after the proxy is closed. Its result is not checked, so a service that fails
            // to stop still reads as disconnected.
            if(isCoordinator)
            {
                StopCoordinator();
            }

            if(!loading)
            {
                Cursor = Cursors.Default;
            }
            tabControl.Refresh();
            return false;
        }

        /// <summary>
        /// Stops a running service and blocks until it reports Stopped. Any exception is logged.
        /// </summary>
        private void StopService(ServiceController service)
        {
            try
            {
                if (service.Status == ServiceControllerStatus.Running)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }
            catch (Exception exc)
            {
                log.WriteError(exc);
            }
        }

        /// <summary>
        /// Opens a task proxy for one call and fetches batches that match the filter. Each batch
        /// takes the Expanded flag of its cached copy. For an expanded cached batch, only the atoms
        /// changed since the cached Modified time are fetched and merged into the cached atom
        /// array. Returns null if the first fetch fails. If a later atom fetch throws, the array
        /// fetched so far is returned, with only the earlier batches merged.
        /// </summary>
        private BatchTask[] GetTasks(TaskFilter filter)
        {
            TaskServiceProxy taskServiceProxy = TaskServiceProxy.Create(coordinator);
            BatchTask[] tasks = null;
            try
            {
                // Get tasks and update
                tasks = taskServiceProxy.GetDistributedBatches(filter);

                // Update expanded status
                foreach (BatchTask task in tasks)
                {
                    BatchTask origTask;
                    bool expanded;
                    // A batch seen for the first time is collapsed. Only batches already cached
                    // can be expanded.
                    if (batches.ContainsKey(task.InternalId))
                    {
                        origTask = batches[task.InternalId];
                        expanded = origTask.Expanded;
                    }
                    else
                    {
                        origTask = null;
                        expanded = false;
                    }
                    task.Expanded = expanded;

                    if (expanded)
                    {
                        if (origTask != null)
                        {
                            // Get task atom information
                            DateTime modified = origTask.Modified;
                            // The ref argument comes back as the new watermark. It is stored on
                            // the returned batch, so the next fetch asks only for later changes.
                            AtomTask[] updatedTasks =
                                taskServiceProxy.GetDistributedAtoms(task, ref modified);

                            // Merges by walking both arrays in order. For example, cached ids
                            // [1,2,3] and updated ids [2,3]: index 0 is skipped, index 1 takes
                            // slot 0, index 2 takes slot 1. An updated atom whose id is not found
                            // in that order stops later matches.
                            int slot = 0;
                            // An empty cache takes the updated array whole. For example, the first
                            // expand after a batch appears fetches every atom, since Modified has
                            // not advanced.
                            if (origTask.Tasks.Length == 0)
                            {
                                origTask.Tasks = updatedTasks;
                            }
                            else
                            {
                                for (int subtask = 0; subtask < origTask.Tasks.Length; subtask++)
                                {
                                    if (slot >= updatedTasks.Length)
                                    {
                                        break;
                                    }
                                    if (origTask.Tasks[subtask].Id == updatedTasks[slot].Id)
                                    {
                                        origTask.UpdateTask(subtask, updatedTasks[slot]);
                                        slot++;
                                    }
                                }
                            }
                            // The returned batch reuses the cached atom array, so rows keep the
                            // atoms merged across many syncs.
                            task.Tasks = origTask.Tasks;
                            task.Modified = modified;
                        }
                        else
                        {
                            task.Modified = DateTime.MinValue;
                        }
                    }
                }
                // The proxy is closed only on success. The catch aborts it instead.
                taskServiceProxy.Close();
            }
            catch (Exception exc)
            {
                log.WriteError(exc);
                taskServiceProxy.Abort();
            }
            return tasks;
        }

        /// <summary>
        /// Maps a task state to localized text; any state not listed gives an empty string. A
        /// Terminated task shows plain terminated when it has no executor or its executor is its
        /// creator, and otherwise shows deleted-by with the executor's user.
        /// </summary>
        private string GetTaskStatusString(Task task)
        {
            switch (task.Status)
            {
                case TaskState.Timeout:
                    return genResMgr.GetString("TASK_STATE_TIMEOUT");
                case TaskState.Aborted:
                    return genResMgr.GetString("TASK_STATE_ABORTED");
                case TaskState.Completed:
                    return genResMgr.GetString("TASK_STATE_COMPLETED");
                case TaskState.Failed:
                    return genResMgr.GetString("TASK_STATE_FAILED");
                case TaskState.InProgress:
                    return genResMgr.GetString("TASK_STATE_IN_PROGRESS");
                case TaskState.Pooled:
                    return genResMgr.GetString("TASK_STATE_POOLED");
                case TaskState.Queued:
                    return genResMgr.GetString("TASK_STATE_QUEUED");
                case TaskState.Scheduled:
                    return genResMgr.GetString("TASK_STATE_SCHEDULED");
                case TaskState.Terminated:
                    // deleteTaskButton_Click sets the executor to the current identity. A delete
                    // by someone other than the creator then reads as deleted-by here.
                    if( (task.Executor == null) ||
                        ((task.Executor != null) && (task.Executor.Equals(task.Creator))) )
                    {
                        return genResMgr.GetString("TASK_STATE_TERMINATED");
                    }
                    return string.Format(genResMgr.GetString("TASK_STATE_DELETED_BY"), task.Executor.User);
            }
            return "";
        }

        /// <summary>
        /// Shows result text only for a Completed or Failed atom that has a result other than None.
        /// Every other atom gets its status text. A result that has no case returns null, which
        /// leaves the cell empty.
        /// </summary>
        private string GetTaskResultString(AtomTask task)
        {
            if (((task.Status != TaskState.Completed) && (task.Status != TaskState.Failed)) ||
                (task.Result == TaskResult.None))
            {
                return GetTaskStatusString(task);
            }

            switch (task.Result)
            {
                case TaskResult.CompletedWithWarning:
                    return genResMgr.GetString("TASK_RESULT_COMPLETED_WITH_WARNING");
                case TaskResult.Failed:
                    return genResMgr.GetString("TASK_RESULT_FAILED");
                case TaskResult.FailedAlreadyUpToDate:
                    return genResMgr.GetString("TASK_RESULT_FAILED_ALREADY_UP_TO_DATE");
                case TaskResult.FailedAutoUpdateBOM:
                    return genResMgr.GetString("TASK_RESULT_FAILED_AUTO_UPDATE_BOM");
                case TaskResult.FailedBackup:
                    return genResMgr.GetString("TASK_RESULT_FAILED_BACKUP");
                case TaskResult.FailedDBUpdate:
                    return genResMgr.GetString("TASK_RESULT_FAILED_DB_UPDATE");
                case TaskResult.FailedDocumentNotFound:
                    return genResMgr.GetString("TASK_RESULT_FAILED_DOCUMENT_NOT_FOUND");
                case TaskResult.FailedFileLocked:
                    return genResMgr.GetString("TASK_RESULT_FAILED_FILE_LOCKED");
                case TaskResult.FailedFileMissing:
                    return genResMgr.GetString("TASK_RESULT_FAILED_FILE_MISSING");
                case TaskResult.FailedFileReadOnly:
                    return genResMgr.GetString("TASK_RESULT_FAILED_FILE_READ_ONLY");
                case TaskResult.FailedFileViewOnly:
                    return genResMgr.GetString("TASK_RESULT_FAILED_FILE_VIEW_ONLY");
                case TaskResult.FailedFutureVersion:
                    return genResMgr.GetString("TASK_RESULT_FAILED_FUTURE_VERSION");
                case TaskResult.FailedInitErrorLog:
                    return genResMgr.GetString("TASK_RESULT_FAILED_INIT_ERROR_LOG");
                case TaskResult.FailedLargeRenderAborted:
                    return genResMgr.GetString("TASK_RESULT_FAILED_LARGE_RENDER_ABORTED");
                case TaskResult.FailedMacroNotRunning:
                    return genResMgr.GetString("TASK_RESULT_FAILED_MACRO_NOT_RUNNING");
                case TaskResult.FailedMissingDocumentVersion:
                    return genResMgr.GetString("TASK_RESULT_FAILED_MISSING_DOCUMENT_VERSION");
                case TaskResult.FailedMissingSWVersion:
                    return genResMgr.GetString("TASK_RESULT_FAILED_MISSING_SW_VERSION");
                case TaskResult.FailedNoDataDir:
                    return genResMgr.GetString("TASK_RESULT_FAILED_NO_DATA_DIR");
                case TaskResult.FailedNoLicenseForSWOP:
                    return genResMgr.GetString("TASK_RESULT_FAILED_NO_LICENSE_FOR_SWOP");
                case TaskResult.FailedNonSWDocument:
                    return genResMgr.GetString("TASK_RESULT_FAILED_NON_SW_DOCUMENT");
                case TaskResult.FailedOpenInSW:
                    return genResMgr.GetString("TASK_RESULT_FAILED_OPEN_IN_SW");
                case TaskResult.FailedRegUpdate:
                    return genResMgr.GetString("TASK_RESULT_FAILED_REG_UPDATE");
                case TaskResult.FailedRenderNoFolderFound:
                    return genResMgr.GetString("TASK_RESULT_FAILED_RENDER_NO_FOLDER_FOUND");
                case TaskResult.FailedRun:
                    return genResMgr.GetString("TASK_RESULT_FAILED_RUN");
                case TaskResult.FailedRunCore:
                    return genResMgr.GetString("TASK_RESULT_FAILED_RUN_CORE");
                case TaskResult.FailedRunCosmosWorks:
                    return genResMgr.GetString("TASK_RESULT_FAILED_RUN_COSMOS_WORKS");
                case TaskResult.FailedSaveResult:
                    return genResMgr.GetString("TASK_RESULT_FAILED_SAVE_RESULT");
                case TaskResult.FailedSearch:
                    return genResMgr.GetString("TASK_RESULT_FAILED_SEARCH");
                case TaskResult.FailedSolidWorksUpdate:
                    return genResMgr.GetString("TASK_RESULT_FAILED_SOLIDWORKS_UPDATE");
                case TaskResult.FailedSWDocumentMgrInvalid:
                    return genResMgr.GetString("TASK_RESULT_FAILED_SW_DOCUMENT_MGR_INVALID");
                case TaskResult.FailedTimeout:
                    return genResMgr.GetString("TASK_RESULT_FAILED_TIMEOUT");
                case TaskResult.FailedUnexpected:
                    return genResMgr.GetString("TASK_RESULT_FAILED_UNEXPECTED");
                case TaskResult.FailedWrongConfigurationName:
                    return genResMgr.GetString("TASK_RESULT_FAILED_WRONG_CONFIGURATION_NAME");
                case TaskResult.Succeeded:
                    return genResMgr.GetString("TASK_RESULT_SUCCEEDED");
                case TaskResult.SucceedRenderWithErrors:
                    return genResMgr.GetString("TASK_RESULT_SUCCEEDED_RENDER_WITH_ERRORS");
                case TaskResult.SucceedRenderWithWarning:
                    return genResMgr.GetString("TASK_RESULT_SUCCEEDED_RENDER_WITH_WARNING");
            }
            return null;
        }

        /// <summary>
        /// Processing inserts the node's current task into the text. Other states without a case
        /// give an empty string.
        /// </summary>
        private string GetNodeStatusString(Node node)
        {
            switch (node.Status)
            {
                case NodeState.Busy:
                    return genResMgr.GetString("NODE_STATE_BUSY");
                case NodeState.Idle:
                    return genResMgr.GetString("NODE_STATE_IDLE");
                case NodeState.Processing:
                    return string.Format(genResMgr.GetString("NODE_STATE_PROCESSING"),node.CurrentTask);
            }
            return "";
        }

        /// <summary>
        /// Copies values by cell index from a freshly built row into the row already in the grid,
        /// so the existing row, its expand state and its children stay in place. The target must
        /// have at least as many cells as rowData.
        /// </summary>
        private void UpdateRow(DataGridViewExRow row, DataGridViewExRow rowData)
        {
            for (int cell = 0; cell < rowData.Cells.Count; cell++)
            {
                row.Cells[cell].Value = rowData.Cells[cell].Value;
            }
            // The temporary row was never added to a grid, so its cells are cleared and the row is
            // disposed here.
            rowData.Cells.Clear();
            rowData.Dispose();
        }

        /// <summary>
        /// Builds a parent row, marked by the true argument, keyed by the batch's InternalId. Cells
        /// are indexed by TaskColumn values. Progress reads as completed of total, and ProcessedBy
        /// stays empty because only atoms have an executor.
        /// </summary>
        private DataGridViewExRow GetRow(BatchTask batch)
        {
            DataGridViewExRow row = new DataGridViewExRow(true);
            string scheduledTime = batch.Scheduled.ToLongTimeString();
            string scheduledDate = batch.Scheduled.ToShortDateString();
            row.CreateCells(taskGrid);
            row.Id = batch.InternalId;
            row.Cells[(int)TaskColumn.Title].Value = batch.Name;
            row.Cells[(int)TaskColumn.Time].Value = scheduledTime.Clone();
            row.Cells[(int)TaskColumn.Date].Value = scheduledDate.Clone();
            row.Cells[(int)TaskColumn.Status].Value = GetTaskStatusString(batch);
            row.Cells[(int)TaskColumn.ProcessedBy].Value = "";
            // For example, 3 of 8 atoms done fills the progress format with 3 and 8.
            row.Cells[(int)TaskColumn.Progress].Value = string.Format(
                genResMgr.GetString("TASK_BATCH_PROGRESS"), batch.TasksCompleted, batch.TasksTotal);
            row.Cells[(int)TaskColumn.Owner].Value = batch.Creator.User;
            return row;
        }

        /// <summary>
        /// Builds a child row for one atom, keyed by the atom's InternalId. Time and date come from
        /// the batch's schedule, not the atom's.
        /// </summary>
        private DataGridViewExRow GetRow(AtomTask atom, BatchTask batch, bool visible)
        {
            DataGridViewExRow row = new DataGridViewExRow(false);
            string scheduledTime = batch.Scheduled.ToLongTimeString();
            string scheduledDate = batch.Scheduled.ToShortDateString();
            // Copies the batch creator onto the atom, so GetTaskStatusString's deleted-by test
            // compares against the batch owner.
            atom.Creator = batch.Creator;

            row.Visible = true;
            row.CreateCells(taskGrid);
            row.Id = atom.InternalId;
            row.Cells[(int)TaskColumn.Title].Value = atom.Name;
            row.Cells[(int)TaskColumn.Time].Value = scheduledTime.Clone();
            row.Cells[(int)TaskColumn.Date].Value = scheduledDate.Clone();
            row.Cells[(int)TaskColumn.Status].Value = GetTaskResultString(atom);
            if (atom.Executor != null)
            {
                row.Cells[(int)TaskColumn.ProcessedBy].Value = atom.Executor.Machine;
            }
            // An in-progress atom leaves the Progress cell unset. Every other atom shows its
            // status text there.
            if (atom.Status != TaskState.InProgress)
            {
                row.Cells[(int)TaskColumn.Progress].Value = GetTaskStatusString(atom);
            }
            row.Cells[(int)TaskColumn.Owner].Value = batch.Creator.User;
            return row;
        }

        /// <summary>
        /// Appends a collapsed batch row with its children and records the batch. Returns 1, the
        /// number of rows FillTaskGrid's cursor passes, since collapsed children are not counted.
        /// </summary>
        private int AddBatch(BatchTask batch)
        {
            DataGridViewExRow row = GetRow(batch);

            taskGrid.Rows.Add(row);
            if (batches.ContainsKey(batch.InternalId))
            {
                batches[batch.InternalId] = batch;
            }
            else
            {
                batches.Add(batch.InternalId, batch);
            }

            foreach (AtomTask atom in batch.Tasks)
            {
                row.AddChildRow(GetRow(atom, batch, false));
            }
            return 1;
        }

        /// <summary>
        /// Same as AddBatch, but inserts at the cursor position and sets the expand state before
        /// the children are added, so they are built to match it.
        /// </summary>
        private int InsertBatch(int currentRow, BatchTask batch, bool expanded)
        {
            DataGridViewExRow row = GetRow(batch);
            row.Expanded = expanded;

            taskGrid.Rows.Insert(currentRow, row);
            if (batches.ContainsKey(batch.InternalId))
            {
                batches[batch.InternalId] = batch;
            }
            else
            {
                batches.Add(batch.InternalId, batch);
            }

            foreach (AtomTask atom in batch.Tasks)
            {
                row.AddChildRow(GetRow(atom, batch, expanded));
            }
            return 1;
        }

        /// <summary>
        /// Refreshes the batch row at the cursor in place. Children are created if the row has
        /// none, and otherwise updated by position. Returns how many grid rows the cursor must
        /// skip: the parent plus its Tasks.Length children when expanded, or just 1.
        /// </summary>
        private int UpdateBatch(int currentRow, BatchTask batch)
        {
            if (batches.ContainsKey(batch.InternalId))
            {
                batches[batch.InternalId] = batch;
            }
            else
            {
                batches.Add(batch.InternalId, batch);
            }
            DataGridViewExRow row = (DataGridViewExRow)taskGrid.Rows[currentRow];

            UpdateRow(row, GetRow(batch));
            // A row added while the batch had no atoms gets its children on the first update that
            // has them.
            if (row.Children.Count == 0)
            {
                foreach (AtomTask atom in batch.Tasks)
                {
                    row.AddChildRow(GetRow(atom, batch, row.Expanded));
                }
            }
            else
            {
                // Children are matched by index, so this relies on the merged atom array from
                // GetTasks keeping the same order and length as the existing child rows.
                for (int childRow = 0; childRow < batch.Tasks.Length; childRow++)
                {
                    UpdateRow(row.Children[childRow], GetRow(batch.Tasks[childRow], batch, false));
                }
            }

            // For example, an expanded batch with 4 atoms returns 5, so the cursor lands on the
            // next parent row.
            if (row.Expanded)
            {
                return batch.Tasks.Length + 1;
            }
            return 1;
        }

        /// <summary>
        /// Removes the row at the cursor and its cache entry. Rows below move up, so the caller's
        /// cursor already points at the next row.
        /// </summary>
        private bool DeleteBatch(int currentRow)
        {
            DataGridViewExRow row = (DataGridViewExRow)taskGrid.Rows[currentRow];
            if (row != null)
            {
                batches.Remove(row.Id);
                row.Remove();
                return row.Expanded;
            }
            return false;
        }

        /// <summary>
        /// Merges the fetched batches into taskGrid in one pass, assuming both the fetch and the
        /// parent rows are in ascending InternalId order. Rows with smaller ids than the current
        /// batch are deleted, an equal id is updated, and a larger id gets an insert before it. For
        /// example, grid [5,7,9] and fetch [7,8]: 5 is deleted, 7 updated, 8 inserted, and the tail
        /// loop deletes 9. A null fetch leaves the grid unchanged.
        /// </summary>
        private void FillTaskGrid()
        {
            BatchTask[] receivedBatches = GetTasks(filter);

            // handle no tasks for coordinator
            if (receivedBatches != null && receivedBatches.Length == 0)
            {
                // An empty but successful fetch means the coordinator has no matching tasks, so
                // everything is cleared.
                taskGrid.Rows.Clear();
                batches.Clear();
                return;
            }

            if (receivedBatches != null)
            {
                DataGridViewExRow row;
                // Cursor over taskGrid.Rows. The batch helpers advance it by the rows they
                // consume, which includes the children of expanded batches.
                int currentRow = 0;

                foreach (BatchTask batch in receivedBatches)
                {
                    // Delete old rows
                    do
                    {
                        // Running past the end sets row to null, which stops the loop and leads to
                        // an append.
                        if (currentRow < taskGrid.Rows.Count)
                        {
                            row = (DataGridViewExRow)taskGrid.Rows[currentRow];
                            // Only older ids are deleted here. The cursor does not move, because
                            // deletion shifts the next row up.
                            if (row.Id < batch.InternalId)
                            {
                                DeleteBatch(currentRow);
                            }
                        }
                        else
                        {
                            row = null;
                        }
                    } while ((row != null) && (row.Id < batch.InternalId));

                    // Update rows
                    if (row != null)
                    {
                        // The row left here has an id equal to or larger than the batch, so it is
                        // either the same batch or belongs after it.
                        if (row.Id == batch.InternalId)
                        {
                            currentRow += UpdateBatch(currentRow, batch);
                        }
                        else
                        {
                            currentRow += InsertBatch(currentRow, batch, false);
                        }
                    }
                    else
                    {
                        currentRow += AddBatch(batch);
                    }
                }

                // Any rows past the last fetched batch have ids the coordinator no longer
                // returned.
                while (currentRow < taskGrid.Rows.Count)
                {
                    DeleteBatch(currentRow);
                }
            }
        }

        /// <summary>
        /// Fetches the node list through a one-call proxy. Returns null on any failure, without
        /// logging.
        /// </summary>
        private Node[] GetNodes()
        {
            NodeServiceProxy nodeServiceProxy = NodeServiceProxy.Create(coordinator);
            Node[] nodes = null;
            try
            {
                nodes = nodeServiceProxy.GetNodes();
                nodeServiceProxy.Close();
            }
            catch (Exception)
            {
                nodeServiceProxy.Abort();
            }
            return nodes;
        }
        /// <summary>
        /// The coordinator node gets a localized suffix after its machine name.
        /// </summary>
        private string GetNodeMachineName(Node node)
        {
            if (node.Coordinator)
            {
                return node.Machine + " " + this.genResMgr.GetString("NODE_MACHINE_COORDINATOR");
            }
            return node.Machine;
        }

        /// <summary>
        /// Rebuilds the node grid from scratch. Cells 0 to 4 are machine, RAM, CPU, status and
        /// user, in column order. Returns false on a failed fetch and keeps the old rows, and
        /// UpdateGridsProc then skips the task fill.
        /// </summary>
        private bool FillNodeGrid()
        {
            Node[] nodes = GetNodes();
            if (nodes != null)
            {
                nodeGrid.Rows.Clear();
                foreach (Node node in nodes)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.CreateCells(nodeGrid);
                    // Rounds to the nearest half. For example, 3.7 becomes 7.4, rounds to 7, and
                    // gives 3.5. Math.Round sends halves to even, so 0.25 becomes 0.5, rounds to
                    // 0, and goes to the MB branch, which shows 0.25×1024 = 256.
                    double ram = Math.Round(node.SizeRAM * 2) / 2;  // round to nearest .5
                    row.Cells[0].Value = GetNodeMachineName(node);
                    if (ram > 0)
                    {
                        row.Cells[1].Value = string.Format(genResMgr.GetString("NODE_RAM_GB"), ram);
                    }
                    else
                    {
                        row.Cells[1].Value = string.Format(genResMgr.GetString("NODE_RAM_MB"), Math.Round((node.SizeRAM * 1024) * 2) / 2);
                    }
                    // The CPU architecture is shown as its numeric enum value next to the core
                    // count.
                    row.Cells[2].Value = string.Format(genResMgr.GetString("NODE_CPU"), (int)node.ArchitectureCPU, node.CoresCPU);
                    row.Cells[3].Value = GetNodeStatusString(node);
                    row.Cells[4].Value = node.User;
                    nodeGrid.Rows.Add(row);
                }
                return true;
            }
            return false;
        }

        // === START OF EVENT HANDLERS ===

        // Tasks tab
        private void deleteTaskButton_Click(object sender, EventArgs e)
        {
            // The delete button is enabled only while a row is selected, so index 0 exists. A
            // child row resolves to its parent batch, so the whole batch is terminated.
            DataGridViewExRow row = (DataGridViewExRow)taskGrid.SelectedRows[0];
            DialogResult result = DialogResult.Yes;
            BatchTask batch;

            if (row.Parent)
            {
                batch = batches[row.Id];
            }
            else
            {
                batch = batches[row.ParentRow.Id];
            }

            // Deleting someone else's batch needs an extra confirmation naming the row's title.
            // Deleting one's own batch goes ahead without asking.
            if (!batch.Creator.Equals(identity))
            {
                // The user is not the one who created the task, confirm delete
                string question = string.Format(genResMgr.GetString("MSG_TASK_NOT_SCHEDULED_BY_YOU"), row.Cells[taskColTitle.Index].Value.ToString());
                result = ShowMessageBox(question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }

            if (result == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                TaskServiceProxy taskServiceProxy = TaskServiceProxy.Create(coordinator);
                try
                {
                    // Recording the current user as executor lets the status show who deleted the
                    // batch when that user is not its creator.
                    batch.Executor = identity;
                    taskServiceProxy.TerminateTask(batch);
                    taskServiceProxy.Close();
                }
                catch (Exception)
                {
                    taskServiceProxy.Abort();
                    string message = genResMgr.GetString("MSG_FAILED_TO_DELETE_TASK");
                    Cursor = Cursors.Default;
                    ShowMessageBox(message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                // Refreshes only when connected, because RequestDataSync would otherwise just
                // reschedule a timer that UpdateGridsProc ignores.
                if (connected)
                {
                    RequestDataSync(true);
                }
                Cursor = Cursors.Default;
            }
        }

        private void printTaskButton_Click(object sender, EventArgs e)
        {
            // A fresh printer is built per job, so each print starts from the grid's first row.
            dataGridViewPrinter = new DataGridViewExPrinter(taskGrid, printDocument);

            printDocument.PrintController = new DTSPrintController();
            printDocument.Print();
        }

        private void taskSchedulerButton_Click(object sender, EventArgs e)
        {
            RunTaskScheduler();
        }

        private void showTaskCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Load sets SelectedIndex to 0 while loading. That default is ignored here so no sync
            // starts before Shown creates the timer.
            if (loading)
            {
                return;
            }

            Cursor = Cursors.WaitCursor;
            // The combo positions map to filters in this order. Any other index leaves the
            // previous filter.
            switch (showTaskCombo.SelectedIndex)
            {
                case 0:
                    filter = TaskFilter.All;
                    break;
                case 1:
                    filter = TaskFilter.Finished;
                    break;
                case 2:
                    filter = TaskFilter.Scheduled;
                    break;
                case 3:
                    filter = TaskFilter.InProgress;
                    break;
            }
            if (connected)
            {
                RequestDataSync(true);
            }
            Cursor = Cursors.Default;
        }

        // Generic
        private void NetworkMonitor_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the window entirely, leaving only the tray icon. Any other state is
            // remembered for restore and for saving on close.
            if (WindowState == FormWindowState.Minimized)
            {
                this.Hide();
            }
            else
            {
                prevWindowState = WindowState;
            }
        }

        private void NetworkMonitor_Load(object sender, EventArgs e)
        {
            // Applies saved per-user settings to the controls. UI values are read first, then
            // role, coordinator, log size and override. Everything runs while loading is true, so
            // change handlers do not write back.
            notifyIcon.Icon = Properties.Resources.IconNotConnected;
            setupPanel.BackColor =  Color.FromArgb(248,249,255);
            coordinatorCoordinatorEdit.Text = DTSSettings.MachineName;
            enableAfterLogInCheckbox.Checked = IsEnableAfterLogin();
            SetNotifyIconTooltipText();

            // Restore last dialog size / position
            try
            {
                // Missing values unbox null and throw NullReferenceException. That ends the
                // restore at that point and keeps whatever was already applied.
                RegistryKey general = DTSRegistry.GetCurrentUserUI(false);
                if (general != null)
                {
                    // restore window position, and size
                    int locationX = (int)general.GetValue(DTSRegistry.RegDialogLocationX);
                    int locationY = (int)general.GetValue(DTSRegistry.RegDialogLocationY);
                    int width = (int)general.GetValue(DTSRegistry.RegDialogSizeWidth);
                    int height = (int)general.GetValue(DTSRegistry.RegDialogSizeHeight);
                    int splitterDistance = (int)general.GetValue(DTSRegistry.RegDialogSplitterDistance);
                    int state = (int)general.GetValue(DTSRegistry.RegDialogState);
                    Rectangle dialogRectangle = new Rectangle(locationX, locationY, width, height);
                    Rectangle screenRectangle = SystemInformation.VirtualScreen;
                    // Position and size are used only if the whole saved rectangle lies on the
                    // virtual screen. For example, a window saved at X 3000 with a 1920-wide
                    // desktop keeps its default placement.
                    if (screenRectangle.Contains(dialogRectangle))
                    {
                        this.Location = new Point(locationX, locationY);
                        this.Size = new Size(width, height);
                    }

                    // A hidden start keeps the window minimized, so the saved state is not
                    // applied.
                    if (!startedHidden)
                    {
                        WindowState = (FormWindowState)state;
                    }

                    // Column widths are read by column name, matching the names FormClosing
                    // writes.
                    foreach (DataGridViewColumn column in taskGrid.Columns)
                    {
                        column.Width = (int)general.GetValue(
                            String.Format(DTSRegistry.RegDialogColumnWidth, column.Name));
                    }
                    foreach (DataGridViewColumn column in nodeGrid.Columns)
                    {
                        column.Width = (int)general.GetValue(
                            String.Format(DTSRegistry.RegDialogColumnWidth, column.Name));
                    }
                    splitContainer.SplitterDistance = splitterDistance;
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (NullReferenceException)
            {
            }

            // Make sure user sees the starting panel
            coordinatorPanel.Dock = DockStyle.Top;
            nodePanel.Dock = DockStyle.Top;

            // Get general settings
            try
            {
                // RegCoordinator is 1 for coordinator and 0 for node. Any other value, or none,
                // leaves both radios unchecked and the general panel as designed.
                RegistryKey general = DTSRegistry.GetCurrentUserGeneral(false);
                if (general != null)
                {
                    object coord = general.GetValue(DTSRegistry.RegCoordinator);
                    if (coord != null)
                    {
                        if ((int)coord == 1)
                        {
                            isCoordinator = true;
                            coordinatorRadio.Checked = true;
                            generalPanel.Dock = DockStyle.Fill;
                        }
                        else if((int)coord == 0)
                        {
                            isCoordinator = false;
                            nodeRadio.Checked = true;
                            generalPanel.Dock = DockStyle.Fill;
                        }
                    }
                    // Any nonzero value counts as launched.
                    object hlc = general.GetValue(DTSRegistry.RegHasLaunchedCoordinator);
                    if (hlc != null)
                    {
                        if ((int)hlc == 0)
                        {
                            hasLaunchedCoordinator = false;
                        }
                        else
                        {
                            hasLaunchedCoordinator = true;
                        }
                    }
                    // Coordinator mode defaults to Paused and node mode to Allowed. A saved
                    // override read below takes precedence.
                    if (isCoordinator)
                    {
                        stateOverride = NodeStateOverride.Paused;
                    }
                    else
                    {
                        stateOverride = NodeStateOverride.Allowed;
                    }
                    object coordMachine = general.GetValue(DTSRegistry.RegCoordinatorMachine);
                    if (coordMachine != null)
                    {
                        coordinator = (string)coordMachine;
                    }
                    // With no saved coordinator, the node connect button stays disabled until text
                    // is typed or picked in the combo.
                    if(string.IsNullOrEmpty(coordinator))
                    {
                        nodeConnectButton.Enabled = false;                              
                    }
                    else
                    {
                        nodeCoordinatorCombo.Text = coordinator;
                    }
                    object logSize = general.GetValue(DTSRegistry.RegTaskLogSize);
                    if (logSize != null)
                    {
                        taskLogSizeEdit.Value = (int)logSize;
                    }
                    // The saved override is the int written in FormClosing, cast back to the enum.
                    object so = general.GetValue(DTSRegistry.RegStateOverride);
                    if (so != null)
                    {
                        stateOverride = (NodeStateOverride)so;
                    }
                }
            }
            catch (NullReferenceException)
            {
            }

            // Updates only the check marks. Sending is skipped because nothing is connected yet.
            UpdateNodeOverrideState(false);

            // This triggers showTaskCombo_SelectedIndexChanged, which returns at once because
            // loading is still true.
            showTaskCombo.SelectedIndex = 0;

            // Both minimized startup modes show as checked. runSWMinimized_CheckedChanged writes
            // the value back only when the user changes the box.
            var sm = DatabaseManager.StartupMode;
            if (sm == StartupMode.MinimizedInactive ||
                sm == StartupMode.MinimizedActive)
            {
                this.runSWMinimized.Checked = true;
            }
            else
            {
                this.runSWMinimized.Checked = false;
            }
            this.workingFolderEdit.Text = DatabaseManager.WorkingDirectory;
            // Marks the path as modified so the edit box matches the state set when a folder is
            // browsed.
            this.workingFolderEdit.Modified = true;
        }

        /// <summary>
        /// Shows stateOverride on the toolbar buttons and tray items. Paused checks pause, Allowed
        /// checks allow, and any other value (None) clears both. With inform set and a live
        /// connection, it also sends the override and refreshes the node list.
        /// </summary>
        private void UpdateNodeOverrideState(bool inform)
        {
            if (stateOverride == NodeStateOverride.Paused)
            {
                pauseTasksButton.Checked = true;
                pauseTasksOnThisComputerToolStripMenuItem.Checked = true;

                allowTasksButton.Checked = false;
                allowTasksOnThisComputerToolStripMenuItem.Checked = false;
            }
            else if(stateOverride == NodeStateOverride.Allowed)
            {
                pauseTasksButton.Checked = false;
                pauseTasksOnThisComputerToolStripMenuItem.Checked = false;

                allowTasksButton.Checked = true;
                allowTasksOnThisComputerToolStripMenuItem.Checked = true;
            }
            else
            {
                pauseTasksButton.Checked = false;
                pauseTasksOnThisComputerToolStripMenuItem.Checked = false;

                allowTasksButton.Checked = false;
                allowTasksOnThisComputerToolStripMenuItem.Checked = false;
            }
            // Returns unless inform is set and the form is connected. The check marks above are
            // always updated either way.
            if (!inform || (inform && !connected))
            {
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                // Rebuilds a closed or faulted proxy before sending, so a dropped channel does not
                // block the override.
                ReestablishRunnerServiceConnection();
                state = runnerService.SetOverridedState(stateOverride);
            }
            catch (Exception exc)
            {
                log.WriteError(exc);
            }
            // The node grid is refreshed even if sending failed, so the list shows this machine's
            // state as the coordinator reports it.
            FillNodeGrid();
            if (!loading)
            {
                Cursor = Cursors.Default;
            }
        }

        private void pauseTasksOnThisComputerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick flips Checked before Click, so Checked already holds the new state.
            // Unchecking sends None rather than the opposite override.
            if (pauseTasksOnThisComputerToolStripMenuItem.Checked)
            {
                stateOverride = NodeStateOverride.Paused;
            }
            else
            {
                stateOverride = NodeStateOverride.None;
            }
            UpdateNodeOverrideState(true);
        }

        private void allowTasksOnThisComputerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Follows the same CheckOnClick rule as the pause item: checked sends Allowed, and
            // unchecked sends None.
            if (allowTasksOnThisComputerToolStripMenuItem.Checked)
            {
                stateOverride = NodeStateOverride.Allowed;
            }
            else
            {
                stateOverride = NodeStateOverride.None;
            }
            UpdateNodeOverrideState(true);
        }

        private void disconnectFromNetworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stores the result, which stays true if the user cancelled one of the confirmations.
            connected = DisconnectFromNetwork();
            UpdateSetupPageControls();
        }

        private void taskSchedulerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunTaskScheduler();
        }

        private void networkMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RestoreWindow();
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            RestoreWindow();
        }

        private void taskGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Keeps the delete button enabled only while a row is selected, which
            // deleteTaskButton_Click depends on.
            if (taskGrid.SelectedRows.Count > 0)
            {
                deleteTaskButton.Enabled = true;
            }
            else
            {
                deleteTaskButton.Enabled = false;
            }
        }

        private void NetworkMonitor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Hiding before disposing removes the tray icon at once, rather than leaving it until
            // the mouse passes over it.
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
        }

        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Call DrawDataGridView method in DataGridViewPrinter class, 
            // to print DataGridView.   
            if (dataGridViewPrinter.DrawDataGridView(e.Graphics))
            {
                // When return value is true, it indicates that
                // there is more data to be printed. 
                e.HasMorePages = true;
            }
        }

        private void sendEmailButton_Click(object sender, EventArgs e)
        {
            // Test for e-mail program
            if (!CanSendMail())
            {
                ShowMessageBox(genResMgr.GetString("MSG_NO_EMAIL_APP"),
                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Build mailto: url with arguments
            string mySubject = string.Format(genResMgr.GetString("COORDINATOR_EMAIL_SUBJECT"), DTSSettings.MachineName);
            // Both subject and body are formatted with this machine's name, so recipients learn
            // which coordinator to join.
            string myBody = string.Format(genResMgr.GetString("COORDINATOR_EMAIL_BODY"), DTSSettings.MachineName);
            string url = string.Format("mailto:?subject={0}&body={1}",mySubject,myBody);

            // Start process
            Process p = new Process();
            // Shell execution hands the mailto URL to the default mail handler.
            p.StartInfo.FileName = url;
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.RedirectStandardOutput = false;
            p.Start();
            p.Dispose();
        }

        private bool CanSendMail()
        {
            // A mail client counts as present when the default value under the machine's mail
            // clients key is a non-empty string.
            RegistryKey emailStartup = Registry.LocalMachine.OpenSubKey(@"Software\Clients\Mail");
            if (emailStartup != null)
            {
                object defaultClient = emailStartup.GetValue(null);
                if (defaultClient != null && defaultClient.ToString().Length > 0)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsEnableAfterLogin()
        {
            // Launch at login is on when the Run key has a value named after the product.
            // enableAfterLogInCheckbox_CheckedChanged writes and deletes that value.
            RegistryKey startup = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
            string value = (string)startup.GetValue(DTSSettings.ProductName, null);
            return value != null;
        }

        private void NetworkMonitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A true result means the user kept the connection, so the close is cancelled and
            // nothing below runs.
            if (DisconnectFromNetwork())
            {
                e.Cancel = true;
                return;
            }

            // What to do when dashboard shuts down
            dataSyncTimer.Change(Timeout.Infinite, Timeout.Infinite);
            dataSyncTimer.Dispose();
            dataSyncTimer = null;
            callbackTimer.Change(Timeout.Infinite, Timeout.Infinite);
            callbackTimer.Dispose();
            callbackTimer = null;
            // Stopping the timers first keeps syncs from firing into a closing form. Setting
            // exitEvent then ends the restore thread's loop.
            exitEvent.Set();
            notifyIcon.Visible = false;

            // Store user specific state
            try
            {
                RegistryKey general = DTSRegistry.GetCurrentUserUI(true);
                // The state must be saved before the next line sets Normal, because the Resize
                // handler would then overwrite prevWindowState.
                general.SetValue(DTSRegistry.RegDialogState, (int)prevWindowState);
                general.SetValue(DTSRegistry.RegDialogSplitterDistance, splitContainer.SplitterDistance);
                // Switching to Normal makes Location and Size report the restored bounds rather
                // than the minimized or maximized ones.
                WindowState = FormWindowState.Normal;
                general.SetValue(DTSRegistry.RegDialogLocationX, this.Location.X);
                general.SetValue(DTSRegistry.RegDialogLocationY, this.Location.Y);
                general.SetValue(DTSRegistry.RegDialogSizeWidth, this.Size.Width);
                general.SetValue(DTSRegistry.RegDialogSizeHeight, this.Size.Height);

                // Each width is stored under a value name built from the column name, which Load
                // reads back.
                foreach (DataGridViewColumn column in taskGrid.Columns)
                {
                    general.SetValue(
                        String.Format(DTSRegistry.RegDialogColumnWidth, column.Name),
                        column.Width);
                }
                foreach (DataGridViewColumn column in nodeGrid.Columns)
                {
                    general.SetValue(
                        String.Format(DTSRegistry.RegDialogColumnWidth, column.Name),
                        column.Width);
                }
                general.Close();
            }
            catch (Exception)
            {
            }

            // The override and the MRU list are written outside the try, so a failure in the UI
            // settings does not lose them.
            DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true),
                DTSRegistry.RegStateOverride, (int)stateOverride);
            SaveCoordinatorMRU();
        }

        #region Data Sync Thread

        /// <summary>
        /// Request a thread to execute data sync and update data grids
        /// </summary>
        /// <param name="instant">
        /// Should the data grids update be executed in a few milliseconds or in up to 1.5 s
        /// </param>
        private void RequestDataSync(bool instant)
        {
            dataSyncRequestCounter++;
            // The | evaluates both sides. The counter grows before the test, so the eleventh
            // delayed request since the last sync is the first to fire at once, because 11 > 10.
            if (dataSyncRequestCounter > 10 | instant)
            {
                // A due time of 0 fires now and then repeats at the normal interval. The other
                // branch waits the delay first, so bursts of callbacks merge into one sync.
                dataSyncTimer.Change(0, (int)DTSTimeout.DataSyncTimeout);
            }
            else
            {
                dataSyncTimer.Change((int)DTSTimeout.DataSyncDelayTimeout, (int)DTSTimeout.DataSyncTimeout);
            }
        }

        private delegate void DataSyncCallback();

        /// <summary>
        /// Thread callback. Timer runs in a separate thread and due to that it can not write to GUI
        /// elements. Have to instead delegate that work to the gui thread.
        /// </summary>
        /// <param name="state">Not in use, required by Timer class</param>
        private void DataSyncer(object state)
        {
            // Runs on a pool thread and may fire while the form is going away. Invoke needs a live
            // handle, so it bails out.
            if (this.Disposing)
            {
                return;
            }

            // Another sync, or the expand handler, holds the refresh block, so this tick is
            // skipped rather than queued.
            if (m_blockManager.isBlocked(BlockManager.BlockState_e.BM_REFRESH))
            {
                return;
            }

            // The block is taken before Invoke and released only after the pause below. Ticks that
            // arrive during the fill and for one second after it are skipped.
            m_blockManager.pushBlockState(this, BlockManager.BlockState_e.BM_REFRESH);
            DataSyncCallback callback = UpdateGridsProc;
            dataSyncRequestCounter = 0;

            // Blocks this pool thread until UpdateGridsProc finishes on the UI thread.
            Invoke(callback);

            Thread.Sleep(1000);

            m_blockManager.popBlockState(this);
        }

        /// <summary>
        /// Thread callback. Gui thread update during refreshes, have to call this through Invoke
        /// since original Timer object is running in some other thread.
        /// </summary>
        private void UpdateGridsProc()
        {
            if (connected)
            {
                int waitTime;

                // Tab 0 is the network tab. When it is shown, the normal interval is used; when
                // the window is hidden or on setup, the lazy interval slows polling.
                if (tabControl.SelectedIndex == 0 && Visible)
                {
                    waitTime = (int)DTSTimeout.DataSyncTimeout;
                }
                else
                {
                    waitTime = (int)DTSTimeout.DataSyncLazyTimeout;
                }

                // Tasks are fetched only after the node fetch succeeds, so a coordinator that
                // cannot be reached costs one failed call per tick.
                if (FillNodeGrid())
                {
                    FillTaskGrid();
                }

                // Resets both due time and period, replacing whatever interval RequestDataSync
                // set.
                dataSyncTimer.Change(waitTime, waitTime);
            }
        }

        private delegate void OnRefreshCallback();

        #endregion

        // === END OF EVENT HANDLERS ===


        #region Setup Tab Control Methods

        private void coordinatorRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Checked switches the setup page to the coordinator panel and saves role 1. Unchecked
            // while connected disconnects. If the user cancels that, the coordinator radio is
            // checked again, which re-enters this handler.
            if (coordinatorRadio.Checked)
            {
                isCoordinator = true;
                nodePanel.Visible = false;
                coordinatorPanel.Visible = true;

                generalPanel.Location = new Point(coordinatorPanel.Left, coordinatorPanel.Bottom);
                generalPanel.Visible = true;

                sendEmailButton.Enabled = true;

                DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true), DTSRegistry.RegCoordinator, 1);
            }
            else if (connected)
            {
                // DisconnectFromNetwork returns true on cancel, so connected staying true means
                // the role switch must be undone.
                this.connected = this.DisconnectFromNetwork();
                if(connected)
                {
                    nodeRadio.Checked = false;
                    coordinatorRadio.Checked = true;
                }
            }
            UpdateSetupPageControls();
        }

        private void nodeRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Node mode clears the first-launch flag in memory and in the registry. A later switch
            // back to coordinator therefore forces Paused again on its next start.
            if (nodeRadio.Checked)
            {
                isCoordinator = false;
                hasLaunchedCoordinator = false;
                coordinatorPanel.Visible = false;
                nodePanel.Visible = true;

                generalPanel.Visible = true;
                generalPanel.Location = new Point(nodePanel.Left, nodePanel.Bottom);

                DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true), DTSRegistry.RegCoordinator, 0);
                DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true), DTSRegistry.RegHasLaunchedCoordinator, 0);
            }
            else if (this.connected)
            {
                // Leaving node mode disconnects here only when the role is not already
                // coordinator. Otherwise the coordinator radio's handler handles the disconnect.
                if (!isCoordinator)
                {
                    connected = DisconnectFromNetwork();
                }
            }

            UpdateSetupPageControls();
        }

        private void enableAfterLogInCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Load sets the box from the registry while loading, and that must not rewrite the Run
            // key.
            if (loading)
            {
                return;
            }
            // Checked writes a Run value holding the quoted executable path plus /hide, and
            // unchecked deletes it. IsEnableAfterLogin reads the same value.
            RegistryKey startup = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (enableAfterLogInCheckbox.Checked)
            {
                startup.SetValue(DTSSettings.ProductName, "\"" + Application.ExecutablePath + "\" /hide");
            }
            else
            {
                startup.DeleteValue(DTSSettings.ProductName);
            }
            startup.Close();
        }

        private void taskLogSizeEdit_ValueChanged(object sender, EventArgs e)
        {
            // No loading guard is used here, so the value Load restores is written back once. The
            // designer limits the range to 500 to 10000.
            DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true), DTSRegistry.RegTaskLogSize, (int)taskLogSizeEdit.Value);
        }

        private void coordinatorConnectButton_Click(object sender, EventArgs e)
        {
            // The coordinator in coordinator mode is this machine, so its name from the read-only
            // edit box is saved and used as the target.
            if (!this.connected)
            {
                DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true),
                    DTSRegistry.RegCoordinatorMachine, this.coordinatorCoordinatorEdit.Text);
                this.coordinator = this.coordinatorCoordinatorEdit.Text;
                this.connected = this.ConnectToNetwork();
            }
            else
            {
                this.connected = DisconnectFromNetwork();
            }
            UpdateSetupPageControls();
        }
        
        /// <summary>
        /// Sets connect button captions, status labels and the setup picture for the current
        /// connection state and role. The texts for both panels are set, whichever one is visible.
        /// </summary>
        private void UpdateSetupPageControls()
        {
            if (this.connected)
            {
                this.coordinatorConnectButton.Text = this.genResMgr.GetString("SETUP_DISCONNECT");
                this.nodeCoordinatorCombo.Enabled = false;
                this.nodeConnectButton.Text = this.genResMgr.GetString("SETUP_DISCONNECT");
                this.nodeStatusLabel.Text = String.Format(
                    this.genResMgr.GetString("SETUP_STATUS_CONNECTED"), this.coordinator);
                this.coordinatorStatusLabel.Text = String.Format(
                    this.genResMgr.GetString("SETUP_STATUS_COORDINATOR_CONNECTED"), this.coordinator);
                if(isCoordinator)
                {
                    setupPictureBox.Image = Properties.Resources.ImageCoordinatorActive;
                }
                else
                {
                    setupPictureBox.Image = Properties.Resources.ImageNodeActive;
                }
            }
            else
            {
                this.coordinatorConnectButton.Text = this.genResMgr.GetString("SETUP_CONNECT");
                this.nodeCoordinatorCombo.Enabled = true;
                this.nodeConnectButton.Text = this.genResMgr.GetString("SETUP_CONNECT");
                this.nodeStatusLabel.Text = this.genResMgr.GetString("SETUP_STATUS_DISCONNECTED");
                this.coordinatorStatusLabel.Text = this.genResMgr.GetString("SETUP_STATUS_DISCONNECTED");
                if (isCoordinator)
                {
                    setupPictureBox.Image = Properties.Resources.ImageCoordinatorInactive;
                }
                else
                {
                    setupPictureBox.Image = Properties.Resources.ImageNodeInactive;
                }
            }
            this.setupPictureBox.BringToFront();
        }

        /// <summary>
        /// Fills the node combo from the saved MRU list. If the key or value is missing, the
        /// resulting exception is swallowed and the list starts empty.
        /// </summary>
        private void LoadCoordinatorMRU()
        {
            try
            {
                RegistryKey mru = DTSRegistry.GetCurrentUserMRU(false);
                string[] entries = (string[])mru.GetValue(DTSRegistry.RegMRUCoordinators);
                this.nodeCoordinatorCombo.Items.AddRange(entries);
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Saves the combo items to the MRU value, keeping at most the first 7.
        /// </summary>
        private void SaveCoordinatorMRU()
        {
            try
            {
                RegistryKey mru = DTSRegistry.GetCurrentUserMRU(true);
                string[] entries = new string[this.nodeCoordinatorCombo.Items.Count];
                this.nodeCoordinatorCombo.Items.CopyTo(entries, 0);
                // Matches the cap of 7 enforced when nodeConnectButton_Click adds entries.
                if (entries.Length > 7)
                {
                    Array.Resize(ref entries, 7);
                }
                mru.SetValue(DTSRegistry.RegMRUCoordinators, entries);
            }
            catch (Exception)
            {}
        }
        #endregion
        /// <summary>
        /// Connecting saves the combo text as the coordinator and tries to join. On success the
        /// name is put at the front of the MRU list if it is new. Disconnecting saves an empty
        /// coordinator, so the next start does not auto-connect.
        /// </summary>
        private void nodeConnectButton_Click(object sender, EventArgs e)
        {
            if (!this.connected)
            {
                DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true),
                    DTSRegistry.RegCoordinatorMachine, this.nodeCoordinatorCombo.Text);
                this.coordinator = this.nodeCoordinatorCombo.Text;
                this.connected = this.ConnectToNetwork();
                if (this.connected)
                {
                    // Check MRU list for entry
                    if (!this.nodeCoordinatorCombo.Items.Contains(this.coordinator))
                    {
                        // New names go first, so the oldest entries are at the end where the trim
                        // below removes them.
                        this.nodeCoordinatorCombo.Items.Insert(0, this.coordinator);
                    }
                    // For example, 7 saved entries plus a new one makes 8, and the entry at index
                    // 7, the oldest, is removed.
                    while(this.nodeCoordinatorCombo.Items.Count > 7)
                    {
                        this.nodeCoordinatorCombo.Items.RemoveAt(7);
                    }
                }
            }
            else
            {
                // Cleared before disconnecting, so it stays cleared even if the user then cancels
                // the disconnect.
                DTSRegistry.SetValue(DTSRegistry.GetCurrentUserGeneral(true),
                    DTSRegistry.RegCoordinatorMachine, "");
                this.connected = this.DisconnectFromNetwork();
            }
            this.UpdateSetupPageControls();
        }

        /// <summary>
        /// Uses a modal box only when the window is visible, in the taskbar, not loading and no
        /// balloon is forced. In every other case the message goes to a tray balloon with the
        /// matching icon.
        /// </summary>
        private void ShowMessage(string message, string caption, MessageType type, bool balloon)
        {
            if (Visible & (!loading) & ShowInTaskbar & !balloon)
            {
                MessageBoxIcon icon = MessageBoxIcon.None;
                switch (type)
                {
                    case MessageType.Error:
                        icon = MessageBoxIcon.Stop;
                        break;
                    case MessageType.Warning:
                        icon = MessageBoxIcon.Warning;
                        break;
                    case MessageType.Info:
                        icon = MessageBoxIcon.Information;
                        break;
                }
                ShowMessageBox(message, MessageBoxButtons.OK, icon);
            }
            else
            {
                ToolTipIcon tipIcon = ToolTipIcon.None;
                switch (type)
                {
                    case MessageType.Error:
                        tipIcon = ToolTipIcon.Error;
                        break;
                    case MessageType.Warning:
                        tipIcon = ToolTipIcon.Warning;
                        break;
                    case MessageType.Info:
                        tipIcon = ToolTipIcon.Info;
                        break;
                }
                // A timeout of 0 leaves the balloon's display time to the system.
                notifyIcon.ShowBalloonTip(0, caption, message, tipIcon);
            }
        }

        private void ShowMessage(string message, string caption, MessageType type)
        {
            ShowMessage(message, caption, type, false);
        }

        private enum MessageType { Error, Warning, Info };

        private void notifyMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Connect and disconnect are offered by connection state. The override items work only
            // while connected, because UpdateNodeOverrideState sends nothing otherwise.
            if (this.connected)
            {
                connectToNetworkToolStripMenuItem.Enabled = false;
                disconnectFromNetworkToolStripMenuItem.Enabled = true;
                allowTasksOnThisComputerToolStripMenuItem.Enabled = true;
                pauseTasksOnThisComputerToolStripMenuItem.Enabled = true;
            }
            else
            {
                allowTasksOnThisComputerToolStripMenuItem.Enabled = false;
                pauseTasksOnThisComputerToolStripMenuItem.Enabled = false;
                connectToNetworkToolStripMenuItem.Enabled = true;
                disconnectFromNetworkToolStripMenuItem.Enabled = false;
            }
        }

        private void pauseTasksButton_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked. Unchecking sends None, just like the tray
            // menu item.
            if (pauseTasksButton.Checked)
            {
                stateOverride = NodeStateOverride.Paused;
            }
            else
            {
                stateOverride = NodeStateOverride.None;
            }
            UpdateNodeOverrideState(true);
        }

        private void allowTasksButton_Click(object sender, EventArgs e)
        {
            if (allowTasksButton.Checked)
            {
                stateOverride = NodeStateOverride.Allowed;
            }
            else
            {
                stateOverride = NodeStateOverride.None;
            }
            UpdateNodeOverrideState(true);
        }

        /// <summary>
        /// Reconnects with the stored coordinator and role, without reading the setup page boxes.
        /// </summary>
        private void connectToNetworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            connected = ConnectToNetwork();
            UpdateSetupPageControls();
        }

        #region NotifyIconTools
        /// <summary>
        /// Builds the tray balloon title and text from the role, the running task or node state,
        /// and the current user's batches that are not completed. It is also called from service
        /// callback threads. Errors are logged and the previous text is kept.
        /// </summary>
        private void SetNotifyIconTooltipText()
        {
            string title = "";
            string message = "";

            if (isCoordinator)
            {
                title = string.Format("{0} {1}",DTSSettings.MachineName, this.genResMgr.GetString("NODE_MACHINE_COORDINATOR"));
            }
            else
            {
                title = DTSSettings.MachineName;
            }
            // A running task takes priority over the Busy and Idle text.
            if (this.runningTask != null)
            {
                message += string.Format(this.genResMgr.GetString("NOTIFYICON_TIP_CURRENTLY_RUNNING"), this.runningTask.Name, this.runningTask.Creator.Machine, this.runningTask.Started);
            }
            else if (this.state == NodeState.Busy)
            {
                message += this.genResMgr.GetString("NOTIFYICON_TIP_BUSY");
            }
            else
            {
                message += this.genResMgr.GetString("NOTIFYICON_TIP_IDLE");
            }
            message += "\n\n";
            try
            {
                // Queued and Scheduled batches show their schedule, Terminated ones are skipped,
                // and any other state shows a start time and percent done.
                foreach (BatchTask task in this.batches.Values)
                {
                    if (task.Creator.Equals(this.identity) && (task.Status != TaskState.Completed))
                    {
                        if ((task.Status == TaskState.Queued) || (task.Status == TaskState.Scheduled))
                        {
                            message += string.Format(this.genResMgr.GetString("NOTIFYICON_TIP_MY_TASKS_SCHEDULED"), task.Name, task.Scheduled);
                        }
                        else if (task.Status == TaskState.Terminated)
                        {
                            continue;
                        }
                        else
                        {
                            // Integer percent. For example, 3 of 8 gives 300/8 = 37. A batch with
                            // no atoms shows 0 instead of dividing by zero.
                            int progress = 0;
                            if (task.TasksTotal > 0)
                            {
                                progress = (task.TasksCompleted * 100) / task.TasksTotal;
                            }
                            message += string.Format(this.genResMgr.GetString("NOTIFYICON_TIP_MY_TASKS_RUNNING"), task.Name, task.Started, progress);
                        }
                        message += "\n";
                    }
                }
                this.notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                this.notifyIcon.BalloonTipTitle = title;
                // Trim removes the trailing newlines added after each line.
                this.notifyIcon.BalloonTipText = message.Trim();
            }
            catch (Exception exc)
            {
                this.log.WriteError(exc);
            }
        }
        #endregion

        #region Event Handlers

        public void OnTaskStarted(AtomTask task)
        {
            this.runningTask = task;
            this.SetNotifyIconTooltipText();
            // Invoke, because this runs on a WCF thread and a forms timer ticks on the thread that
            // starts it.
            Invoke(new MethodInvoker(delegate { this.notifyIconAnimatorTimer.Enabled = true; }));
            this.RequestDataSync(false);
        }

        /// <summary>
        /// Stops the animation and sets the connected icon, so it does not stay on the activity
        /// frame. The refresh is delayed so that finishes arriving close together merge.
        /// </summary>
        public void OnTaskFinished()
        {
            this.runningTask = null;
            this.SetNotifyIconTooltipText();
            this.notifyIconAnimatorTimer.Enabled = false;
            this.notifyIcon.Icon = Properties.Resources.IconConnected;
            this.RequestDataSync(false);
        }

        /// <summary>
        /// Batch start and finish refresh at once, since they add or complete whole rows.
        /// </summary>
        public void OnBatchStarted()
        {
            this.RequestDataSync(true);
        }

        public void OnBatchFinished()
        {
            this.RequestDataSync(true);
        }

        private delegate void OnConnectionStateChange(bool connected);

        /// <summary>
        /// Swaps the tray icon, selects and enables or disables the network tab. It leaves the
        /// connected field unchanged.
        /// </summary>
        private void ConnectionStateChange(bool connected)
        {
            if (connected)
            {
                this.notifyIcon.Icon = Properties.Resources.IconConnected;
                this.tabControl.SelectedTab = this.networkTabPage;
                this.networkTabPage.Enabled = true;
                this.tabControl.Refresh();
            }
            else
            {
                this.notifyIcon.Icon = Properties.Resources.IconNotConnected;
                this.tabControl.SelectedTab = this.setupTabPage;
                this.networkTabPage.Enabled = false;
                this.tabControl.Refresh();
            }
        }

        /// <summary>
        /// Called on a service thread, so the UI change is invoked. The balloon is forced, so no
        /// modal box appears from this thread.
        /// </summary>
        public void OnConnectionEstablished()
        {
            OnConnectionStateChange callback = ConnectionStateChange;

            Invoke(callback, new object[] { true });
            ShowMessage(string.Format(genResMgr.GetString("CONNECT_SUCCESS_MESSAGE"),coordinator),
                        genResMgr.GetString("CONNECT_SUCCESS_TITLE"), MessageType.Info, true);
            this.RequestDataSync(true);
        }

        /// <summary>
        /// Switches the UI to the setup tab and warns through a forced balloon.
        /// </summary>
        public void OnConnectionLost()
        {
            OnConnectionStateChange callback = ConnectionStateChange;

            Invoke(callback, new object[] { false });
            ShowMessage(string.Format(genResMgr.GetString("CONNECT_ERROR_MESSAGE"),coordinator),
                        genResMgr.GetString("CONNECT_ERROR_TITLE"), MessageType.Warning, true);
        }

        /// <summary>
        /// Stores the pushed state for the tooltip. No grid is refreshed here.
        /// </summary>
        public void OnStateChanged(NodeState state)
        {
            this.state = state;
            this.SetNotifyIconTooltipText();
        }

        public void OnRefresh()    // Called from a different thread, have to do thread switch
        {
            OnRefreshCallback callback = RefreshNodes;
            Invoke(callback);
        }

        /// <summary>
        /// Fills the node grid on the caller's thread, so it must be called on the UI thread, as
        /// OnRefresh does.
        /// </summary>
        public void RefreshNodes()
        {
            this.FillNodeGrid();
        }

        /// <summary>
        /// The animator ticks every 500 ms, so the icon alternates between activity on odd ticks
        /// and connected on even ticks while a task runs.
        /// </summary>
        private void notifyIconAnimatorTimer_Tick(object sender, EventArgs e)
        {
            tick++;
            if (tick % 2 == 0)
            {
                this.notifyIcon.Icon = Properties.Resources.IconConnected;
            }
            else
            {
                this.notifyIcon.Icon = Properties.Resources.IconActivity;
            }
        }

        #endregion

        #region Browse Folders

        /// <summary>
        /// A left click rebuilds the balloon text before showing it, so it reflects the latest
        /// batches.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                SetNotifyIconTooltipText();
                this.notifyIcon.ShowBalloonTip(0);
            }
        }

        // Callback used by the Folder Browse Dialog window.
        public int BrowseCallBackProc(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData)
        {
            const uint BFFM_INITIALIZED = 1;
            const uint BFFM_SELCHANGED = 2;
            const uint BFFM_VALIDATEFAILED = 4;

            const uint WM_USER = 0x0400;
            const uint BFFM_SETSELECTIONW = WM_USER + 103;
            const uint BFFM_SETSTATUSTEXTW = WM_USER + 104;

            // On init the current working folder is preselected; a wParam of 1 tells the dialog
            // that the last argument is a path string. On a selection change the chosen path is
            // shown as status text. A failed validation warns and returns 1, which keeps the
            // dialog open.
            if (uMsg == BFFM_INITIALIZED)
            {
                string folder = this.workingFolderEdit.Text.Trim();
                if (folder != "")
                {
                    SolidWorks.DTS.Common.User32.SendMessage(hwnd, BFFM_SETSELECTIONW, 1, folder);
                }
            }
            // Let the user know the selected folder doesn't exist
            else if (uMsg == BFFM_SELCHANGED)
            {
                // The buffer has room for the maximum path length. A result of 1 means the item
                // converted to a file system path.
                StringBuilder path = new StringBuilder(SolidWorks.DTS.Common.Shell32.MAX_PATH);
                uint result = SolidWorks.DTS.Common.Shell32.SHGetPathFromIDList(lParam, path);
                if (result == 1)
                {
                    SolidWorks.DTS.Common.User32.SendMessage(hwnd, BFFM_SETSTATUSTEXTW, 0, path.ToString());
                }
            }
            else if (uMsg == BFFM_VALIDATEFAILED)
            {
                this.ShowMessageBox(this.genResMgr.GetString("MSG_WORKING_FOLDER_DOES_NOT_EXIST"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return 1;
            }
            return 0;
        }

        private bool CheckWorkingFolderAccess(string path)
        {
            // Probes write access by creating a GUID-named file that is deleted when its handle
            // closes, and closing it at once. On failure the user is warned and the browse dialog
            // opens, then the probe runs once more against the folder now in the edit box.
            string tempFileName = Guid.NewGuid().ToString();

            string tempFilePath = Path.Combine(path, tempFileName);
            try
            {
                // Create temp file with temp name that is deleted when closed
                File.Create(tempFilePath, 1, FileOptions.DeleteOnClose).Close();
                return true;
            }
            catch (Exception)
            {
                string msg = string.Format(genResMgr.GetString("MSG_TASK_FOLDER_NOT_ACCESSIBLE"), path);
                ShowMessageBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // browseButton_Click runs this same check on the folder picked. A bad pick
                // therefore warns and browses again inside that nested call before the retry below
                // runs.
                browseButton_Click(this, EventArgs.Empty);

                // Try again with the new selected folder
                tempFilePath = Path.Combine(this.workingFolderEdit.Text, tempFileName);
                // The retry reuses the same file name in the folder now shown in the edit box,
                // which may be unchanged if nothing was accepted.
                try
                {
                    // Create temp file with temp name that is deleted when closed
                    File.Create(tempFilePath, 1, FileOptions.DeleteOnClose).Close();
                    return true;
                }
                catch (Exception)
                {
                    // Failed twice, give up
                    return false;
                }
            }
        }

        /// <summary>
        /// Opens the folder picker at the current folder. The pick is kept only if it passes the
        /// write probe, and then it goes to both the edit box and DatabaseManager.WorkingDirectory.
        /// </summary>
        private void browseButton_Click(object sender, EventArgs e)
        {
            SolidWorks.Utils.FolderBrowser.FolderBrowser fbd = new SolidWorks.Utils.FolderBrowser.FolderBrowser();
            string folder = this.workingFolderEdit.Text.Trim();
            if (folder != "")
            {
                fbd.DirectoryPath = folder;
            }
            fbd.OpenDialog(null, this.genResMgr.GetString("CAP_CHOOSE_WORKING_FOLDER"));
            string path = fbd.DirectoryPath;
            // The probe can itself open this dialog again, so the path written below is the one
            // this call's dialog returned.
            if (CheckWorkingFolderAccess(path))
            {
                this.workingFolderEdit.Text = path;
                this.workingFolderEdit.Modified = true;
                DatabaseManager.WorkingDirectory = path;
            }
        }

        // Context menus

        private void taskGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right click first selects the clicked row, so GetSelectedBatch and the menu act on
            // it. Header clicks have a negative row index and are ignored.
            if ((e.RowIndex >= 0) && (e.Button == MouseButtons.Right))
            {
                this.taskGrid.Rows[e.RowIndex].Selected = true;
                BatchTask task = this.GetSelectedBatch();
                if (task != null)
                {
                    // e.Location is relative to the cell, so it is offset by the cell's rectangle
                    // to get grid coordinates before converting to screen coordinates.
                    Rectangle rec = taskGrid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                    Point point = e.Location;
                    point.Offset(rec.Location);

                    // Show restore option if task has been terminated
                    this.restoreToolStripMenuItem.Enabled = (task.Status == TaskState.Terminated);

                    // Show context menu
                    this.taskMenuStrip.Show(this.taskGrid.PointToScreen(point));
                }
            }
        }

        /// <summary>
        /// Maps the first selected row to its batch, using the row's own id for a parent row and
        /// the parent's id for a child. It throws if nothing is selected or the id is not cached.
        /// </summary>
        private BatchTask GetSelectedBatch()
        {
            DataGridViewExRow row = (DataGridViewExRow)this.taskGrid.SelectedRows[0];
            BatchTask batch;
            if (row.Parent)
            {
                batch = this.batches[row.Id];
            }
            else
            {
                batch = this.batches[row.ParentRow.Id];
            }
            return batch;
        }
        /// <summary>
        /// Asks the coordinator to restart the selected terminated batch and refreshes at once. A
        /// failure aborts the proxy and shows an error.
        /// </summary>
        private void restoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BatchTask batch = this.GetSelectedBatch();
            this.Cursor = Cursors.WaitCursor;

            TaskServiceProxy taskServiceProxy = TaskServiceProxy.Create(this.coordinator);
            try
            {
                taskServiceProxy.RestartTask(batch);
                taskServiceProxy.Close();
                this.RequestDataSync(true);
            }
            catch (Exception)
            {
                taskServiceProxy.Abort();
                this.Cursor = Cursors.Default;
                this.ShowMessageBox(this.genResMgr.GetString("MSG_FAILED_TO_RESTART_TASK"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            this.Cursor = Cursors.Default;
        }

        #endregion

        #region Dialog Utils
        /// <summary>
        /// Wrapper around the MessageBox.Show since this form is always visible
        /// and the main window is hidden when the app starts
        /// </summary>
        private DialogResult ShowMessageBox(string message, MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            string caption = this.genResMgr.GetString("MSG_CAPTION");
            // Passing this form as owner keeps the box in front of it.
            return MessageBox.Show(this, message, caption, buttons, icon);
        }
        #endregion

        /// <summary>
        /// Runs startup in a fixed order: MRU list, port report, timers, then an auto-connect if a
        /// coordinator was saved, then the UI state. The timers must exist before ConnectToNetwork,
        /// because it requests a sync.
        /// </summary>
        private void NetworkMonitor_Shown(object sender, EventArgs e)
        {
            // Load MRU coordinator list
            LoadCoordinatorMRU();

            this.Refresh();

            // Lists every port whose state is not Valid. Invalid-range and not-found entries get
            // their own lines with key and number.
            if (!this.portsLoadedSuccessfully)
            {
                // Display port load failure
                string errorMessages = string.Format(this.genResMgr.GetString("MSG_PORTS_FAILURE_TITLE"), 
                    DTSSettings.SettingsFilename);
                errorMessages += "\n";
                errorMessages += "\n";

                // Other non-valid states add only a newline. Trim removes the blank lines left at
                // the end.
                foreach (var port in DTSSettings.Ports)
                {
                    if (port.Value.PortState == PortState.InvalidRange)
                    {
                        errorMessages += string.Format(this.genResMgr.GetString("MSG_PORT_FAILURE_INVALID_RANGE"),
                            port.Key, port.Value.PortNumber);
                    }
                    else if (port.Value.PortState == PortState.NotFound)
                    {
                        errorMessages += string.Format(this.genResMgr.GetString("MSG_PORT_FAILURE_NOT_FOUND"),
                            port.Key, port.Value.PortNumber);
                    }
                    if (port.Value.PortState != PortState.Valid)
                    {
                        errorMessages += "\n";
                    }
                }
                ShowMessageBox(errorMessages.Trim(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // This also starts the timer
            this.dataSyncRequestCounter = 0;
            // The first tick comes after the delay interval. UpdateGridsProc does nothing until
            // connected.
            this.dataSyncTimer = new System.Threading.Timer(DataSyncer, null,
                (int)DTSTimeout.DataSyncDelayTimeout, (int)DTSTimeout.DataSyncTimeout);
            // Calls CallbackRefresh at a fixed interval for the life of the form.
            this.callbackTimer = new System.Threading.Timer(CallbackRefresh, null,
                (int)DTSTimeout.CallbackRefreshTimeout, (int)DTSTimeout.CallbackRefreshTimeout);

            // Auto-connects only when Load found a saved coordinator machine.
            if (!string.IsNullOrEmpty(this.coordinator))
            {
                this.connected = this.ConnectToNetwork();
            }
            else
            {
                this.connected = false;
            }
            this.SetNotifyIconTooltipText();
            this.UpdateSetupPageControls();
            if (!this.connected)
            {
                this.notifyIcon.Icon = Properties.Resources.IconNotConnected;
                this.tabControl.SelectedTab = this.setupTabPage;
                this.networkTabPage.Enabled = false;
            }
            else
            {
                this.notifyIcon.Icon = Properties.Resources.IconConnected;
                this.tabControl.SelectedTab = this.networkTabPage;
            }

            // Cleared last, so message boxes, cursor resets and settings writes take effect only
            // after startup finishes.
            this.loading = false;
            this.Cursor = Cursors.Default;
            this.tabControl.Refresh();
        }

        private void runSWMinimized_CheckedChanged(object sender, EventArgs e)
        {
            // Load only shows the saved mode; it is written when the user changes the box.
            if (loading)
            {
                return;
            }
            // Only the two inactive startup modes are written from this box.
            if (this.runSWMinimized.Checked)
            {
                DatabaseManager.StartupMode = StartupMode.MinimizedInactive;
            }
            else
            {
                DatabaseManager.StartupMode = StartupMode.NormalInactive;
            }
        }

        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {

            // The disabled network tab at index 0 cannot be selected, and the user is told why.
            if (!e.TabPage.Enabled && e.TabPageIndex == 0)
            {
                ShowMessageBox(genResMgr.GetString("MSG_TASKS_TAB_NOT_AVAILABLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }
        private void nodeCoordinatorCombo_TextUpdate(object sender, EventArgs e)
        {
            // Also wired to SelectedValueChanged, so picking an MRU entry enables the button just
            // as typing does.
            this.nodeConnectButton.Enabled = this.nodeCoordinatorCombo.Text.Length > 0;
        }

        private void networkHelpButton_Click(object sender, EventArgs e)
        {
            // The topic id is passed as a decimal string.
            Help.ShowHelp(this, helpFile, HelpNavigator.TopicId, HIDD_DTS_TASKS_NETWORK.ToString());
        }

        private void setupHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpFile, HelpNavigator.TopicId, HIDD_DTS_SETUP.ToString());
        }

        private void CallbackRefresh(object state)
        {
            // Runs on a pool thread. While connected it calls IsRunningTask and discards both the
            // result and any exception.
            if (connected)
            {
                try
                {
                    runnerService.IsRunningTask();
                }
                catch (Exception)
                {}
            }
        }

        void taskGrid_RowExpandedCollapsed(object sender, int id, bool expanded, EventArgs e)
        {
            // The task is missing from the batch list, due to an refresh timing issue
            if (!this.batches.ContainsKey(id))
            {
                return;
            }
            // Stores the state on the cached batch, so the next GetTasks carries it over and
            // fetches atoms. Collapsing starts no fetch.
            this.batches[id].Expanded = expanded;
            if (expanded)
            {
                // If a task is expanded during a load, the loading function will fill the task grid
                if (this.loading)
                {
                    // Shown's startup fill will include this expansion.
                    return;
                }
                Cursor = Cursors.WaitCursor;
                if (connected)
                {
                    // Runs on the UI thread. It waits for a timer refresh to release the block,
                    // pumping messages so a refresh waiting in Invoke can run, then holds the
                    // block itself so DataSyncer skips while this fill runs.
                    while (m_blockManager.isBlocked(BlockManager.BlockState_e.BM_REFRESH))
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }

                    m_blockManager.pushBlockState(this, BlockManager.BlockState_e.BM_REFRESH);
                    FillTaskGrid();
                    m_blockManager.popBlockState(this);
                }
                Cursor = Cursors.Default;
            }
        }

        private void nodeCoordinatorCombo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !connected)
            {
                nodeConnectButton_Click(this, EventArgs.Empty);
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the tray icon, menus, image list, forms timer and
            // tooltip. The threading timers are disposed in FormClosing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and wires every control. GetRow indexes task cells by TaskColumn values, and
        /// FillNodeGrid indexes node cells 0 to 4, so the column order added here must match both.
        /// The pause and allow items use CheckOnClick, which their handlers rely on. The animator
        /// ticks at 500 ms, and the log size edit allows 500 to 10000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkMonitor));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            this.taskMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.restoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pauseTasksOnThisComputerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allowTasksOnThisComputerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.connectToNetworkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectFromNetworkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.taskSchedulerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.networkMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabImageList = new System.Windows.Forms.ImageList(this.components);
            this.notifyIconAnimatorTimer = new System.Windows.Forms.Timer(this.components);
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.statusTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl = new TabControlEx();
            this.networkTabPage = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.networkHelpButton = new ButtonEx();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.taskToolStrip = new ToolStripEx();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.taskSchedulerButton = new System.Windows.Forms.ToolStripButton();
            this.printTaskButton = new System.Windows.Forms.ToolStripButton();
            this.deleteTaskButton = new System.Windows.Forms.ToolStripButton();
            this.showTaskCombo = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.taskGrid = new DataGridViewEx();
            this.taskColExp = new ExpandCollapseColumn();
            this.taskColTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.taskColTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.taskColDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.taskColStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.taskColProcessedBy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.taskColProgress = new ProgressColumn();
            this.taskColOwner = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.taskColFiller = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeGrid = new System.Windows.Forms.DataGridView();
            this.nodeColMachine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeColRAM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeColCPU = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeColStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeColUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeColFiller = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeToolStrip = new ToolStripEx();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.allowTasksButton = new System.Windows.Forms.ToolStripButton();
            this.pauseTasksButton = new System.Windows.Forms.ToolStripButton();
            this.setupTabPage = new System.Windows.Forms.TabPage();
            this.setupPanel = new System.Windows.Forms.Panel();
            this.setupPictureBox = new System.Windows.Forms.PictureBox();
            this.generalPanel = new System.Windows.Forms.Panel();
            this.runSWMinimized = new System.Windows.Forms.CheckBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.workingFolderEdit = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.enableAfterLogInCheckbox = new System.Windows.Forms.CheckBox();
            this.nodePanel = new System.Windows.Forms.Panel();
            this.nodeCoordinatorCombo = new System.Windows.Forms.ComboBox();
            this.nodeStatusLabel = new System.Windows.Forms.Label();
            this.nodeConnectButton = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.coordinatorPanel = new System.Windows.Forms.Panel();
            this.coordinatorStatusLabel = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.taskLogSizeEdit = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.sendEmailButton = new System.Windows.Forms.Button();
            this.coordinatorCoordinatorEdit = new System.Windows.Forms.TextBox();
            this.coordinatorConnectButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.radioPanel = new System.Windows.Forms.Panel();
            this.nodeRadio = new System.Windows.Forms.RadioButton();
            this.coordinatorRadio = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.setupHelp = new ButtonEx();
            this.label3 = new System.Windows.Forms.Label();
            this.printDocument = new DTSPrintDocument();
            this.taskMenuStrip.SuspendLayout();
            this.notifyMenuStrip.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.networkTabPage.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.taskToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodeGrid)).BeginInit();
            this.nodeToolStrip.SuspendLayout();
            this.setupTabPage.SuspendLayout();
            this.setupPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setupPictureBox)).BeginInit();
            this.generalPanel.SuspendLayout();
            this.nodePanel.SuspendLayout();
            this.coordinatorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskLogSizeEdit)).BeginInit();
            this.radioPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // taskMenuStrip
            // 
            this.taskMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restoreToolStripMenuItem});
            this.taskMenuStrip.Name = "taskMenuStrip";
            this.taskMenuStrip.ShowImageMargin = false;
            resources.ApplyResources(this.taskMenuStrip, "taskMenuStrip");
            // 
            // restoreToolStripMenuItem
            // 
            this.restoreToolStripMenuItem.Name = "restoreToolStripMenuItem";
            resources.ApplyResources(this.restoreToolStripMenuItem, "restoreToolStripMenuItem");
            this.restoreToolStripMenuItem.Click += new System.EventHandler(this.restoreToolStripMenuItem_Click);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.notifyMenuStrip;
            resources.ApplyResources(this.notifyIcon, "notifyIcon");
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // notifyMenuStrip
            // 
            this.notifyMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pauseTasksOnThisComputerToolStripMenuItem,
            this.allowTasksOnThisComputerToolStripMenuItem,
            this.toolStripSeparator1,
            this.connectToNetworkToolStripMenuItem,
            this.disconnectFromNetworkToolStripMenuItem,
            this.toolStripSeparator2,
            this.taskSchedulerToolStripMenuItem,
            this.toolStripSeparator3,
            this.networkMonitorToolStripMenuItem});
            this.notifyMenuStrip.Name = "notifyMenuStrip";
            resources.ApplyResources(this.notifyMenuStrip, "notifyMenuStrip");
            this.notifyMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.notifyMenuStrip_Opening);
            // 
            // pauseTasksOnThisComputerToolStripMenuItem
            // 
            this.pauseTasksOnThisComputerToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.pauseTasksOnThisComputerToolStripMenuItem, "pauseTasksOnThisComputerToolStripMenuItem");
            this.pauseTasksOnThisComputerToolStripMenuItem.Name = "pauseTasksOnThisComputerToolStripMenuItem";
            this.pauseTasksOnThisComputerToolStripMenuItem.Click += new System.EventHandler(this.pauseTasksOnThisComputerToolStripMenuItem_Click);
            // 
            // allowTasksOnThisComputerToolStripMenuItem
            // 
            this.allowTasksOnThisComputerToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.allowTasksOnThisComputerToolStripMenuItem, "allowTasksOnThisComputerToolStripMenuItem");
            this.allowTasksOnThisComputerToolStripMenuItem.Name = "allowTasksOnThisComputerToolStripMenuItem";
            this.allowTasksOnThisComputerToolStripMenuItem.Click += new System.EventHandler(this.allowTasksOnThisComputerToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // connectToNetworkToolStripMenuItem
            // 
            this.connectToNetworkToolStripMenuItem.Image = global::DTSMonitor.Properties.Resources.ImageConnect;
            resources.ApplyResources(this.connectToNetworkToolStripMenuItem, "connectToNetworkToolStripMenuItem");
            this.connectToNetworkToolStripMenuItem.Name = "connectToNetworkToolStripMenuItem";
            this.connectToNetworkToolStripMenuItem.Click += new System.EventHandler(this.connectToNetworkToolStripMenuItem_Click);
            // 
            // disconnectFromNetworkToolStripMenuItem
            // 
            this.disconnectFromNetworkToolStripMenuItem.Image = global::DTSMonitor.Properties.Resources.ImageDisconnect;
            resources.ApplyResources(this.disconnectFromNetworkToolStripMenuItem, "disconnectFromNetworkToolStripMenuItem");
            this.disconnectFromNetworkToolStripMenuItem.Name = "disconnectFromNetworkToolStripMenuItem";
            this.disconnectFromNetworkToolStripMenuItem.Click += new System.EventHandler(this.disconnectFromNetworkToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // taskSchedulerToolStripMenuItem
            // 
            resources.ApplyResources(this.taskSchedulerToolStripMenuItem, "taskSchedulerToolStripMenuItem");
            this.taskSchedulerToolStripMenuItem.Name = "taskSchedulerToolStripMenuItem";
            this.taskSchedulerToolStripMenuItem.Click += new System.EventHandler(this.taskSchedulerToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // networkMonitorToolStripMenuItem
            // 
            this.networkMonitorToolStripMenuItem.Image = global::DTSMonitor.Properties.Resources.ImageNetwork;
            resources.ApplyResources(this.networkMonitorToolStripMenuItem, "networkMonitorToolStripMenuItem");
            this.networkMonitorToolStripMenuItem.Name = "networkMonitorToolStripMenuItem";
            this.networkMonitorToolStripMenuItem.Click += new System.EventHandler(this.networkMonitorToolStripMenuItem_Click);
            // 
            // tabImageList
            // 
            this.tabImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tabImageList.ImageStream")));
            this.tabImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.tabImageList.Images.SetKeyName(0, "task_network.bmp");
            this.tabImageList.Images.SetKeyName(1, "setup.bmp");
            // 
            // notifyIconAnimatorTimer
            // 
            this.notifyIconAnimatorTimer.Interval = 500;
            this.notifyIconAnimatorTimer.Tick += new System.EventHandler(this.notifyIconAnimatorTimer_Tick);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.networkTabPage);
            this.tabControl.Controls.Add(this.setupTabPage);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.ImageList = this.tabImageList;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            // 
            // networkTabPage
            // 
            this.networkTabPage.BackColor = System.Drawing.Color.Transparent;
            this.networkTabPage.Controls.Add(this.panel1);
            this.networkTabPage.Controls.Add(this.splitContainer);
            resources.ApplyResources(this.networkTabPage, "networkTabPage");
            this.networkTabPage.Name = "networkTabPage";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.networkHelpButton);
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // networkHelpButton
            // 
            resources.ApplyResources(this.networkHelpButton, "networkHelpButton");
            this.networkHelpButton.BackColor = System.Drawing.Color.Transparent;
            this.networkHelpButton.ForeColor = System.Drawing.Color.White;
            this.networkHelpButton.Name = "networkHelpButton";
            this.networkHelpButton.UseVisualStyleBackColor = false;
            this.networkHelpButton.Click += new System.EventHandler(this.networkHelpButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.taskToolStrip);
            this.splitContainer.Panel1.Controls.Add(this.taskGrid);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.nodeGrid);
            this.splitContainer.Panel2.Controls.Add(this.nodeToolStrip);
            // 
            // taskToolStrip
            // 
            this.taskToolStrip.ForeColor = System.Drawing.Color.White;
            this.taskToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.taskToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.taskSchedulerButton,
            this.printTaskButton,
            this.deleteTaskButton,
            this.showTaskCombo,
            this.toolStripLabel2});
            resources.ApplyResources(this.taskToolStrip, "taskToolStrip");
            this.taskToolStrip.Name = "taskToolStrip";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // taskSchedulerButton
            // 
            this.taskSchedulerButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.taskSchedulerButton, "taskSchedulerButton");
            this.taskSchedulerButton.Name = "taskSchedulerButton";
            this.taskSchedulerButton.Click += new System.EventHandler(this.taskSchedulerButton_Click);
            // 
            // printTaskButton
            // 
            this.printTaskButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.printTaskButton, "printTaskButton");
            this.printTaskButton.Name = "printTaskButton";
            this.printTaskButton.Click += new System.EventHandler(this.printTaskButton_Click);
            // 
            // deleteTaskButton
            // 
            this.deleteTaskButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.deleteTaskButton, "deleteTaskButton");
            this.deleteTaskButton.Name = "deleteTaskButton";
            this.deleteTaskButton.Click += new System.EventHandler(this.deleteTaskButton_Click);
            // 
            // showTaskCombo
            // 
            this.showTaskCombo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.showTaskCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.showTaskCombo.Items.AddRange(new object[] {
            resources.GetString("showTaskCombo.Items"),
            resources.GetString("showTaskCombo.Items1"),
            resources.GetString("showTaskCombo.Items2"),
            resources.GetString("showTaskCombo.Items3")});
            this.showTaskCombo.Name = "showTaskCombo";
            resources.ApplyResources(this.showTaskCombo, "showTaskCombo");
            this.showTaskCombo.SelectedIndexChanged += new System.EventHandler(this.showTaskCombo_SelectedIndexChanged);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // taskGrid
            // 
            this.taskGrid.AllowUserToAddRows = false;
            this.taskGrid.AllowUserToDeleteRows = false;
            this.taskGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.taskGrid, "taskGrid");
            this.taskGrid.BackgroundColor = System.Drawing.Color.White;
            this.taskGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.taskGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.taskGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.taskGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.taskColExp,
            this.taskColTitle,
            this.taskColTime,
            this.taskColDate,
            this.taskColStatus,
            this.taskColProcessedBy,
            this.taskColProgress,
            this.taskColOwner,
            this.taskColFiller});
            this.taskGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.taskGrid.MultiSelect = false;
            this.taskGrid.Name = "taskGrid";
            this.taskGrid.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.taskGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.taskGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.taskGrid.RowTemplate.ContextMenuStrip = this.taskMenuStrip;
            this.taskGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.taskGrid.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.taskGrid_CellMouseClick);
            this.taskGrid.SelectionChanged += new System.EventHandler(this.taskGrid_SelectionChanged);
            // 
            // taskColExp
            // 
            this.taskColExp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.taskColExp.HeaderText = global::DTSMonitor.NetworkMonitor_strings.MSG_NOT_CONNECTED;
            this.taskColExp.Name = "taskColExp";
            this.taskColExp.ReadOnly = true;
            this.taskColExp.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.taskColExp.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            resources.ApplyResources(this.taskColExp, "taskColExp");
            // 
            // taskColTitle
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.taskColTitle.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.taskColTitle, "taskColTitle");
            this.taskColTitle.Name = "taskColTitle";
            this.taskColTitle.ReadOnly = true;
            this.taskColTitle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // taskColTime
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.taskColTime.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.taskColTime, "taskColTime");
            this.taskColTime.Name = "taskColTime";
            this.taskColTime.ReadOnly = true;
            this.taskColTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // taskColDate
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.taskColDate.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.taskColDate, "taskColDate");
            this.taskColDate.Name = "taskColDate";
            this.taskColDate.ReadOnly = true;
            this.taskColDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // taskColStatus
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.taskColStatus.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.taskColStatus, "taskColStatus");
            this.taskColStatus.Name = "taskColStatus";
            this.taskColStatus.ReadOnly = true;
            this.taskColStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // taskColProcessedBy
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.taskColProcessedBy.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.taskColProcessedBy, "taskColProcessedBy");
            this.taskColProcessedBy.Name = "taskColProcessedBy";
            this.taskColProcessedBy.ReadOnly = true;
            this.taskColProcessedBy.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // taskColProgress
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.taskColProgress.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.taskColProgress, "taskColProgress");
            this.taskColProgress.Name = "taskColProgress";
            this.taskColProgress.ReadOnly = true;
            this.taskColProgress.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.taskColProgress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // taskColOwner
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.taskColOwner.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.taskColOwner, "taskColOwner");
            this.taskColOwner.Name = "taskColOwner";
            this.taskColOwner.ReadOnly = true;
            this.taskColOwner.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // taskColFiller
            // 
            this.taskColFiller.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.taskColFiller.HeaderText = global::DTSMonitor.NetworkMonitor_strings.MSG_NOT_CONNECTED;
            this.taskColFiller.Name = "taskColFiller";
            this.taskColFiller.ReadOnly = true;
            this.taskColFiller.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.taskColFiller.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // nodeGrid
            // 
            this.nodeGrid.AllowUserToAddRows = false;
            this.nodeGrid.AllowUserToDeleteRows = false;
            this.nodeGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.nodeGrid, "nodeGrid");
            this.nodeGrid.BackgroundColor = System.Drawing.Color.White;
            this.nodeGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.nodeGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.nodeGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.nodeGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.nodeGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nodeColMachine,
            this.nodeColRAM,
            this.nodeColCPU,
            this.nodeColStatus,
            this.nodeColUser,
            this.nodeColFiller});
            this.nodeGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.nodeGrid.MultiSelect = false;
            this.nodeGrid.Name = "nodeGrid";
            this.nodeGrid.ReadOnly = true;
            this.nodeGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.nodeGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.nodeGrid.RowHeadersVisible = false;
            this.nodeGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.nodeGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // nodeColMachine
            // 
            resources.ApplyResources(this.nodeColMachine, "nodeColMachine");
            this.nodeColMachine.Name = "nodeColMachine";
            this.nodeColMachine.ReadOnly = true;
            // 
            // nodeColRAM
            // 
            resources.ApplyResources(this.nodeColRAM, "nodeColRAM");
            this.nodeColRAM.Name = "nodeColRAM";
            this.nodeColRAM.ReadOnly = true;
            // 
            // nodeColCPU
            // 
            resources.ApplyResources(this.nodeColCPU, "nodeColCPU");
            this.nodeColCPU.Name = "nodeColCPU";
            this.nodeColCPU.ReadOnly = true;
            // 
            // nodeColStatus
            // 
            resources.ApplyResources(this.nodeColStatus, "nodeColStatus");
            this.nodeColStatus.Name = "nodeColStatus";
            this.nodeColStatus.ReadOnly = true;
            // 
            // nodeColUser
            // 
            resources.ApplyResources(this.nodeColUser, "nodeColUser");
            this.nodeColUser.Name = "nodeColUser";
            this.nodeColUser.ReadOnly = true;
            // 
            // nodeColFiller
            // 
            this.nodeColFiller.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nodeColFiller.HeaderText = global::DTSMonitor.NetworkMonitor_strings.MSG_NOT_CONNECTED;
            this.nodeColFiller.Name = "nodeColFiller";
            this.nodeColFiller.ReadOnly = true;
            this.nodeColFiller.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.nodeColFiller.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // nodeToolStrip
            // 
            this.nodeToolStrip.ForeColor = System.Drawing.Color.White;
            this.nodeToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.nodeToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel3,
            this.allowTasksButton,
            this.pauseTasksButton});
            resources.ApplyResources(this.nodeToolStrip, "nodeToolStrip");
            this.nodeToolStrip.Name = "nodeToolStrip";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            // 
            // allowTasksButton
            // 
            this.allowTasksButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.allowTasksButton.CheckOnClick = true;
            resources.ApplyResources(this.allowTasksButton, "allowTasksButton");
            this.allowTasksButton.Name = "allowTasksButton";
            this.allowTasksButton.Click += new System.EventHandler(this.allowTasksButton_Click);
            // 
            // pauseTasksButton
            // 
            this.pauseTasksButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.pauseTasksButton.CheckOnClick = true;
            resources.ApplyResources(this.pauseTasksButton, "pauseTasksButton");
            this.pauseTasksButton.Name = "pauseTasksButton";
            this.pauseTasksButton.Click += new System.EventHandler(this.pauseTasksButton_Click);
            // 
            // setupTabPage
            // 
            this.setupTabPage.BackColor = System.Drawing.Color.Transparent;
            this.setupTabPage.Controls.Add(this.setupPanel);
            this.setupTabPage.Controls.Add(this.panel3);
            resources.ApplyResources(this.setupTabPage, "setupTabPage");
            this.setupTabPage.Name = "setupTabPage";
            // 
            // setupPanel
            // 
            resources.ApplyResources(this.setupPanel, "setupPanel");
            this.setupPanel.BackColor = System.Drawing.Color.GhostWhite;
            this.setupPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.setupPanel.Controls.Add(this.setupPictureBox);
            this.setupPanel.Controls.Add(this.generalPanel);
            this.setupPanel.Controls.Add(this.nodePanel);
            this.setupPanel.Controls.Add(this.coordinatorPanel);
            this.setupPanel.Controls.Add(this.radioPanel);
            this.setupPanel.Name = "setupPanel";
            // 
            // setupPictureBox
            // 
            resources.ApplyResources(this.setupPictureBox, "setupPictureBox");
            this.setupPictureBox.Name = "setupPictureBox";
            this.setupPictureBox.TabStop = false;
            // 
            // generalPanel
            // 
            resources.ApplyResources(this.generalPanel, "generalPanel");
            this.generalPanel.Controls.Add(this.runSWMinimized);
            this.generalPanel.Controls.Add(this.browseButton);
            this.generalPanel.Controls.Add(this.workingFolderEdit);
            this.generalPanel.Controls.Add(this.label9);
            this.generalPanel.Controls.Add(this.enableAfterLogInCheckbox);
            this.generalPanel.Name = "generalPanel";
            // 
            // runSWMinimized
            // 
            resources.ApplyResources(this.runSWMinimized, "runSWMinimized");
            this.runSWMinimized.Name = "runSWMinimized";
            this.runSWMinimized.UseVisualStyleBackColor = true;
            this.runSWMinimized.CheckedChanged += new System.EventHandler(this.runSWMinimized_CheckedChanged);
            // 
            // browseButton
            // 
            resources.ApplyResources(this.browseButton, "browseButton");
            this.browseButton.Name = "browseButton";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // workingFolderEdit
            // 
            resources.ApplyResources(this.workingFolderEdit, "workingFolderEdit");
            this.workingFolderEdit.Name = "workingFolderEdit";
            this.workingFolderEdit.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // enableAfterLogInCheckbox
            // 
            resources.ApplyResources(this.enableAfterLogInCheckbox, "enableAfterLogInCheckbox");
            this.enableAfterLogInCheckbox.Name = "enableAfterLogInCheckbox";
            this.enableAfterLogInCheckbox.UseVisualStyleBackColor = true;
            this.enableAfterLogInCheckbox.CheckedChanged += new System.EventHandler(this.enableAfterLogInCheckbox_CheckedChanged);
            // 
            // nodePanel
            // 
            this.nodePanel.Controls.Add(this.nodeCoordinatorCombo);
            this.nodePanel.Controls.Add(this.nodeStatusLabel);
            this.nodePanel.Controls.Add(this.nodeConnectButton);
            this.nodePanel.Controls.Add(this.label8);
            resources.ApplyResources(this.nodePanel, "nodePanel");
            this.nodePanel.Name = "nodePanel";
            // 
            // nodeCoordinatorCombo
            // 
            this.nodeCoordinatorCombo.FormattingEnabled = true;
            resources.ApplyResources(this.nodeCoordinatorCombo, "nodeCoordinatorCombo");
            this.nodeCoordinatorCombo.Name = "nodeCoordinatorCombo";
            this.nodeCoordinatorCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nodeCoordinatorCombo_KeyDown);
            this.nodeCoordinatorCombo.TextUpdate += new System.EventHandler(this.nodeCoordinatorCombo_TextUpdate);
            this.nodeCoordinatorCombo.SelectedValueChanged += new System.EventHandler(this.nodeCoordinatorCombo_TextUpdate);
            // 
            // nodeStatusLabel
            // 
            resources.ApplyResources(this.nodeStatusLabel, "nodeStatusLabel");
            this.nodeStatusLabel.Name = "nodeStatusLabel";
            // 
            // nodeConnectButton
            // 
            resources.ApplyResources(this.nodeConnectButton, "nodeConnectButton");
            this.nodeConnectButton.Name = "nodeConnectButton";
            this.nodeConnectButton.UseVisualStyleBackColor = true;
            this.nodeConnectButton.Click += new System.EventHandler(this.nodeConnectButton_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // coordinatorPanel
            // 
            this.coordinatorPanel.Controls.Add(this.coordinatorStatusLabel);
            this.coordinatorPanel.Controls.Add(this.label7);
            this.coordinatorPanel.Controls.Add(this.taskLogSizeEdit);
            this.coordinatorPanel.Controls.Add(this.label6);
            this.coordinatorPanel.Controls.Add(this.sendEmailButton);
            this.coordinatorPanel.Controls.Add(this.coordinatorCoordinatorEdit);
            this.coordinatorPanel.Controls.Add(this.coordinatorConnectButton);
            this.coordinatorPanel.Controls.Add(this.label5);
            this.coordinatorPanel.Controls.Add(this.label4);
            resources.ApplyResources(this.coordinatorPanel, "coordinatorPanel");
            this.coordinatorPanel.Name = "coordinatorPanel";
            // 
            // coordinatorStatusLabel
            // 
            resources.ApplyResources(this.coordinatorStatusLabel, "coordinatorStatusLabel");
            this.coordinatorStatusLabel.Name = "coordinatorStatusLabel";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // taskLogSizeEdit
            // 
            resources.ApplyResources(this.taskLogSizeEdit, "taskLogSizeEdit");
            this.taskLogSizeEdit.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.taskLogSizeEdit.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.taskLogSizeEdit.Name = "taskLogSizeEdit";
            this.taskLogSizeEdit.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.taskLogSizeEdit.ValueChanged += new System.EventHandler(this.taskLogSizeEdit_ValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // sendEmailButton
            // 
            resources.ApplyResources(this.sendEmailButton, "sendEmailButton");
            this.sendEmailButton.Name = "sendEmailButton";
            this.sendEmailButton.UseVisualStyleBackColor = true;
            this.sendEmailButton.Click += new System.EventHandler(this.sendEmailButton_Click);
            // 
            // coordinatorCoordinatorEdit
            // 
            resources.ApplyResources(this.coordinatorCoordinatorEdit, "coordinatorCoordinatorEdit");
            this.coordinatorCoordinatorEdit.Name = "coordinatorCoordinatorEdit";
            this.coordinatorCoordinatorEdit.ReadOnly = true;
            // 
            // coordinatorConnectButton
            // 
            resources.ApplyResources(this.coordinatorConnectButton, "coordinatorConnectButton");
            this.coordinatorConnectButton.Name = "coordinatorConnectButton";
            this.coordinatorConnectButton.UseVisualStyleBackColor = true;
            this.coordinatorConnectButton.Click += new System.EventHandler(this.coordinatorConnectButton_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // radioPanel
            // 
            this.radioPanel.Controls.Add(this.nodeRadio);
            this.radioPanel.Controls.Add(this.coordinatorRadio);
            this.radioPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.radioPanel, "radioPanel");
            this.radioPanel.Name = "radioPanel";
            // 
            // nodeRadio
            // 
            resources.ApplyResources(this.nodeRadio, "nodeRadio");
            this.nodeRadio.Name = "nodeRadio";
            this.nodeRadio.TabStop = true;
            this.nodeRadio.UseVisualStyleBackColor = true;
            this.nodeRadio.CheckedChanged += new System.EventHandler(this.nodeRadio_CheckedChanged);
            // 
            // coordinatorRadio
            // 
            resources.ApplyResources(this.coordinatorRadio, "coordinatorRadio");
            this.coordinatorRadio.Name = "coordinatorRadio";
            this.coordinatorRadio.TabStop = true;
            this.coordinatorRadio.UseVisualStyleBackColor = true;
            this.coordinatorRadio.CheckedChanged += new System.EventHandler(this.coordinatorRadio_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.setupHelp);
            this.panel3.Controls.Add(this.label3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // setupHelp
            // 
            resources.ApplyResources(this.setupHelp, "setupHelp");
            this.setupHelp.ForeColor = System.Drawing.Color.White;
            this.setupHelp.Name = "setupHelp";
            this.setupHelp.UseVisualStyleBackColor = true;
            this.setupHelp.Click += new System.EventHandler(this.setupHelp_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // printDocument
            // 
            this.printDocument.UserCancelled = false;
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            // 
            // NetworkMonitor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "NetworkMonitor";
            this.Load += new System.EventHandler(this.NetworkMonitor_Load);
            this.Shown += new System.EventHandler(this.NetworkMonitor_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NetworkMonitor_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NetworkMonitor_FormClosing);
            this.Resize += new System.EventHandler(this.NetworkMonitor_Resize);
            this.taskMenuStrip.ResumeLayout(false);
            this.notifyMenuStrip.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.networkTabPage.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.taskToolStrip.ResumeLayout(false);
            this.taskToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodeGrid)).EndInit();
            this.nodeToolStrip.ResumeLayout(false);
            this.nodeToolStrip.PerformLayout();
            this.setupTabPage.ResumeLayout(false);
            this.setupPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.setupPictureBox)).EndInit();
            this.generalPanel.ResumeLayout(false);
            this.generalPanel.PerformLayout();
            this.nodePanel.ResumeLayout(false);
            this.nodePanel.PerformLayout();
            this.coordinatorPanel.ResumeLayout(false);
            this.coordinatorPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskLogSizeEdit)).EndInit();
            this.radioPanel.ResumeLayout(false);
            this.radioPanel.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
