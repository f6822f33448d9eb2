/*
 * Drives one SolidWorks process at a time to run conversion tasks through clsConversionTask.
 * RunConversionTask asks GetSWInstance to start, restart or reuse the process. StartProcess
 * launches the executable, starts the PopupKiller thread that posts keys to the process's dialogs,
 * and polls the Running Object Table for up to 90 seconds until the process registers its
 * ISldWorks object. Each task points the application at the working directory and its reference
 * folders, runs the conversion, maps the error text to a TaskResult, adds warnings from a file and
 * restores the saved settings. ExitProcess tears down the process, its handle and the popup
 * thread, and KillZombieSWProcesses ends older processes this instance started.
 */
using DTS;
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;

using swBackOfficeTask;

using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
    public class SWRunner : IDisposable
    {
        /// <summary>
        /// The current sldworks process, or null when none. IsProcessRunning, the restart checks
        /// and PopupKiller (on its own thread) all read it, and ExitProcess sets it back to null.
        /// </summary>
        private Process process;
        /// <summary>
        /// COM interface of the current process, taken from the Running Object Table. It is null
        /// whenever no process is attached.
        /// </summary>
        private ISldWorks sldWorks;
        /// <summary>
        /// PopupKiller compares each window's owning process id against this value. ExitProcess
        /// resets it to 0.
        /// </summary>
        private int processId;
        /// <summary>
        /// Working set in bytes, measured once the COM interface was obtained. It is the baseline
        /// for the memory restart ratio.
        /// </summary>
        private long workingSet;
        private Log log;
        /// <summary>
        /// Number of tasks run on the current process after the task that started it. StartProcess
        /// resets it to 0 and GetSWInstance raises it on each reuse.
        /// </summary>
        private int instanceCount;
        /// <summary>
        /// Only Dispose sets this to false. The registration poll in GetSWInterface stops as soon
        /// as it reads false.
        /// </summary>
        private bool alive;
        /// <summary>
        /// The version the current process was started for. A task with a different Major forces a
        /// restart.
        /// </summary>
        private ProductVersion runningVersion;
        /// <summary>
        /// The thread running PopupKiller for the current process. ExitProcess joins it.
        /// </summary>
        private Thread popupThread;

        /// <summary>
        /// Every process ID this instance has started, less those KillZombieSWProcesses found ended;
        /// it kills only IDs found here, so processes started elsewhere are left alone.
        /// </summary>
        List<int> processIds; // list of process IDs

        #region Constants
        /// <summary>
        /// Name of the warning file inside the working directory. The conversion object is given
        /// its path, ReadWarnings reads it, and CleanUp deletes it after each task.
        /// </summary>
        private const string SW_BO_TASK_ERROR_FILE = "swDTSTask.error";
        #endregion

        public SWRunner (Log log)
        {
            this.log = log;
            process = null;
            sldWorks = null;
            processId = 0;
            workingSet = 0;
            instanceCount = 0;
            alive = true;
            popupThread = null;
            processIds = new List<int>();
        }

        /// <summary>
        /// alive is cleared before the exit, so a GetSWInterface poll on another thread ends at its
        /// next check instead of using up its tries. The exit is the forced one: there is no COM
        /// shutdown and a running process is killed at once.
        /// </summary>
        public void Dispose ()
        {
            alive = false;
            ExitProcess();
        }

        /// <summary>
        /// Maps a product version to the year used for install lookups and folder names. Major 17
        /// or above adds VERSION_ADDEND, so Major 25 gives 2017. Any lower Major gives 2016.
        /// </summary>
        public static int GetSWVersion(Common.ProductVersion version)
        {
            if (version.Major >= 17)
            {
                return version.Major + VERSION_ADDEND;
            }
            else
            {
                return 2016;
            }
        }

        /// <summary>
        /// DTSBackOffice is asked for the executable of that year first. Only if it has none and
        /// the requested Major equals DTSBackOffice.GetSWMajor does the code fall back to
        /// sldworks.exe one folder above DTSSettings.RunningPath. A path missing from disk gives
        /// null, and File.Exists(null) is false, so the no-path case gives null too.
        /// </summary>
        private string GetSWExecutablePath (Common.ProductVersion version)
        {
            int year = GetSWVersion(version);
            string path = DTSBackOffice.GetSWExecutablePath(year);
            if ((path == null) && (DTSBackOffice.GetSWMajor() == version.Major))
            {
                path = Path.Combine(DTSSettings.RunningPath, EXE_RELATIVE_PATH);
            }

            if (File.Exists(path))
            {
                return path;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same lookup order as the executable: DTSBackOffice first, then swxJRNL.swj in
        /// the per-user folder from GetSWApplicationDataPath, for example SolidWorks\SolidWorks
        /// 2017\swxJRNL.swj for Major 25. It returns null unless the file exists.
        /// </summary>
        public static string GetSWApiPerformanceJournalPath(Common.ProductVersion version)
        {
            int year = GetSWVersion(version);
            string path = DTSBackOffice.GetSWApiPerformanceJournalPath(year);
            if (path == null)
            {
                path = Path.Combine(GetSWApplicationDataPath(version), "swxJRNL.swj");
            }

            if (File.Exists(path))
            {
                return path;
            }
            else
            {
                return null;
            }
        }

        private static string GetSWApplicationDataPath (Common.ProductVersion version)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (path == null)
            {
                return null;
            }
            path = Path.Combine(path, "SolidWorks");
            path = Path.Combine(path, "SolidWorks " + GetSWVersion(version).ToString());

            return path;
        }

        /// <summary>
        /// Returns true only when the executable exists, the process started and is still running,
        /// and its ISldWorks object was obtained. On that path it also resets instanceCount and
        /// records the baseline working set and runningVersion.
        /// </summary>
        private bool StartProcess(Common.ProductVersion version)
        {
            string swExecutablePath = GetSWExecutablePath(version);
            if (swExecutablePath == null)
            {
                return false;
            }

            ProcessStartInfo processStartInfo = new ProcessStartInfo();

            processStartInfo.Arguments = "/B /SWConverter /BO_MUTEX"; // backoffice mode
            processStartInfo.FileName = swExecutablePath;
            // Active and Inactive variants get the same window style here, and Default is treated
            // as Normal.
            switch (DatabaseManager.StartupMode)
            {
                case StartupMode.NormalActive:
                case StartupMode.NormalInactive:
                    {
                        processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        break;
                    }
                case StartupMode.MinimizedActive:
                case StartupMode.MinimizedInactive:
                    {
                        processStartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        break;
                    }
                case StartupMode.Default:
                    {
                        processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        break;
                    }
            }

            // Process.Start returns null when no new process resource was started, which counts as
            // failure.
            process = Process.Start(processStartInfo);
            if (process == null)
            {
                return false;
            }
            // The id goes into processIds before any later check, so KillZombieSWProcesses can
            // still reach this process if the start fails further down.
            processId = process.Id;
            instanceCount = 0;

            // add to list
            processIds.Add(processId);

            // If the process exits at once, the Process object stays in place. The next
            // GetSWInstance call sees it as not running and starts a new one.
            if (process.HasExited)
            {
                return false;
            }

            process.PriorityClass = ProcessPriorityClass.Normal;

            // The thread is started before the registration wait, so dialogs the process shows
            // while starting are answered during that wait.
            popupThread = new Thread(new ThreadStart(PopupKiller));
            popupThread.Priority = ThreadPriority.BelowNormal;
            popupThread.Start();

            // If registration fails, the forced ExitProcess kills the process and joins the popup
            // thread, whose loops end once the process is gone.
            if (!GetSWInterface(process.Id, out sldWorks))
            {
                ExitProcess();
                return false;
            }
            // This is the baseline for IsMemoryConsumptionExceeded, taken only after the process
            // has registered its object.
            workingSet = process.WorkingSet64;
            runningVersion = version;

            return true;
        }

        /// <summary>
        /// Polls the Running Object Table for an item moniker named SolidWorks_PID_ plus the
        /// process id, passed as UTF-16 bytes, sleeping one second before each lookup. The loop
        /// ends when the object is found, the process exits, Dispose clears alive, or 90 lookups
        /// are done, so the wait lasts about 90 seconds at most. A failed cast to ISldWorks is
        /// logged and gives false.
        /// </summary>
        private bool GetSWInterface(int processId, out ISldWorks sldWorks)
        {
            UnicodeEncoding uniEncoding = new UnicodeEncoding();
            IRunningObjectTable pprot = null;
            IMoniker ppmk = null;
            object ppvObject;
            byte[] lppszDisplayName;
            // The pre-decrement in the loop condition stops the loop right after the 90th lookup.
            int tries = 90;

            sldWorks = null;

            lppszDisplayName = uniEncoding.GetBytes(string.Format("SolidWorks_PID_{0}", processId));

            do
            {
                // check if running object exists
                Ole32.GetRunningObjectTable(0, out pprot);
                Ole32.CreateItemMoniker(null, lppszDisplayName, out ppmk);
                Thread.Sleep(1000);
                pprot.GetObject(ppmk, out ppvObject);
            }
            while (IsProcessRunning() && ppvObject == null && --tries > 0 && alive);

            if (ppvObject == null)
            {
                return false;
            }

            try
            {
                sldWorks = (ISldWorks)ppvObject;
            }
            catch (InvalidCastException e)
            {
                log.WriteError(e);
            }

            return sldWorks != null;
        }

        /// <summary>
        /// Returns false when there is no Process object or when reading HasExited throws, as it
        /// does once the object has been closed. PopupKiller's loops rely on this turning false.
        /// </summary>
        public bool IsProcessRunning()
        {
            if (process == null)
            {
                return false;
            }
            try
            {
                return !process.HasExited;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The exit is graceful: a COM shutdown, then up to DTSTimeout.ProcessCloseTimeout for the
        /// process to end before it is killed, and then a fresh start.
        /// </summary>
        private bool RestartProcess(Common.ProductVersion version)
        {
            ExitProcess(true, false);
            return StartProcess(version);
        }

        /// <summary>
        /// Forced exit, used by Dispose, TaskRunner and PopupKiller. The COM shutdown is skipped,
        /// and a process still running after CloseMainWindow is killed without waiting.
        /// </summary>
        public void ExitProcess()
        {
            ExitProcess(false, true);
        }

        /// <summary>
        /// When force is false and a COM object is held, the application is asked to close all
        /// documents and exit, and the COM object is released; a COMException falls back to closing
        /// the main window. Otherwise only CloseMainWindow is sent. Anything still running is then
        /// killed, either at once or after the timeout wait. The fields are reset at the end, so
        /// the next GetSWInstance starts a new process.
        /// </summary>
        private void ExitProcess(bool wait, bool force)
        {
            try
            {
                if ((sldWorks != null) && !force)
                {
                    try
                    {
                        sldWorks.CloseAllDocuments(true);
                        sldWorks.ExitApp();

                        Marshal.FinalReleaseComObject(sldWorks);
                    }
                    catch (COMException e)
                    {
                        log.WriteError(e);

                        if (IsProcessRunning())
                        {
                            process.CloseMainWindow();
                        }
                    }
                    sldWorks = null;

                    // Collecting and running finalizers twice lets objects freed by finalizers in
                    // the first pass, such as leftover COM wrappers, be collected in the second.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                else if (IsProcessRunning())
                {
                    process.CloseMainWindow();
                }

                if (IsProcessRunning())
                {
                    if (wait)
                    {
                        // WaitForExit takes milliseconds. A false result means the process
                        // outlived the timeout, so it is killed.
                        if (!process.WaitForExit((int)DTSTimeout.ProcessCloseTimeout))
                        {
                            process.Kill();
                        }
                    }
                    else
                    {
                        process.Kill();
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // process has already exited (nothing we need to worry about)
            }

            // Close releases the handle. From then on IsProcessRunning reports false, which ends
            // PopupKiller's loops so the Join below can return.
            if (process != null)
            {
                process.Close();
            }

            // PopupKiller calls ExitProcess itself when the licence-failure window appears.
            // Joining from that thread would wait on itself forever, so the join is skipped there.
            if ((popupThread != null) && (Thread.CurrentThread.ManagedThreadId != popupThread.ManagedThreadId))
            {
                popupThread.Join();
            }
            process = null;
            sldWorks = null;
            processId = 0;
        }

        /// <summary>
        /// Measures against the baseline recorded in StartProcess. It is called from GetSWInstance
        /// only after IsProcessRunning returned true.
        /// </summary>
        private bool IsMemoryConsumptionExceeded()
        {
            // True once memory exceeds 1.8 times the startup baseline, for example 200 MB at start
            // and more than 360 MB now. Refresh drops the figures the Process object cached.
            process.Refresh();
            return ((double)process.WorkingSet64 / workingSet) > RESTART_MEMORY_CONSUMPTION_RATIO;
        }

        /// <summary>
        /// instanceCount counts reuses since the last start. With a limit of 500, the 501st reuse
        /// is still allowed and the call after it restarts the process.
        /// </summary>
        private bool IsInstanceRunTimeExceeded()
        {
            return (instanceCount > RESTART_INSTANCE_COUNT);
        }

        /// <summary>
        /// No running process means a start. Exceeding the memory ratio or the reuse count, or a
        /// task for a different Major, means a graceful restart. Otherwise the running process is
        /// reused and counted. Only Major is compared between versions.
        /// </summary>
        private bool GetSWInstance(Common.ProductVersion version)
        {
            if (!IsProcessRunning())
            {
                return StartProcess(version);
            }
            if ((IsMemoryConsumptionExceeded()) || (IsInstanceRunTimeExceeded()))
            {
                return RestartProcess(version);
            }
            if (runningVersion.Major != version.Major)
            {
                return RestartProcess(version);
            }
            ++instanceCount;

            return true;
        }

        /// <summary>
        /// Builds the starting report: status InProgress plus the task's creator, id, version and
        /// start time. Callers fill in Result and the final Status.
        /// </summary>
        private ExecutionReport GetExecutionReport(AtomTask task)
        {
            ExecutionReport report;

            report = new ExecutionReport();
            report.Initiator = task.Creator;
            report.Id = task.InternalId;
            report.Status = TaskState.InProgress;
            report.Version = task.Version;
            report.Started = task.Started;

            return report;
        }

        /// <summary>
        /// Returns true only when DatabaseManager.WorkingDirectory is non-empty and the directory
        /// exists. The out value is set either way.
        /// </summary>
        private bool GetWorkingDir(out string workingDir)
        {
            workingDir = DatabaseManager.WorkingDirectory;
            if ((!String.IsNullOrEmpty(workingDir)) && (new DirectoryInfo(workingDir).Exists))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs one conversion on the shared process and always returns a report. A missing
        /// instance gives LicenseUnavailable with status Failed, and a missing working directory
        /// gives FailedNoDataDir with status Completed. Both return before the application's
        /// settings are touched. Inside the try, the working directory and the document search
        /// folders are switched for the task and restored after it.
        /// </summary>
        public ExecutionReport RunConversionTask(ConversionAtomTask task)
        {
            ExecutionReport report;
            string workingDir, referencesPath;
            List<string> refPaths = new List<string>();

            // The task file's own folder goes to the head of the search list unless the task
            // already lists it. For example, C:\work\part1 with RefPaths [D:\lib] gives [C:\work,
            // D:\lib].
            String folder = Path.GetDirectoryName(task.Filename);
            refPaths.AddRange(task.RefPaths);
            if (!refPaths.Contains(folder))
            {
                // add the file directory as the first folder to search in
                refPaths.Insert(0, folder);
            }

            report = GetExecutionReport(task);

            if (!GetSWInstance(task.Version))
            {
                report.Result = TaskResult.LicenseUnavailable;
                report.Status = TaskState.Failed;
                return report;
            }

            if (!GetWorkingDir(out workingDir))
            {
                report.Result = TaskResult.FailedNoDataDir;
                report.Status = TaskState.Completed;
                return report;
            }

            // CleanUp deletes this file after the task, so the next task does not read these
            // warnings.
            string warningFile = Path.Combine(workingDir, SW_BO_TASK_ERROR_FILE);

            try
            {
                // The current working directory and search folders are saved here so they can be
                // put back after the conversion.
                string currentWorkingDirectory = sldWorks.GetCurrentWorkingDirectory();
                sldWorks.SetCurrentWorkingDirectory(workingDir);

                string searchPath = sldWorks.GetSearchFolders(SEARCH_FOLDER_DOCUMENTS);
                referencesPath = searchPath;

                foreach (string path in refPaths) // add the task's reference paths to the list
                {
                    // Search folders form a ";"-separated list. A path counts as present if it
                    // appears followed by ";" or ends the list, so no duplicates are added. A list
                    // whose last entry has no ";" gets one before the new path.
                    if (!referencesPath.Contains(path + ";")) // first check if the folder is already in the list
                    {
                        if (!referencesPath.EndsWith(path)) // check if the folder is already in the list at the end
                        {
                            // Example: "C:\a;C:\b" plus C:\c gives "C:\a;C:\b;C:\c;". A later C:\b
                            // is then skipped because "C:\b;" is present.
                            if (referencesPath.Length > 0 && !referencesPath.EndsWith(";")) referencesPath += ";";
                            referencesPath += path + ";";
                        }
                    }
                }

                // The merged list replaces the document search folders for this task only. The
                // saved list is written back after the conversion.
                sldWorks.SetSearchFolders(SEARCH_FOLDER_DOCUMENTS, referencesPath);

                clsConversionTask conversionTask = new clsConversionTask();
                bool bOpenDocsSilent = task.ConversionOptions.UpdateFilesWithMissingRefs;
                bool bAutoUpdateBOM = task.ConversionOptions.AutomaticUpdateOfBOM;
                bool bActivateAllConfigs = task.ConversionOptions.ActivateAllConfigurations;
                bool bUpdateAll = task.ConversionOptions.UpdateConverted;
                int iLoadExternalReferencesSetting = task.ConversionOptions.LoadExternalRefs;
                // The conversion object is given the live application, the working directory and
                // the warning file path that ReadWarnings reads later, along with the task's
                // ConversionOptions.
                conversionTask.SetSolidWorks(ref sldWorks);
                conversionTask.SetUpdatingDirectory(ref workingDir);
                conversionTask.SetWarningFilePath(ref warningFile);
                conversionTask.SetOptions(ref bOpenDocsSilent, ref bAutoUpdateBOM, ref bActivateAllConfigs);
                conversionTask.SetUpdateAll(ref bUpdateAll);
                conversionTask.SetLoadExternalReferences(ref iLoadExternalReferencesSetting);

                string errorDescription = "";
                // On failure, UpdateDocument fills errorDescription. The text is lowercased
                // because GetTaskResult matches lowercase phrases.
                if (!conversionTask.UpdateDocument(task.Filename, ref errorDescription))
                {
                    report.Result = GetTaskResult(errorDescription.ToLower());
                    if (report.Result == TaskResult.FailedAlreadyUpToDate)
                    {
                        // FailedAlreadyUpToDate on a retried task means an earlier attempt did the
                        // conversion, so it is reported as Succeeded.
                        if (task.Retried > 0)
                        {
                            report.Result = TaskResult.Succeeded;
                        }
                        report.Status = TaskState.Completed;
                    }
                    else
                    {
                        report.Status = TaskState.Completed;
                    }
                }
                else
                {
                    report.Result = TaskResult.Succeeded;
                    report.Status = TaskState.Completed;
                }
                // With UpdateConverted set, the status is always Completed, whatever the result
                // code.
                if (bUpdateAll)
                {
                    report.Status = TaskState.Completed;
                }

                ReadWarnings(ref report, warningFile);
                // A successful result becomes CompletedWithWarning when the warning file held any
                // "warning:" lines.
                if ((report.Result == TaskResult.Succeeded) && (report.Warnings.Length > 0))
                {
                    report.Result = TaskResult.CompletedWithWarning;
                }

                // Returns the application to its state before the task: documents closed, and the
                // saved search folders and working directory restored.
                sldWorks.CloseAllDocuments(true);
                sldWorks.SetSearchFolders(SEARCH_FOLDER_DOCUMENTS, searchPath);
                sldWorks.SetCurrentWorkingDirectory(currentWorkingDirectory);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception e)
            {
                // Any exception ends here, including COM failures from the application. The
                // restore steps above are skipped, but the Failed status shuts the process down
                // below, so the next task starts a fresh one.
                log.WriteError(e);
                report.Result = TaskResult.FailedUnexpected;
                report.Status = TaskState.Failed;
            }

            // Status can be Failed here only through the catch above. A graceful exit with the
            // close timeout follows.
            if (report.Status == TaskState.Failed)
            {
                ExitProcess(true, false);
            }

            // Reached both on success and after exceptions, once ReadWarnings has consumed the
            // warning file.
            CleanUp(workingDir);

            return report;
        }

        /// <summary>
        /// Each line starting with "warning:" in any letter case adds the text after those 8
        /// characters, so "Warning: x" adds " x" with its leading space. A missing file adds
        /// nothing, and read errors are logged, keeping any warnings already added.
        /// </summary>
        private void ReadWarnings(ref ExecutionReport report, string warningFile)
        {
            if (!File.Exists(warningFile))
            {
                return;
            }
            try
            {
                string line;
                using (StreamReader sr = new StreamReader(warningFile))
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.StartsWith("warning:", StringComparison.OrdinalIgnoreCase))
                        {
                            report.AddWarning(line.Substring(8));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteError(e);
            }
        }

        /// <summary>
        /// Expects lowercased text. Checks run in order and the first match wins, so the specific
        /// phrases must come before broad ones such as "swdocumentmgr" and "missing". The catch-all
        /// "missing" comes after "document version missing", "sw version missing" and "file is
        /// missing references", so those produce their own results. Unmatched text gives Failed.
        /// </summary>
        private TaskResult GetTaskResult(string error)
        {
            if (error.IndexOf("marked as read only") != -1)
            {
                return TaskResult.FailedFileReadOnly;
            }
            if (error.IndexOf("locked by another user") != -1)
            {
                return TaskResult.FailedFileLocked;
            }
            if (error.IndexOf("view-only restriction") != -1)
            {
                return TaskResult.FailedFileViewOnly;
            }
            if (error.IndexOf("a wrong configuration name") != -1)
            {
                return TaskResult.FailedWrongConfigurationName;
            }
            if ((error.IndexOf("can not load or run cosmosworks") != -1) || (error.IndexOf("unknown failed condition in cosmosworks") != -1))
            {
                return TaskResult.FailedRunCosmosWorks;
            }
            if (error.IndexOf("unable to find updating directory") != -1)
            {
                return TaskResult.FailedNoDataDir;
            }
            if (error.IndexOf("unable to create sldworks.application") != -1)
            {
                return TaskResult.LicenseUnavailable;
            }
            if (error.IndexOf("unable to create swbackofficecore") != -1)
            {
                return TaskResult.FailedRunCore;
            }
            if (error.IndexOf("document failed to open in solidworks") != -1)
            {
                return TaskResult.FailedOpenInSW;
            }
            if (error.IndexOf("document not found") != -1)
            {
                return TaskResult.FailedDocumentNotFound;
            }
            if (error.IndexOf("unable to create swdocumentmgr") != -1)
            {
                return TaskResult.FailedSWDocumentMgrInvalid;
            }

            // the result might produce the following ...
            if (error.IndexOf("already up to date") != -1)
            {
                return TaskResult.FailedAlreadyUpToDate;
            }
            if (error.IndexOf("future version") != -1)
            {
                return TaskResult.FailedFutureVersion;
            }
            // Reached only when "unable to create swdocumentmgr" did not match, so any other text
            // naming swdocumentmgr maps to the same result.
            if (error.IndexOf("swdocumentmgr") != -1)
            {
                return TaskResult.FailedSWDocumentMgrInvalid;
            }
            if (error.IndexOf("failed file update") != -1)
            {
                return TaskResult.FailedSolidWorksUpdate;
            }
            if (error.IndexOf("model too large") != -1)
            {
                return TaskResult.ModelTooLarge;
            }
            if (error.IndexOf("destination not found") != -1)
            {
                return TaskResult.InvalidDestination;
            }
            if (error.IndexOf("source folder not found") != -1)
            {
                return TaskResult.FailedNoDataDir;
            }
            if (error.IndexOf("source file not found") != -1)
            {
                return TaskResult.FailedOpenInSW;
            }
            if (error.IndexOf("future version") != -1)
            {
                return TaskResult.FailedFutureVersion;
            }
            if (error.IndexOf("non-solidworks document") != -1)
            {
                return TaskResult.FailedNonSWDocument;
            }
            if (error.IndexOf("already up to date") != -1)
            {
                return TaskResult.FailedAlreadyUpToDate;
            }
            if (error.IndexOf("document version missing") != -1)
            {
                return TaskResult.FailedMissingDocumentVersion;
            }
            if (error.IndexOf("sw version missing") != -1)
            {
                return TaskResult.FailedMissingSWVersion;
            }
            if (error.IndexOf("file is missing references") != -1)
            {
                return TaskResult.MissingDocRefs;
            }
            if (error.IndexOf("missing") != -1)
            {
                return TaskResult.InvalidCommand;
            }
            if (error.IndexOf("unable to set auto-update bom") != -1)
            {
                return TaskResult.FailedAutoUpdateBOM;
            }

            // Text matching none of the phrases, including an empty description, gives the generic
            // Failed.
            return TaskResult.Failed;
        }

        /// <summary>
        /// A null task is unsupported. A task without a Version is accepted with no path check.
        /// Otherwise the task is supported only if an executable for its version exists on disk.
        /// </summary>
        public bool IsSupported (AtomTask task)
        {
            bool isSupported = true;
            if (task == null)
            {
                isSupported = false;
            }
            else if (task.Version != null)
            {
                if (GetSWExecutablePath(task.Version) == null)
                {
                    isSupported = false;
                }
            }
            return isSupported;
        }

        /// <summary>
        /// Returns a count, not a flag: every process named sldworks in any letter case, whoever
        /// started it. TaskRunner.IsFree treats a nonzero count as busy when its own process is not
        /// running.
        /// </summary>
        public int IsSWRunning()
        {
            Process[] processes = Process.GetProcesses();

            const string SWCS_PROCESS_NAME = "sldworks";

            int count = 0;
            foreach (Process proc in processes)
            {
                if (string.Compare(proc.ProcessName, SWCS_PROCESS_NAME, true) == 0)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Runs only when the current process is itself named sldworks. Every other live process
        /// whose id is in processIds and whose name is sldworks is killed and dropped from the
        /// list, and the current process is never touched. Any exception, for example reading the
        /// name of a process that ended meanwhile, stops the sweep silently.
        /// </summary>
        public void KillZombieSWProcesses()
        {
            if (process == null) return;

            try
            {
                const string SWCS_PROCESS_NAME = "sldworks";

                if (string.Compare(process.ProcessName, SWCS_PROCESS_NAME, true) == 0)
                {
                    Process[] existingProcesses = Process.GetProcesses();
                    foreach (Process proc in existingProcesses)
                    {
                        int swPID = proc.Id;
                        if (process.Id != swPID)
                        {
                            // An id whose process has ended may be reused by another program, so the
                            // name is checked too.
                            if (processIds.Contains(swPID) && string.Compare(proc.ProcessName, SWCS_PROCESS_NAME, true) == 0)
                            {
                                proc.Kill();
                                processIds.Remove(swPID);
                            }
                        }
                    }
                    // Ids whose processes have ended are dropped, so only live ones are kept.
                    processIds.RemoveAll(id => !Array.Exists(existingProcesses, p => p.Id == id));
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Deletes the per-task files from the working directory; the list holds only the warning
        /// file. Delete failures are ignored, so a leftover file does not change a finished task's
        /// report.
        /// </summary>
        private void CleanUp (string workingDir)
        {
            string[] filesToDelete = new string[1];
            filesToDelete[0] = SW_BO_TASK_ERROR_FILE;
            foreach (string fileToDelete in filesToDelete)
            {
                string file = Path.Combine(workingDir, fileToDelete);
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Runs on its own thread for as long as the current process runs. Each pass walks the
        /// top-level windows in z-order, pausing 20 ms per window and 500 ms between passes, and
        /// answers windows owned by the process. It posts Enter for titles starting "SolidWorks" or
        /// containing "Sldworks.exe" and for the listed exact titles, and Escape for shell folder
        /// windows and "Microsoft Windows".
        /// </summary>
        private void PopupKiller ()
        {
            int procID = 0;
            while (IsProcessRunning())
            {
                IntPtr hand = User32.GetTopWindow(IntPtr.Zero);
                while ((hand != IntPtr.Zero) && IsProcessRunning())
                {
                    // procID is overwritten with the id of the process that owns the window. Only
                    // windows of the current process are acted on.
                    User32.GetWindowThreadProcessId(hand, ref procID);
                    if (processId == procID)
                    {
                        StringBuilder buffer = new StringBuilder(255);
                        User32.GetWindowText(hand, buffer, 255);
                        string windowText = buffer.ToString();
                        if (windowText.StartsWith("SolidWorks") || windowText.Contains("Sldworks.exe"))
                        {
                            // The keys are posted rather than sent, so this thread does not block
                            // on a dialog that is slow to respond.
                            User32.PostMessage(hand, User32.WM_KEYDOWN, new IntPtr(VK_RETURN), IntPtr.Zero);
                            User32.PostMessage(hand, User32.WM_KEYUP, new IntPtr(VK_RETURN), IntPtr.Zero);
                        }
                        else if (windowText == "Microsoft Visual C++ Debug Library")
                        {
                            User32.PostMessage(hand, User32.WM_KEYDOWN, new IntPtr(VK_RETURN), IntPtr.Zero);
                            User32.PostMessage(hand, User32.WM_KEYUP, new IntPtr(VK_RETURN), IntPtr.Zero);
                        }
                        else if (windowText == "SwBackOffice Start Saving - 9001")
                        {
                            User32.PostMessage(hand, User32.WM_KEYDOWN, new IntPtr(VK_RETURN), IntPtr.Zero);
                            User32.PostMessage(hand, User32.WM_KEYUP, new IntPtr(VK_RETURN), IntPtr.Zero);
                        }
                        else if (windowText == "SwBackOffice End Saving - 9002")
                        {
                            User32.PostMessage(hand, User32.WM_KEYDOWN, new IntPtr(VK_RETURN), IntPtr.Zero);
                            User32.PostMessage(hand, User32.WM_KEYUP, new IntPtr(VK_RETURN), IntPtr.Zero);
                        }
                        else if (IsShellWindow(hand))
                        {
                            User32.PostMessage(hand, User32.WM_KEYDOWN, new IntPtr(VK_ESCAPE), IntPtr.Zero);
                            User32.PostMessage(hand, User32.WM_KEYUP, new IntPtr(VK_ESCAPE), IntPtr.Zero);
                        }
                        else if (windowText == "Microsoft Windows")
                        {
                            User32.PostMessage(hand, User32.WM_KEYDOWN, new IntPtr(VK_ESCAPE), IntPtr.Zero);
                            User32.PostMessage(hand, User32.WM_KEYUP, new IntPtr(VK_ESCAPE), IntPtr.Zero);
                        }
                        else if (windowText == "Failed to Obtain A Valid License for SolidWorks Task Scheduler")
                        {
                            User32.PostMessage(hand, User32.WM_KEYDOWN, new IntPtr(VK_RETURN), IntPtr.Zero);
                            User32.PostMessage(hand, User32.WM_KEYUP, new IntPtr(VK_RETURN), IntPtr.Zero);
                            // After answering, the process is shut down from this thread.
                            // ExitProcess skips joining this thread, and the outer loops end
                            // because IsProcessRunning turns false.
                            ExitProcess();
                        }
                    }

                    try
                    {
                        // If stepping to the next window throws, the walk starts again from the
                        // top window.
                        hand = User32.GetWindow(hand, User32.GW_HWNDNEXT);
                    }
                    catch (Exception)
                    {
                        hand = User32.GetTopWindow(IntPtr.Zero);
                    }

                    Thread.Sleep(20);
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Returns true when any direct child of the window has the class name SHELLDLL_DefView,
        /// the Windows shell's folder view. Only direct children are examined, and class names are
        /// read up to 128 characters.
        /// </summary>
        private bool IsShellWindow(IntPtr hWnd)
        {
            IntPtr innerWindow = User32.GetWindow(hWnd, User32.GW_CHILD);
            while (innerWindow != IntPtr.Zero)
            {
                StringBuilder buffer = new StringBuilder(128);
                User32.GetClassName(innerWindow, buffer, 128);

                if (buffer.ToString() == "SHELLDLL_DefView")
                {
                    return true;
                }
                innerWindow = User32.GetWindow(innerWindow, User32.GW_HWNDNEXT);
            }

            return false;
        }

        #region Constants
        private const int VERSION_ADDEND = 1992;

        /// <summary>
        /// Relative to DTSSettings.RunningPath, so it names sldworks.exe one folder up. It is used
        /// only when DTSBackOffice has no path and the Major matches.
        /// </summary>
        private const string EXE_RELATIVE_PATH = "../sldworks.exe";

        private const int SEARCH_FOLDER_DOCUMENTS = 0; // document search folders

        /// <summary>
        /// Windows virtual-key codes for Enter and Escape, posted by PopupKiller.
        /// </summary>
        private const uint VK_RETURN = 13;
        private const uint VK_ESCAPE = 27;

        /// <summary>
        /// Compared with &gt; against instanceCount, so 501 reuses are allowed before a restart.
        /// </summary>
        private const uint RESTART_INSTANCE_COUNT = 500;
        private const double RESTART_MEMORY_CONSUMPTION_RATIO = 1.8;
        #endregion
    }
}
