using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
	/// <summary>
	/// The coordinator's part: the queries TaskManager calls, on the coordinator database at
	/// DTSSettings.DatabaseLocation (made from DTS.sql). A task is a row of Tasks: Id is its
	/// InternalId, HostId the host's Id, BatchId 0 for a batch or its batch's Id for an atom, Status
	/// its state; Data holds the task whole as data-contract XML (a batch without its atoms).
	/// Every member runs in one transaction of its own (never enlisted in the caller's ambient
	/// transaction); a database error is logged and gives the fallback.
	/// </summary>
	public partial class DatabaseManager
	{
		private const string SelectTasks = "SELECT Id, Status, Data FROM Tasks T WHERE ";
		private const string Unended = " Status NOT IN (@Completed, @Failed, @Terminated)";

		private T Query<T>(Func<SQLiteConnection, T> work, T fallback)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection("Enlist=False;Data Source=" + DTSSettings.DatabaseLocation))
				{
					conn.Open();
					using (SQLiteTransaction tr = conn.BeginTransaction())
					{
						T result = work(conn);
						tr.Commit();
						return result;
					}
				}
			}
			catch (Exception e)
			{
				log.WriteError(e);
				return fallback;
			}
		}

		/// <summary>
		/// Values bind to @p0, @p1...; every TaskState binds to its name (@Queued).
		/// </summary>
		private static SQLiteCommand Command(SQLiteConnection conn, string sql, params object[] values)
		{
			SQLiteCommand cmd = new SQLiteCommand(sql, conn);
			foreach (TaskState state in Enum.GetValues(typeof(TaskState)))
			{
				cmd.Parameters.AddWithValue("@" + state, (int)state);
			}
			for (int i = 0; i < values.Length; i++)
			{
				cmd.Parameters.AddWithValue("@p" + i, values[i] is Enum ? Convert.ToInt32(values[i]) : values[i]);
			}
			return cmd;
		}

		private static List<T> Read<T>(SQLiteConnection conn, string sql, params object[] values) where T : Task
		{
			List<T> tasks = new List<T>();
			using (SQLiteDataReader rdr = Command(conn, sql, values).ExecuteReader())
			{
				while (rdr.Read())
				{
					T task = (T)FromXml(rdr.GetString(2), typeof(T));
					task.InternalId = rdr.GetInt32(0);
					task.Status = (TaskState)rdr.GetInt32(1);
					if (rdr.FieldCount == 5)
					{
						(task as BatchTask).TasksCompleted = rdr.GetInt32(3);
						(task as BatchTask).TasksTotal = rdr.GetInt32(4);
					}
					tasks.Add(task);
				}
			}
			return tasks;
		}

		private static T ReadOne<T>(SQLiteConnection conn, string sql, params object[] values) where T : Task
		{
			List<T> tasks = Read<T>(conn, sql, values);
			return tasks.Count > 0 ? tasks[0] : null;
		}

		/// <summary>
		/// Stores the task's state and data and stamps it modified (the monitor's cursor).
		/// </summary>
		private static void Write(SQLiteConnection conn, Task task)
		{
			BatchTask batch = task as BatchTask;
			AtomTask[] atoms = (batch != null) ? batch.Tasks : null;
			if (batch != null)
			{
				batch.Tasks = new AtomTask[0];
			}
			string data = ToXml(task, (batch != null) ? typeof(BatchTask) : typeof(AtomTask));
			if (batch != null)
			{
				batch.Tasks = atoms;
			}
			Command(conn, "UPDATE Tasks SET Status = @p0, Data = @p1, Modified = @p2 WHERE Id = @p3",
				task.Status, data, DateTime.Now.Ticks, task.InternalId).ExecuteNonQuery();
		}

		private static void Insert(SQLiteConnection conn, Task task, int batchId)
		{
			Command(conn, "INSERT INTO Tasks(BatchId, HostId, CreatorMachine, CreatorUser, Status, Data) VALUES(@p0, @p1, @p2, @p3, @p4, '')",
				batchId, task.Id, task.Creator.Machine, task.Creator.User, task.Status).ExecuteNonQuery();
			task.InternalId = (int)conn.LastInsertRowId;
			Write(conn, task);
		}

		private static string ToXml(object value, Type type)
		{
			StringBuilder xml = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(xml))
			{
				new DataContractSerializer(type).WriteObject(writer, value);
			}
			return xml.ToString();
		}

		private static object FromXml(string xml, Type type)
		{
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
			{
				return new DataContractSerializer(type).ReadObject(reader);
			}
		}

		/// <summary>
		/// Work handed out before the coordinator stopped went with it: those atoms go back to the pool.
		/// </summary>
		public void ResetInvalidTaskState()
		{
			Query(conn => Command(conn, "UPDATE Tasks SET Status = @Pooled, Modified = @p0 WHERE BatchId <> 0 AND Status IN (@InProgress, @Running)",
				DateTime.Now.Ticks).ExecuteNonQuery(), 0);
		}

		/// <summary>
		/// Batches without atoms, oldest first, with their progress; Modified stays DateTime.MinValue.
		/// </summary>
		public void ReadBatches(TaskFilter filter, out List<BatchTask> batchList)
		{
			string[] filters = { "1", "Status IN (@Completed, @Failed, @Terminated)", "Status = @Scheduled",
				"Status NOT IN (@Scheduled, @Completed, @Failed, @Terminated)" };
			batchList = Query(conn => Read<BatchTask>(conn, "SELECT Id, Status, Data, " +
				"(SELECT COUNT(*) FROM Tasks A WHERE A.BatchId = T.Id AND A.Status = @Completed), " +
				"(SELECT COUNT(*) FROM Tasks A WHERE A.BatchId = T.Id) FROM Tasks T WHERE BatchId = 0 AND " +
				filters[(int)filter] + " ORDER BY Id"), new List<BatchTask>());
		}

		/// <summary>
		/// The batch's atoms changed after lastModification.
		/// </summary>
		public void ReadAtoms(int batchId, TaskType type, DateTime lastModification, out List<AtomTask> atomList)
		{
			atomList = Query(conn => Read<AtomTask>(conn, SelectTasks + "BatchId = @p0 AND Modified > @p1 ORDER BY Id",
				batchId, lastModification.Ticks), new List<AtomTask>());
		}

		public void GetLastModification(int batchId, out DateTime lastModification)
		{
			lastModification = Query(conn =>
			{
				object ticks = Command(conn, "SELECT MAX(Modified) FROM Tasks WHERE BatchId = @p0", batchId).ExecuteScalar();
				return (ticks is DBNull) ? DateTime.MinValue : new DateTime(Convert.ToInt64(ticks));
			}, DateTime.MinValue);
		}

		/// <summary>
		/// Stores the batch and its atoms and gives them their InternalIds; each atom takes its
		/// batch's Creator, Version, Options and Timeout, which travel with it to the node.
		/// </summary>
		public bool AddBatch(BatchTask batch)
		{
			return Query(conn =>
			{
				Insert(conn, batch, 0);
				Command(conn, "INSERT INTO TaskBatches(TaskId, Scheduled, AfterPrevious) VALUES(@p0, @p1, @p2)",
					batch.InternalId, batch.Scheduled.Ticks, batch.AfterPrevious).ExecuteNonQuery();
				foreach (AtomTask atom in batch.Tasks)
				{
					atom.Creator = batch.Creator;
					atom.Version = batch.Version;
					atom.Options = batch.Options;
					atom.Timeout = batch.Timeout;
					atom.BatchId = batch.InternalId;
					Insert(conn, atom, batch.InternalId);
					Command(conn, "INSERT INTO TaskAtoms(TaskId, BatchId) VALUES(@p0, @p1)", atom.InternalId, batch.InternalId).ExecuteNonQuery();
				}
				return true;
			}, false);
		}

		/// <summary>
		/// Terminates the batch (recording who deleted it as executor) and its unended atoms.
		/// Returns their host ids; stoppedTasks gets the atoms' InternalIds.
		/// </summary>
		public List<int> TerminateTask(BatchTask batch, ref List<int> stoppedTasks)
		{
			return Terminate(stoppedTasks, (conn, ids, stopped) =>
			{
				BatchTask stored = ReadOne<BatchTask>(conn, SelectTasks + "Id = @p0 AND BatchId = 0 AND" + Unended, batch.InternalId);
				if (stored != null)
				{
					stored.Status = TaskState.Terminated;
					stored.Executor = batch.Executor;
					Write(conn, stored);
					ids.Add(stored.Id);
					foreach (AtomTask atom in Read<AtomTask>(conn, SelectTasks + "BatchId = @p0 AND" + Unended, stored.InternalId))
					{
						Terminate(conn, atom, ids, stopped);
					}
				}
			});
		}

		public List<int> TerminateTask(AtomTask atom, ref List<int> stoppedTasks)
		{
			return Terminate(stoppedTasks, (conn, ids, stopped) =>
			{
				AtomTask stored = ReadOne<AtomTask>(conn, SelectTasks + "Id = @p0 AND" + Unended, atom.InternalId);
				if (stored != null)
				{
					Terminate(conn, stored, ids, stopped);
				}
			});
		}

		private List<int> Terminate(List<int> stoppedTasks, Action<SQLiteConnection, List<int>, List<int>> work)
		{
			List<int> stopped = new List<int>();
			List<int> terminated = Query(conn =>
			{
				List<int> ids = new List<int>();
				work(conn, ids, stopped);
				return ids;
			}, null);
			stoppedTasks.AddRange(stopped);
			return terminated;
		}

		private static void Terminate(SQLiteConnection conn, AtomTask atom, List<int> ids, List<int> stopped)
		{
			atom.Status = TaskState.Terminated;
			Write(conn, atom);
			ids.Add(atom.Id);
			stopped.Add(atom.InternalId);
		}

		public void UpdateTask(AtomTask task)
		{
			Query(conn => { Write(conn, task); return true; }, false);
		}

		/// <summary>
		/// Gives the unended atoms that depend on this one, and those depending on them, the status;
		/// returns their host ids.
		/// </summary>
		public List<int> CancelParentTasks(int taskId, TaskState status)
		{
			return Query(conn =>
			{
				List<int> ids = new List<int>();
				AtomTask atom = ReadOne<AtomTask>(conn, SelectTasks + "Id = @p0", taskId);
				Queue<int> parents = new Queue<int>(atom.Parents);
				while (parents.Count > 0)
				{
					foreach (AtomTask parent in Read<AtomTask>(conn, SelectTasks + "BatchId = @p0 AND HostId = @p1 AND Status <> @p2 AND" + Unended,
						atom.BatchId, parents.Dequeue(), status))
					{
						parent.Status = status;
						Write(conn, parent);
						ids.Add(parent.Id);
						Array.ForEach(parent.Parents, parents.Enqueue);
					}
				}
				return ids;
			}, null);
		}

		/// <summary>
		/// Scheduled batches whose time has come, and their atoms, become Queued.
		/// </summary>
		public List<BatchTask> QueueScheduled()
		{
			return ChangeBatches("BatchId = 0 AND Status = @Scheduled AND (SELECT Scheduled FROM TaskBatches WHERE TaskId = T.Id) <= @p0",
				TaskState.Queued, DateTime.Now.Ticks);
		}

		/// <summary>
		/// The queued atoms of queued batches become Pooled; a batch that runs AfterPrevious waits
		/// while an earlier batch is still queued (not yet finished).
		/// </summary>
		public List<BatchTask> PoolQueued()
		{
			return ChangeBatches("BatchId = 0 AND Status = @Queued AND EXISTS (SELECT 1 FROM Tasks A WHERE A.BatchId = T.Id AND A.Status = @Queued) " +
				"AND ((SELECT AfterPrevious FROM TaskBatches WHERE TaskId = T.Id) = 0 OR NOT EXISTS (SELECT 1 FROM Tasks P WHERE P.BatchId = 0 AND P.Id < T.Id AND P.Status = @Queued))",
				TaskState.Pooled);
		}

		/// <summary>
		/// The batches found become Queued, and their atoms that shared the batch's status become
		/// atomStatus; each batch returns with those atoms.
		/// </summary>
		private List<BatchTask> ChangeBatches(string where, TaskState atomStatus, params object[] values)
		{
			return Query(conn =>
			{
				List<BatchTask> batches = Read<BatchTask>(conn, SelectTasks + where + " ORDER BY Id", values);
				foreach (BatchTask batch in batches)
				{
					batch.Tasks = Read<AtomTask>(conn, SelectTasks + "BatchId = @p0 AND Status = @p1 ORDER BY Id", batch.InternalId, batch.Status).ToArray();
					batch.Status = TaskState.Queued;
					Write(conn, batch);
					foreach (AtomTask atom in batch.Tasks)
					{
						atom.Status = atomStatus;
						Write(conn, atom);
					}
				}
				return batches;
			}, new List<BatchTask>());
		}

		public int GetRunningTaskCount()
		{
			return Query(conn => Convert.ToInt32(Command(conn, "SELECT COUNT(*) FROM Tasks WHERE BatchId <> 0 AND Status = @InProgress").ExecuteScalar()), 0);
		}

		/// <summary>
		/// Pooled atoms whose dependencies (host ids in the same batch) have all ended.
		/// </summary>
		public List<AtomTask> GetFreeTasksFromPool()
		{
			return Query(conn => Read<AtomTask>(conn, SelectTasks + "BatchId <> 0 AND Status = @Pooled ORDER BY Id").FindAll(atom =>
				Array.TrueForAll(atom.Dependencies, id => Convert.ToInt32(Command(conn,
					"SELECT COUNT(*) FROM Tasks WHERE BatchId = @p0 AND HostId = @p1 AND" + Unended, atom.BatchId, id).ExecuteScalar()) == 0)),
				new List<AtomTask>());
		}

		/// <summary>
		/// Queued batches whose atoms have all ended become Completed and are returned.
		/// </summary>
		public List<BatchTask> SyncBatchStatuses(out bool changedBatchList)
		{
			List<BatchTask> finished = Query(conn =>
			{
				List<BatchTask> batches = Read<BatchTask>(conn, SelectTasks + "BatchId = 0 AND Status = @Queued AND NOT EXISTS " +
					"(SELECT 1 FROM Tasks A WHERE A.BatchId = T.Id AND A." + Unended.Trim() + ") ORDER BY Id");
				foreach (BatchTask batch in batches)
				{
					batch.Status = TaskState.Completed;
					Write(conn, batch);
				}
				return batches;
			}, new List<BatchTask>());
			changedBatchList = finished.Count > 0;
			return finished;
		}

		/// <summary>
		/// Stored execution reports not yet delivered to their initiator, carrying the host's Id.
		/// </summary>
		public List<ExecutionReport> ReadNonDeliveredExecutionReports()
		{
			return Query(conn =>
			{
				List<ExecutionReport> reports = new List<ExecutionReport>();
				using (SQLiteDataReader rdr = Command(conn, "SELECT R.Report, T.HostId FROM TaskResults R JOIN Tasks T ON T.Id = R.TaskId WHERE T.Delivered = 0").ExecuteReader())
				{
					while (rdr.Read())
					{
						ExecutionReport report = (ExecutionReport)FromXml(rdr.GetString(0), typeof(ExecutionReport));
						report.Id = rdr.GetInt32(1);
						reports.Add(report);
					}
				}
				return reports;
			}, null);
		}

		public List<CompletionReport> ReadNonDeliveredCompletionReports()
		{
			return Query(conn => Read<BatchTask>(conn, SelectTasks + "BatchId = 0 AND Status = @Completed AND Delivered = 0").ConvertAll(batch =>
			{
				CompletionReport report = new CompletionReport();
				report.Initiator = batch.Creator;
				report.Version = batch.Version;
				report.Status = TaskState.Completed;
				report.Id = batch.Id;
				return report;
			}), null);
		}

		public AtomTask ReadAtom(int taskId)
		{
			return Query(conn => ReadOne<AtomTask>(conn, SelectTasks + "Id = @p0 AND BatchId <> 0", taskId), null);
		}

		public AtomTask ReadAtom(int taskId, Identity creator)
		{
			return Query(conn => ReadOne<AtomTask>(conn, SelectTasks + "HostId = @p0 AND CreatorMachine = @p1 AND CreatorUser = @p2 AND BatchId <> 0 ORDER BY Id DESC",
				taskId, creator.Machine, creator.User), null);
		}

		public BatchTask ReadBatch(int taskId, Identity creator)
		{
			return Query(conn => ReadOne<BatchTask>(conn, SelectTasks + "HostId = @p0 AND CreatorMachine = @p1 AND CreatorUser = @p2 AND BatchId = 0 ORDER BY Id DESC",
				taskId, creator.Machine, creator.User), null);
		}

		/// <summary>
		/// Keeps the atom's last execution report (report.Id is the InternalId) until it is delivered.
		/// </summary>
		public void AddExecutionReport(ExecutionReport report)
		{
			Query(conn => Command(conn, "INSERT OR REPLACE INTO TaskResults(TaskId, Report) VALUES(@p0, @p1); UPDATE Tasks SET Delivered = 0 WHERE Id = @p0",
				report.Id, ToXml(report, typeof(ExecutionReport))).ExecuteNonQuery(), 0);
		}

		public bool IsCancelled(int taskId)
		{
			return Query(conn => Convert.ToInt32(Command(conn, "SELECT COUNT(*) FROM Tasks WHERE Id = @p0 AND Status = @Terminated", taskId).ExecuteScalar()) > 0, false);
		}

		/// <summary>
		/// taskId is the host's id, unique per initiator.
		/// </summary>
		public void MarkReportDelivered(int taskId, Identity taskInitiator)
		{
			Query(conn => Command(conn, "UPDATE Tasks SET Delivered = 1 WHERE HostId = @p0 AND CreatorMachine = @p1 AND CreatorUser = @p2",
				taskId, taskInitiator.Machine, taskInitiator.User).ExecuteNonQuery(), 0);
		}

		/// <summary>
		/// Restore: a terminated batch and its terminated atoms go back to the queue.
		/// </summary>
		public bool RestartTask(Task task)
		{
			return Query(conn =>
			{
				BatchTask stored = ReadOne<BatchTask>(conn, SelectTasks + "Id = @p0 AND BatchId = 0 AND Status = @Terminated", task.InternalId);
				if (stored == null)
				{
					return false;
				}
				foreach (AtomTask atom in Read<AtomTask>(conn, SelectTasks + "BatchId = @p0 AND Status = @Terminated", stored.InternalId))
				{
					atom.Status = TaskState.Queued;
					Write(conn, atom);
				}
				stored.Status = TaskState.Queued;
				stored.Executor = null;
				Write(conn, stored);
				Command(conn, "UPDATE Tasks SET Delivered = 0 WHERE Id = @p0 OR BatchId = @p0", stored.InternalId).ExecuteNonQuery();
				return true;
			}, false);
		}
	}
}
