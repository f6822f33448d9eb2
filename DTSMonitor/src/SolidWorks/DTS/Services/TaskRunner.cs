using System;
using System.Linq;
using System.Threading;

using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
    public class TaskRunner
    {
        private AtomTask task;
        private SWRunner swRunner;
        private Thread taskThread;

        private event TaskFinishedEvent taskFinishedEvent;
        private Timer instanceIdleTimer;

        private bool aborted;

        public TaskRunner (Common.Log log)
        {
            aborted = false;
            task = null;
            swRunner = new SWRunner(log);
            instanceIdleTimer = null;
        }

        public TaskFinishedEvent TaskFinishedEvent
        {
            set
            {
                taskFinishedEvent = value;
            }
        }

        public bool IsSupported(AtomTask atomTask)
        {
            return swRunner.IsSupported(atomTask);
        }

        /// <summary>
        /// Any pending idle close is cancelled before the task starts, so the instance is not shut
        /// down underneath the task.
        /// </summary>
        public void RunAtomTask(AtomTask atomTask)
        {
            lock (this)
            {
                aborted = false;

                // stop timer
                if (instanceIdleTimer != null)
                {
                    instanceIdleTimer.Dispose();
                    instanceIdleTimer = null;
                }

                task = atomTask;

                task.Started = DateTime.Now;

                // Only FileConversion tasks get a delegate; for other types it is null and the Thread
                // constructor throws.
                taskThread = new Thread(GetTaskDelegate(task));
                taskThread.Priority = ThreadPriority.Lowest;
                taskThread.Start(task);
            }
        }

        public void AbortTask()
        {
            lock (this)
            {
                if (task == null)
                {
                    return;
                }
                // aborted makes TaskFinished report Aborted once the killed conversion returns.
                aborted = true;
                swRunner.ExitProcess();
            }
        }

        public bool IsRunningTask()
        {
            return (task != null);
        }

        /// <summary>
        /// Free when no task is running and either this runner's process is alive to reuse, or no
        /// application process exists on the machine.
        /// </summary>
        public bool IsFree()
        {
            lock (this)
            {
                if (task == null)
                {
                    if (!swRunner.IsProcessRunning())
                    {
                        if (swRunner.IsSWRunning() == 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void CloseInstance()
        {
            lock(this)
            {
                // Only kill the runner from this taskRunner
                swRunner.ExitProcess();
            }
        }

        /// <summary>
        /// Runs on a timer thread. The timer is disposed and the instance closed under the same
        /// lock, and only while no task runs, so a task started meanwhile keeps its instance.
        /// </summary>
        private void IdleInstanceCloser(Object state)
        {
             lock(this)
            {
                // Use a timer to close SolidWorks if there are no new tasks to process after 1 minute (delayed shutdown feature)
                if (instanceIdleTimer != null)
                {
                    instanceIdleTimer.Dispose();
                    instanceIdleTimer = null;
                }

                if (task == null) CloseInstance();
            }
        }

        /// <summary>
        /// Runs on the task thread. It clears the task, rearms the one-shot idle timer for 60 s,
        /// and raises the event while still holding the lock.
        /// </summary>
        private void TaskFinished(ExecutionReport report)
        {
            lock (this)
            {
                if (aborted == true)
                {
                    report.Result = TaskResult.Aborted;
                    report.Status = TaskState.Aborted;
                }
                task = null;
                taskThread = null;
                aborted = false;

                // Reset the idle instance timer to keep the instance open for at least 1 minute (if not processing any new tasks)
                if (instanceIdleTimer != null)
                {
                    instanceIdleTimer.Change(REMAIN_IDLE_OPEN_TIME_MS, Timeout.Infinite);
                }
                else
                {
                    instanceIdleTimer = new Timer(new TimerCallback(IdleInstanceCloser), null, REMAIN_IDLE_OPEN_TIME_MS, Timeout.Infinite);
                }

                taskFinishedEvent(this, report);
            }
        }

        public AtomTask RunningTask
        {
            get
            {
                lock (this)
                {
                    return task;
                }
            }
        }

        private ParameterizedThreadStart GetTaskDelegate(AtomTask task)
        {
            if (task.Type == TaskType.FileConversion)
            {
                return new ParameterizedThreadStart(this.RunConversionTask);
            }
            return null;
        }

        private void RunConversionTask(object task)
        {
            TaskFinished(swRunner.RunConversionTask((ConversionAtomTask)task));
        }

        // kills the processes started from the current TaskRunner object only
        public void KillZombieSWProcesses()
        {
            if (swRunner != null)
            {
                swRunner.KillZombieSWProcesses();
            }
        }

        private const int REMAIN_IDLE_OPEN_TIME_MS = 60000; // 1 minute
    }
}
