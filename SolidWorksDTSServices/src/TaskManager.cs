using System;
using System.Threading;
using System.Collections.Generic;

using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
	/// <summary>
	/// Summary description for TaskManager
	/// </summary>
	public class TaskManager:IDisposable
	{
		Consumer queueConsumer;
		Consumer poolConsumer;
		Consumer reportConsumer;

		Timer schedulerTimer;
		Timer reportConsumerDelayTimer;

		ReportEvent reportEvent;
		FreeTasksEvent freeTasksEvent;
		TaskTerminatedEvent taskTerminatedEvent;
		
		DatabaseManager databaseMgr;
		Log log;
		int totalNodes;

		//This flag indicates whether or not the Batch job should be abort or not if there is an atom that errors
		private bool m_bAbortParentsFlag;
		

		public TaskManager(bool bAbortParentsFlag, Log log)
		{
			this.log = log;
			totalNodes = 0;
			m_bAbortParentsFlag = bAbortParentsFlag;

			databaseMgr = new DatabaseManager(log);

			// Reset any invalid task states that might remain around and roll back any dirty states.
			databaseMgr.ResetInvalidTaskState();

			queueConsumer = new Consumer(new ThreadStart(BatchDequeuer));
			poolConsumer = new Consumer(new ThreadStart(TaskConsumer));
			reportConsumer = new Consumer(new ThreadStart(ReportConsumer));

			queueConsumer.Start();
			poolConsumer.Start();
			reportConsumer.Start();

			// Each consumer is signalled once at start, so leftovers in the database are processed
			// without waiting for a new event.
			reportConsumer.ConsumeEvent.Set();
			poolConsumer.ConsumeEvent.Set();
			queueConsumer.ConsumeEvent.Set();

			// The scheduler runs at once, then every 60 s.
			schedulerTimer = new Timer(new TimerCallback(BatchScheduler), null, 0, (int)DTSTimeout.SchedulerTimeout);
		}

		public void Dispose()
		{
			poolConsumer.ExitEvent.Set();
			queueConsumer.ExitEvent.Set();
			reportConsumer.ExitEvent.Set();
			schedulerTimer.Dispose();
			if (reportConsumerDelayTimer != null)
			{
				reportConsumerDelayTimer.Dispose();
			}
		}

		public ReportEvent ReportEvent
		{
			set
			{
				reportEvent = value;
			}
		}

		public FreeTasksEvent FreeTasksEvent
		{
			set
			{
				freeTasksEvent = value;
			}
		}

		public TaskTerminatedEvent TaskTerminatedEvent
		{
			set
			{
				taskTerminatedEvent = value;
			}
		}

		public NodeCountEvent NodeCountEvent
		{
			get
			{
				// Each read returns a new delegate bound to this instance's handler.
				return new NodeCountEvent(NodeCountEventHandler);
			}
		}

		public BatchTask[] GetBatches(TaskFilter filter)
		{
			List<BatchTask> batchList;

			lock (databaseMgr)
			{
				databaseMgr.ReadBatches(filter, out batchList);
			}

			return batchList.ToArray();
		}

		public AtomTask[] GetAtoms(BatchTask batch, ref DateTime lastModification)
		{
			List<AtomTask> atomList;

			lock (databaseMgr)
			{
				databaseMgr.ReadAtoms(batch.InternalId, batch.Type, lastModification, out atomList);
				// lastModification is updated so the caller can pass it back next time and read
				// only newer changes.
				databaseMgr.GetLastModification(batch.InternalId, out lastModification);
			}

			return atomList.ToArray();
		}

		public bool AddBatch(BatchTask batch)
		{
			bool ret = false;

			// The batch and all its atoms are set to Scheduled, and a report goes out before the
			// database insert.
			ChangeTaskStatus(batch, TaskState.Scheduled);

			lock (databaseMgr)
			{
				ret = databaseMgr.AddBatch(batch);
			}

			// Batch has been added. Fire batch scheduler to quickly queue any scheduled tasks.
			schedulerTimer.Change(0, (int)DTSTimeout.SchedulerTimeout);

			return ret;
		}

		/// <summary>
		/// For a batch, the parent and every atom get the same status and are reported in one
		/// joined report.
		/// </summary>
		private void ChangeTaskStatus(Task task, TaskState status)
		{
			StatusReport report = new StatusReport();

			task.Status = status;

			report.Initiator = task.Creator;
			report.Version = task.Version;
			report.Executor = task.Executor;
			report.Status = status;
			report.AddJoined(task.Id);

			if(task is BatchTask)
			{
				foreach(AtomTask atomTask in ((BatchTask)task).Tasks)
				{
					atomTask.Status = status;
					report.AddJoined(atomTask.Id);
				}
			}

			reportEvent(this, report);
		}

		/// <summary>
		/// parentOnly sets and reports only the batch. Otherwise only its atoms are changed, and
		/// the batch status stays as it was.
		/// </summary>
		private void ChangeTaskStatus(BatchTask task, TaskState status, bool parentOnly)
		{
			StatusReport report = new StatusReport();

			report.Initiator = task.Creator;
			report.Version = task.Version;
			report.Status = status;

			if(parentOnly)
			{
				task.Status = status;
				report.AddJoined(task.Id);
			}
			else
			{
				foreach(AtomTask atomTask in task.Tasks)
				{
					atomTask.Status = status;
					report.AddJoined(atomTask.Id);
				}
			}

			reportEvent(this, report);
		}

		public void TerminateTask(Task task)
		{
			List<int> terminatedTasks;
			List<int> stoppedTasks = new List<int>();

			lock (databaseMgr)
			{
				// Atom ids whose executors must stop are collected in stoppedTasks. The returned
				// ids are reported as Terminated.
				terminatedTasks = databaseMgr.TerminateTask((BatchTask)task, ref stoppedTasks);
			}

			if (stoppedTasks != null)
			{
				foreach (int id in stoppedTasks)
				{
					// Send a task terminated request to the executor.
					// Much faster than waiting for the coordinator to ping back.
					taskTerminatedEvent(this, id);
				}
			}

			if (terminatedTasks != null)
			{
				StatusReport report = new StatusReport();
				report.Executor = task.Executor;
				report.Initiator = task.Creator;
				report.Status = TaskState.Terminated;
				report.Version = task.Version;
				report.Joined = terminatedTasks.ToArray();
				reportEvent(this, report);
			}

			queueConsumer.ConsumeEvent.Set();
		}

		public void UpdateTaskStatus(AtomTask task)
		{
			// Running is stored as Pooled, so the pool and the database only see Pooled for
			// work handed to an executor.
			if(task.Status == TaskState.Running)
			{
				// Reports marked as running cause this state. Need to be changed to pooled.
				task.Status = TaskState.Pooled;
			}

			// Only an executor crash or an abort is retried. Other failures keep their Failed
			// state.
			if (task.Status == TaskState.Aborted || (task.Status == TaskState.Failed && task.Result == TaskResult.ExecutorCrashed))
            {
				// Each crash or abort counts one retry. Retried 0 and 1 go back to Pooled and
				// become 1 and 2. At 2 the task is marked Failed, so a task runs at most three
				// times.
				if (task.Retried > 1)
                {
					task.Status = TaskState.Failed;
				}
                else
                {
					task.Retried++;
					task.Status = TaskState.Pooled;
				}
			}

			List<int> parentTasks;
			lock (databaseMgr)
			{
				databaseMgr.UpdateTask(task);

				// A Failed task can only be one whose retries are used up or that failed for some
				// reason other than a crash. Parents are cancelled only when the abort-parents
				// flag is on.
				if(task.Status == TaskState.Failed || task.Status == TaskState.Terminated)
				{
					if(m_bAbortParentsFlag)
						parentTasks = databaseMgr.CancelParentTasks(task.InternalId, TaskState.Running);
					else
						parentTasks = null;
				}
				else
				{
					parentTasks = null;
				}
			}

			if(parentTasks != null && parentTasks.Count > 0)
			{
				StatusReport report = new StatusReport();
				report.Initiator = task.Creator;
				report.Version = task.Version;
				// The report carries the parent ids returned by CancelParentTasks, with the
				// Running status.
				report.Status = TaskState.Running;
				report.Joined = parentTasks.ToArray();
				reportEvent(this, report);
			}
			
			// Wake the pool consumer unless the task is still queued.
			if (task.Status != TaskState.Queued)
            {
				poolConsumer.ConsumeEvent.Set();
			}
		}

		/// <summary>
		/// Batch scheduler that looks for grace-period expired jobs and puts them into queue.
		/// </summary>
		private void BatchScheduler(object state)
		{
			List<BatchTask> batchList = null;

			lock (databaseMgr)
			{
				batchList = databaseMgr.QueueScheduled();
			}

			if (batchList != null && batchList.Count > 0)
			{
				foreach (BatchTask task in batchList)
				{
					ChangeTaskStatus(task, TaskState.Queued);
				}

				queueConsumer.ConsumeEvent.Set();
			}
		}

		private void BatchDequeuer()
		{
			while (queueConsumer.WaitEvents())
			{
				List<BatchTask> batchList = null;

				lock (databaseMgr)
				{
					batchList = databaseMgr.PoolQueued();
				}

				if(batchList != null && batchList.Count > 0)
				{
					foreach(BatchTask task in batchList)
					{
						//For consumablity:
						// batches are marked as queued and atoms released 1 by 1 so that atoms can be picked by executors 
						// as soon as possible. 

						ChangeTaskStatus(task, TaskState.Queued, true);

						ChangeTaskStatus(task, TaskState.Pooled, false);
					}

					poolConsumer.ConsumeEvent.Set();
				}
			}
		}

		private void TaskConsumer()
		{
			while (poolConsumer.WaitEvents())
			{
				List<AtomTask> taskList = null;
				List<BatchTask> finishedBatchList = null;
				bool changedBatchList = false;

				int runningTasks = 0;

				lock (databaseMgr)
				{
					runningTasks = databaseMgr.GetRunningTaskCount();

					// Free tasks are handed out while running tasks do not exceed the node count.
					// They are also handed out when nothing runs, so work still starts while
					// totalNodes is 0, before any node count arrives.
					if (runningTasks <= totalNodes || runningTasks == 0)
					{
						taskList = databaseMgr.GetFreeTasksFromPool();
						// Batch statuses are synced only when no free atoms are left. Batches it
						// returns as finished get a Completed report.
						if (taskList.Count == 0)
						{
							finishedBatchList = databaseMgr.SyncBatchStatuses(out changedBatchList);
						}
					}
				}

				if (taskList != null && taskList.Count > 0)
				{
					freeTasksEvent(this, taskList);
				}
				else if (changedBatchList)
				{
					//Check Finished Batches
					queueConsumer.ConsumeEvent.Set();
				}

				if (finishedBatchList != null && finishedBatchList.Count > 0)
				{
					foreach (BatchTask batch in finishedBatchList)
					{
						CompletionReport report = new CompletionReport();

						report.Initiator = batch.Creator;
						report.Version = batch.Version;
						report.Status = TaskState.Completed;
						report.Id = batch.Id;

						reportEvent(this, report);
					}
				}
			}
		}

		private void ReportConsumer()
		{
			while (reportConsumer.WaitEvents())
			{
				// Delay before starting report processing
				Thread.Sleep((int)DTSTimeout.ReportConsumerTimeout);

				List<ExecutionReport> executionList = null;
				List<CompletionReport> completionList = null;

				// Execution and completion reports are read under separate locks, so other work
				// can reach the database between the two reads.
				lock (databaseMgr)
				{
					executionList = databaseMgr.ReadNonDeliveredExecutionReports();
				}

				if (executionList != null)
				{
					foreach (ExecutionReport report in executionList)
					{
						reportEvent(this, report);
					}
				}

				lock (databaseMgr)
				{
					completionList = databaseMgr.ReadNonDeliveredCompletionReports();
				}

				if (completionList != null)
				{
					foreach (CompletionReport report in completionList)
					{
						reportEvent(this, report);
					}
				}
			}
		}

		public void HandleReport(Report report)
		{
			if (report is ExecutionReport)
			{
				HandleExecutionReport(ref report);
			}
			else if (report is StatusReport)
			{
				HandleStatusReport(ref report);
			}

			reportEvent(this, report);
		}

		private void HandleExecutionReport(ref Report report)
		{
			AtomTask task = null;
			ExecutionReport execReport = (ExecutionReport)report;
			
			lock (databaseMgr)
			{
				task = databaseMgr.ReadAtom(execReport.Id);
				// A report for an id with no atom is forwarded as it came.
				if (task == null)
				{
					return;
				}
				// An execution report for a Terminated atom leaves the database untouched.
				// HandleReport still forwards the report, with the atom's Id.
				if (task.Status == TaskState.Terminated)
				{
					execReport.Id = task.Id;
					return;
				}

				task.Status = report.Status;
				task.Result = execReport.Result;

				databaseMgr.AddExecutionReport(execReport);
			}

            if (task != null)
            {
				UpdateTaskStatus(task);
				// The report is forwarded with the Id read back from the database for this atom.
				execReport.Id = task.Id;
			}
		}

		private void HandleStatusReport(ref Report report)
		{
			AtomTask atomTask = null;
			StatusReport statusReport = (StatusReport)report;
			
			// Only a status report for a single task updates stored state. Joined reports are
			// forwarded as they are.
			if(statusReport.Joined.Length == 1)
			{
				lock (databaseMgr)
				{
					atomTask = databaseMgr.ReadAtom(statusReport.Joined[0]);
					if (atomTask != null)
					{
						atomTask.Status = report.Status;
					}
				}

                if (atomTask != null)
                {
					UpdateTaskStatus(atomTask);
					statusReport.Joined = new int[] { atomTask.Id };
				}
			}
		}

		public bool IsCancelled(int taskId)
		{
			return databaseMgr.IsCancelled(taskId);
		}

		public bool TerminateTasks(int[] taskIds, Identity taskCreator)
		{
			List<int> terminated = new List<int>();
			List<int> stoppedTasks = new List<int>();

			ProductVersion version = null;

			foreach (int taskId in taskIds)
			{
				AtomTask atomTask = null;
				BatchTask batchTask = null;

				// An id already terminated as part of an earlier batch in this call is skipped.
				// The loop below also keeps the list free of duplicates.
				if (terminated.Contains(taskId) == false)
				{
					lock (databaseMgr)
					{
						List<int> terminatedList = null;

						atomTask = databaseMgr.ReadAtom(taskId, taskCreator);
						if (atomTask != null)
						{
							version = atomTask.Version;
							terminatedList = databaseMgr.TerminateTask(atomTask, ref stoppedTasks);
						}
						else
						{
							batchTask = databaseMgr.ReadBatch(taskId, taskCreator);

							if (batchTask != null)
							{
								version = batchTask.Version;
								// The creator is recorded as executor so the Terminated report
								// goes back to the requester.
								batchTask.Executor = taskCreator;
								terminatedList = databaseMgr.TerminateTask(batchTask, ref stoppedTasks);
							}
						}

						if (terminatedList != null)
						{
							foreach (int id in terminatedList)
							{
								if (terminated.Contains(id) == false)
								{
									terminated.Add(id);
								}
							}
						}
					}
				}
			}

			foreach (int id in stoppedTasks)
			{
				// Send a task terminated request to the executor.
				// Much faster than waiting for the coordinator to ping back.
				taskTerminatedEvent(this, id);
			}

			// This event causes a delay before the search orders the batch queue.
			// Fire the event so that order takes effect immediately.
			queueConsumer.ConsumeEvent.Set();

			if (terminated.Count > 0)
			{
				StatusReport report = new StatusReport();
				report.Initiator = taskCreator;
				report.Executor = taskCreator;
				report.Status = TaskState.Terminated;
				// Version is the one from the last task found. All ids are joined into this one
				// report.
				report.Version = version;
				report.Joined = terminated.ToArray();
				reportEvent(this, report);
			}

			return true;
		}

		public void ReportDelivered(int taskId, Identity taskInitiator)
		{
			lock (databaseMgr)
			{
				databaseMgr.MarkReportDelivered(taskId, taskInitiator);
			}
		}

		public void ReportDeliveryFailed()
		{
			// Executor crashed when task is in a terminal state (finished/failed/cancelled),
			// but the executor crashed before it delivered the report. Therefore, the status of that task
			// is still running, but no atoms are running.
			// Re-deliver report when executor comes back online. The consumer may be working since it'll
			// take the executor a long time to restart from a crash. 
			// Delay it ten seconds to avoid a possible race condition.

			lock (this)
			{
				if (reportConsumerDelayTimer == null)
				{
					// A single-shot timer is used. Each further failure pushes the wake-up back
					// another 10 s, so a burst of failures leads to one redelivery pass.
					reportConsumerDelayTimer = new Timer(new TimerCallback(DelayedReportConsumer), null, (int)DTSTimeout.ReportConsumerTimeout, Timeout.Infinite);
				}
				else
				{
					reportConsumerDelayTimer.Change((int)DTSTimeout.ReportConsumerTimeout, Timeout.Infinite);
				}
			}
		}

		private void DelayedReportConsumer(object state)
		{
			reportConsumer.ConsumeEvent.Set();
		}

		public bool RestartTask(Task task)
		{
			bool ret =  databaseMgr.RestartTask(task);

			queueConsumer.ConsumeEvent.Set();

			return ret;
		}

		public void NodeCountEventHandler(object source, int totalNodes)
		{
			// This lock on this instance is the same one taken by ReportDeliveryFailed.
			lock (this)
			{
				this.totalNodes = totalNodes;
			}
		}
	}
}
