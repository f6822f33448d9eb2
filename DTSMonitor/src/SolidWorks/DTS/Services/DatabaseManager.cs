/*
 * Reads and writes a SQLite task database, opening a new connection for each operation and closing
 * it in a finally block. The static WorkingDirectory and StartupMode properties read and update
 * row 1 of RegistryTable in the back office database and swallow every error. The instance report
 * writers update TaskListTable, TaskLogTable and TaskResultTable in the data source chosen at
 * construction, log any exception and return false. CompactCoordinatorDB checks the coordinator
 * file's size against a registry limit and, when it is reached, calls RemoveTasks to purge the
 * oldest completed batches and shrink the file.
 */
using System;
using System.IO;

#pragma warning disable CS8602, CS8604

namespace SolidWorks.DTS.Services
{
	using System;
	using System.Collections.Generic;
	using System.Data.SQLite;
	using global::DTS;
	using SolidWorks.DTS.Common;

	/// <summary>
	/// Handles all of the queries for interfacing with the back office database.
	/// </summary>
	public partial class DatabaseManager
	{
		// For writing to the log file.
		private Log log;

		//This is the full path to the database
		private string dataSource;

		//This is the constructor to use.
		public DatabaseManager(Log log)
		{
			// Unlike the other constructor, the back office source is used exactly as returned,
			// without the Enlist setting being changed.
			this.dataSource = DTSBackOffice.GetBackOfficeDatabaseSource();
			this.log = log;
		}

		//Uses the given data source instead of the back office database.
		public DatabaseManager(string dataSource, Log log)
		{
			// Mono's WCF leaves a never-completed ambient transaction on threads that open channels;
			// a connection enlisted in it would never commit.
			SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder(dataSource);
			builder.Enlist = false;
			// The stored value is the builder's rebuilt connection string, which now includes
			// Enlist=False, so every connection the report writers open stays out of any ambient
			// transaction.
			this.dataSource = builder.ConnectionString;
			this.log = log;
		}

		/// <summary>
		/// Any failure while opening or querying is swallowed, and a missing row, a NULL or an
		/// empty WorkingDir all fall back to the system temp path, so the getter never returns null
		/// or empty.
		/// </summary>
		public static string WorkingDirectory
		{
			get
			{
				SQLiteConnection conn = new SQLiteConnection(DTSBackOffice.GetBackOfficeDatabaseSource());
				string str = null;
				try
				{
					if (conn != null)
					{
						conn.Open();
						SQLiteDataReader rdr = new SQLiteCommand("SELECT WorkingDir FROM RegistryTable WHERE RegistryId = 1", conn).ExecuteReader();
						if (rdr.Read() && !rdr.IsDBNull(0))
						{
							str = rdr.GetValue(0).ToString();
						}
						rdr.Close();
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					conn.Close();
				}
				if (string.IsNullOrEmpty(str))
				{
					return Path.GetTempPath();
				}
				return str;
			}
			set
			{
				SQLiteConnection conn = new SQLiteConnection(DTSBackOffice.GetBackOfficeDatabaseSource());
				try
				{
					if (conn != null)
					{
						conn.Open();
						// A null value makes this ToString call throw, the catch swallows the
						// exception, and nothing is written.
						string dir = value.ToString();
						SQLiteCommand cmd = new SQLiteCommand("UPDATE RegistryTable SET WorkingDir = @dir WHERE RegistryId = 1", conn);
						cmd.Parameters.AddWithValue("@dir", dir);
						cmd.ExecuteNonQuery();
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					conn.Close();
				}
			}
		}
		/// <summary>
		/// A parse failure or any database error gives 0. The number is cast to the enum without a
		/// range check, so a stored 7 comes back as (StartupMode)7 even if no member has that
		/// value.
		/// </summary>
		public static SolidWorks.DTS.Common.StartupMode StartupMode
		{
			get
			{
				SQLiteConnection conn = new SQLiteConnection(DTSBackOffice.GetBackOfficeDatabaseSource());
				int mode = 0;
				try
				{
					if (conn != null)
					{
						conn.Open();
						SQLiteDataReader rdr = new SQLiteCommand("SELECT StartupMode FROM RegistryTable WHERE RegistryId = 1", conn).ExecuteReader();
						if (rdr.Read() && !rdr.IsDBNull(0))
						{
							mode = int.Parse(rdr.GetValue(0).ToString());
						}
						rdr.Close();
					}
				}
				catch (Exception)
				{
					mode = 0;
				}
				finally
				{
					conn.Close();
				}
				return (StartupMode)mode;
			}
			set
			{
				SQLiteConnection conn = new SQLiteConnection(DTSBackOffice.GetBackOfficeDatabaseSource());
				try
				{
					if (conn != null)
					{
						conn.Open();
						// The enum is turned into its integer digits, and those digits go straight
						// into the SQL text rather than into a parameter.
						string mode = Convert.ToInt32(value).ToString();
						SQLiteCommand cmd = new SQLiteCommand(string.Format("UPDATE RegistryTable SET StartupMode ={0} WHERE RegistryId = 1", mode), conn);
						cmd.ExecuteNonQuery();
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Sets Status and ComputerName on every task id in report.Joined inside one transaction,
		/// so either all of the rows change or none do. An empty Joined list commits nothing and
		/// returns true. Any exception is logged and rolled back, and the method returns false.
		/// </summary>
		public bool WriteStatusReport(StatusReport report)
		{
			SQLiteConnection conn;
			SQLiteTransaction tr = null;

			conn = new SQLiteConnection(dataSource);
			try
			{

				conn.Open();
				tr = conn.BeginTransaction();
				foreach (int taskId in report.Joined)
				{
					string status = Convert.ToInt32(report.Status).ToString();
					string executorName;
					string taskIdText = taskId.ToString();
					if (report.Executor != null)
					{
						executorName = report.Executor.Machine.ToString();
					}
					else
					{
						// DBNull.Value.ToString() is an empty string, so with no executor
						// ComputerName is set to "" and not to SQL NULL.
						executorName = DBNull.Value.ToString();
					}
					SQLiteCommand cmd = new SQLiteCommand(string.Format("UPDATE TaskListTable SET Status = {0}, ComputerName = @computerName WHERE TaskID = {1}", status, taskIdText), conn, tr);
					cmd.Parameters.AddWithValue("@computerName", executorName);
					cmd.ExecuteNonQuery();
				}
				tr.Commit();
				conn.Close();
			}
			catch (Exception exc)
			{
				log.WriteError(exc);
				if (tr != null)
				{
					tr.Rollback();
				}
				return false;
			}
			finally
			{
				conn.Close();
			}
			return true;
		}

		/// <summary>
		/// Runs in one transaction: it updates the task row, finds its TaskFileID, replaces the
		/// task's log rows with the warnings, and replaces the result rows for that task and file
		/// with one row per configuration and one row per drawing sheet. A failure anywhere rolls
		/// back all of it.
		/// </summary>
		public bool WriteExecutionReport(ExecutionReport report)
		{
			SQLiteConnection conn;
			SQLiteTransaction tr = null;

			conn = new SQLiteConnection(dataSource);
			try
			{
				conn.Open();
				tr = conn.BeginTransaction();

				int taskFileId;
				int taskResultNumber;

				//Update the task list table.
				string status = Convert.ToInt32(report.Result).ToString();
				string executorName;
				if (report.Executor != null)
				{
					executorName = report.Executor.Machine.ToString();
				}
				else
				{
					executorName = DBNull.Value.ToString();
				}
				string finishTime = report.Finished.ToString();
				string startTime = report.Started.ToString();
				string taskId = report.Id.ToString();
				SQLiteCommand cmd = new SQLiteCommand(string.Format("UPDATE TaskListTable SET Status = {0}, ComputerName = @computerName, FinishTime = @finishTime, ActStartTime = @startTime WHERE TaskId = {1}", status, taskId), conn, tr);
				cmd.Parameters.AddWithValue("@computerName", executorName);
				cmd.Parameters.AddWithValue("@finishTime", finishTime);
				cmd.Parameters.AddWithValue("@startTime", startTime);
				cmd.ExecuteNonQuery();

				//Look up the file id of the task.
				object taskfileid = new SQLiteCommand(string.Format("SELECT TaskFileID FROM TaskListTable WHERE TaskID = {0}", report.Id.ToString()), conn, tr).ExecuteScalar();
				// ExecuteScalar returns null when no TaskListTable row matches, and the result
				// rows are then keyed with FileID 0.
				if (taskfileid == null)
				{
					taskFileId = 0;
				}
				else
				{
					taskFileId = Convert.ToInt32(taskfileid);
				}

				// This counter numbers the log rows from 1 for each call. For example, three
				// warnings become TaskLogNumber 1, 2 and 3.
				taskResultNumber = 0;


				//Task log.
				cmd = new SQLiteCommand(string.Format("DELETE FROM TaskLogTable WHERE TaskID = {0}", report.Id.ToString()), conn, tr);
				cmd.ExecuteNonQuery();
				foreach (string warning in report.Warnings)
				{
					string taskId1 = report.Id.ToString();
					string taskLogNumber;
					string taskLogTypeId;
					string message;

					taskLogNumber = (++taskResultNumber).ToString();
					taskLogTypeId = 1.ToString();
					message = warning.ToString();
					cmd = new SQLiteCommand(string.Format("INSERT INTO TaskLogTable(TaskID, TaskLogNumber, TaskLogTypeID, TaskLog) VALUES({0}, {1}, {2}, @message)", taskId1, taskLogNumber, taskLogTypeId), conn, tr);
					cmd.Parameters.AddWithValue("@message", message);
					cmd.ExecuteNonQuery();
				}
				// The delete is keyed by both task and file id, so result rows for this task
				// stored under another FileID stay in place.
				cmd = new SQLiteCommand(string.Format("DELETE FROM TaskResultTable WHERE TaskID = {0} AND FileID = {1}", report.Id.ToString(), taskFileId.ToString()), conn, tr);
				cmd.ExecuteNonQuery();


				foreach (ModelConfigData mcd in report.ModelConfigData)
				{
					// Truncating to 50 characters changes the caller's ModelConfigData object too,
					// not just the value that is inserted.
					if (mcd.Configuration.Length > 50)
					{
						mcd.Configuration = mcd.Configuration.Substring(0, 50);
					}
					string taskId1 = report.Id.ToString();
					string fileId = taskFileId.ToString();
					string configurationName = mcd.Configuration.ToString();
					string drawingSheetName = DBNull.Value.ToString();
					string featureCount = mcd.Features.ToString();
					string failedFeatureList = mcd.FailedFeatures.ToString();
					string edgeCount = mcd.Edges.ToString();
					string bmpPath = DBNull.Value.ToString();

					cmd = new SQLiteCommand(string.Format("INSERT INTO TaskResultTable(TaskID, FileID, ConfigurationName, DrawingSheetName, FeatureCount, FailedFeatureList, MassProperty1, MassProperty2, MassProperty3, MassProperty4, MassProperty5, MassProperty6, MassProperty7, MassProperty8, MassProperty9, MassProperty10, MassProperty11, MassProperty12, EdgeCount, DrwSheetBMPPathName) VALUES({0}, {1}, @configurationName, @drawingSheetName, {2}, @failedFeatureList, @massProperty1, @massProperty2, @massProperty3, @massProperty4, @massProperty5, @massProperty6, @massProperty7, @massProperty8, @massProperty9, @massProperty10, @massProperty11, @massProperty12, {3}, @bmpPath)", taskId1, fileId, featureCount, edgeCount), conn, tr);
					cmd.Parameters.AddWithValue("@configurationName", configurationName);
					cmd.Parameters.AddWithValue("@drawingSheetName", drawingSheetName);
					cmd.Parameters.AddWithValue("@failedFeatureList", failedFeatureList);
					cmd.Parameters.AddWithValue("@bmpPath", bmpPath);
					// Reads MassProperties[0] to [11], so each configuration needs at least 12
					// values. Fewer values throw, and the whole report is rolled back.
					for (int i = 0; i < 12; i++)
					{
						cmd.Parameters.AddWithValue("@massProperty" + (i + 1), mcd.MassProperties[i]);
					}
					cmd.ExecuteNonQuery();
				}
				foreach (DrawingSheetData dsd in report.DrawingSheetData)
				{
					if (dsd.Sheet.Length > 50)
					{
						dsd.Sheet = dsd.Sheet.Substring(0, 50);
					}

					string taskId1 = report.Id.ToString();
					string fileId = taskFileId.ToString();
					// The configuration name is an empty string passed as a parameter, so it is
					// stored as "" rather than NULL.
					string configurationName = DBNull.Value.ToString();
					string drawingSheetName = dsd.Sheet.ToString();
					string featureCount = dsd.Features.ToString();
					string failedFeatureList = dsd.FailedFeatures.ToString();
					// This is the literal SQL keyword NULL placed into the query text, so
					// EdgeCount is stored as NULL. The twelve mass-property "NULL" arguments work
					// the same way.
					string edgeCount = "NULL";
					string bmpPath = dsd.BitmapPath.ToString();

					cmd = new SQLiteCommand(string.Format("INSERT INTO TaskResultTable(TaskID, FileID, ConfigurationName, DrawingSheetName, FeatureCount, FailedFeatureList, MassProperty1, MassProperty2, MassProperty3, MassProperty4, MassProperty5, MassProperty6, MassProperty7, MassProperty8, MassProperty9, MassProperty10, MassProperty11, MassProperty12, EdgeCount, DrwSheetBMPPathName) VALUES({0}, {1}, @configurationName, @drawingSheetName, {2}, @failedFeatureList, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, @bmpPath)", taskId1, fileId, featureCount, "NULL", "NULL", "NULL", "NULL", "NULL", "NULL", "NULL", "NULL", "NULL", "NULL", "NULL", "NULL", edgeCount), conn, tr);
					cmd.Parameters.AddWithValue("@configurationName", configurationName);
					cmd.Parameters.AddWithValue("@drawingSheetName", drawingSheetName);
					cmd.Parameters.AddWithValue("@failedFeatureList", failedFeatureList);
					cmd.Parameters.AddWithValue("@bmpPath", bmpPath);
					cmd.ExecuteNonQuery();

				}
				tr.Commit();
				conn.Close();
			}
			catch (Exception exc)
			{
				log.WriteError(exc);
				if (tr != null)
				{
					tr.Rollback();
				}

				//Report failure due to a database error.
				return false;
			}
			finally
			{
				conn.Close();
			}
			return true;
		}

		/// <summary>
		/// A single UPDATE with no transaction that sets only Status and FinishTime. ComputerName
		/// and ActStartTime stay as they are. Errors are logged and the method returns false.
		/// </summary>
		public bool WriteCompletionReport(CompletionReport report)
		{
			string status = Convert.ToInt32(report.Status).ToString();
			string finishTime = report.Finished.ToString();
			string taskId = report.Id.ToString();
			string finishQuery = string.Format("UPDATE TaskListTable SET Status = {0}, FinishTime = @finishTime WHERE TaskId = {1}", status, taskId);

			SQLiteConnection conn = new SQLiteConnection(dataSource);
			try
			{
				conn.Open();
				SQLiteCommand cmd = new SQLiteCommand(finishQuery, conn);
				cmd.Parameters.AddWithValue("@finishTime", finishTime);
				cmd.ExecuteNonQuery();
				conn.Close();
			}
			catch (Exception e)
			{
				log.WriteError(e);
				return false;
			}
			finally
			{
				conn.Close();
			}
			return true;
		}

		/// <summary>
		/// Returns true when the database file already exists or was copied into place. The source
		/// is DatabaseName in the directory of the executing assembly, and its target directory is
		/// created first if needed. Any failure returns false.
		/// </summary>
		public static bool EnsureCoordinatorDBExistence()
		{
			string dbPath = SolidWorks.DTS.Common.DTSSettings.DatabaseLocation;

			//If the database does not exist, we should copy it from our installation folder into the appdata folder
			if (!File.Exists(dbPath))
			{
				try
				{
					FileInfo appFI = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
					FileInfo dbFI = new FileInfo(dbPath);
					if (!Directory.Exists(dbFI.DirectoryName))
					{
						Directory.CreateDirectory(dbFI.DirectoryName);
					}
					// File.Copy is called without overwrite, so a file that appears at dbPath
					// after the existence check makes the copy throw, and the method returns
					// false.
					File.Copy(Path.Combine(appFI.DirectoryName, SolidWorks.DTS.Common.DTSSettings.DatabaseName), dbPath);
				}
				catch(Exception)
				{
					return false;
				}
			}
			return true;
		}//EnsureCoordinatorDBExistence

		/// <summary>
		/// Deletes the oldest fifth of finished batches, ordered by id, with all their child rows, in
		/// one transaction, then compacts the file.
		/// </summary>
		public static bool RemoveTasks(string source)
		{
			//Get the list of tasks
			string stateDone = Convert.ToInt32(TaskState.Completed).ToString();
			// Only completed batches are listed, in ascending Id order, so the front of the list
			// holds the lowest ids.
			string tasksQuery = string.Format("SELECT Id FROM TaskBatches B, Tasks T WHERE B.TaskId = T.Id AND Status = {0} ORDER BY Id", stateDone);
			SQLiteConnection conn = new SQLiteConnection(source);
			SQLiteCommand cmd = new SQLiteCommand(tasksQuery, conn);

			//Collections of taskIds to delete
			List<int> tasks = new List<int>();

			try
			{
				conn.Open();
				SQLiteDataReader rdr = cmd.ExecuteReader();
				while(rdr.Read())
				{
					tasks.Add(rdr.GetInt32(0));
				}
				rdr.Close();

				//Select 20% of the Ids
				int lastSet = tasks.Count * 20 / 100;
				int numberToRemove = tasks.Count - lastSet;
				tasks.RemoveRange(lastSet, numberToRemove);

				if (tasks.Count == 0)
				{
					return false;
				}

				//Purge those tasks, all or none
				SQLiteTransaction tr = conn.BeginTransaction();
				// For each batch, child rows (results, logs, references, atoms, the batch row) are
				// deleted before the task rows they point to. The final delete removes the batch's
				// own Tasks row along with every task whose BatchId refers to it.
				foreach(int id in tasks)
				{
					// First query and remove results
					cmd = new SQLiteCommand(string.Format("DELETE FROM TaskResults WHERE TaskId IN (SELECT Id FROM Tasks T WHERE T.BatchId = {0})", id.ToString()), conn);
					cmd.ExecuteNonQuery();
					// Remove Logs
					cmd = new SQLiteCommand(string.Format("DELETE FROM TaskLogs WHERE TaskId IN (SELECT Id FROM Tasks T WHERE T.BatchId = {0})", id.ToString()), conn);
					cmd.ExecuteNonQuery();
					// Remove References
					cmd = new SQLiteCommand(string.Format("DELETE FROM TaskReferences WHERE TaskId IN (SELECT Id FROM Tasks T WHERE T.BatchId = {0})", id.ToString()), conn);
					cmd.ExecuteNonQuery();
					//Remove Atoms
					cmd = new SQLiteCommand(string.Format("DELETE FROM TaskAtoms WHERE BatchId = {0}", id.ToString()), conn);
					cmd.ExecuteNonQuery();
					//Remove Batches
					cmd = new SQLiteCommand(string.Format("DELETE FROM TaskBatches WHERE TaskId = {0}", id.ToString()), conn);
					cmd.ExecuteNonQuery();
					//Remove Tasks
					cmd = new SQLiteCommand(string.Format("DELETE FROM Tasks WHERE Id = {0} OR BatchId = {1}", id.ToString(), id.ToString()), conn);
					cmd.ExecuteNonQuery();
				}
				// SQLite does not allow VACUUM inside a transaction, so it has to follow the
				// commit.
				tr.Commit();
				// The freed pages are given back, so the file shrinks.
				new SQLiteCommand("VACUUM", conn).ExecuteNonQuery();
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				conn.Close();
			}
			return true;
		}

		/// <summary>
		/// Measures the coordinator file in whole megabytes, with integer division. For example,
		/// 1,572,864 bytes count as 1 MB. Purging starts once that figure reaches the registry
		/// task-log size limit, which defaults to 1000.
		/// </summary>
		public static void CompactCoordinatorDB()
		{
			string sourceDB = SolidWorks.DTS.Common.DTSSettings.DatabaseLocation;
			// Enlist=False keeps the purge connection out of any ambient transaction, and
			// FailIfMissing=false lets SQLite open the path without requiring an existing file.
			string connectionString = String.Format("Data Source={0};Pooling=true;FailIfMissing=false;Enlist=False", sourceDB);

			FileInfo fi = new FileInfo(sourceDB);
			int dbFileSize = Convert.ToInt32(fi.Length / 1024 / 1024);
			int maxDBSize = Convert.ToInt32(DTSRegistry.GetValue(DTSRegistry.GetCurrentUserGeneral(false), DTSRegistry.RegTaskLogSize, 1000));
			if (dbFileSize >= maxDBSize)
			{
				// The boolean result is discarded, so a failed or empty purge is not reported to
				// the caller.
				RemoveTasks(connectionString);
			}

		} //Compact CoordinatorDB
	}//end class   	
}//end namespace
