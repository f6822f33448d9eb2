// Stand-in for the task-scheduler host program (swScheduler.exe): it owns the back-office
// database and drives DTS.dll. It is also the DTS library's short example of a host.
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using DTS;
using SolidWorks.DTS.Common;

namespace swScheduler
{
    static class Program
    {
        const int TimeoutSeconds = 30;

        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: swScheduler distribute FILE... | connected | delete ID... | nettest PATH... | status");
                return 1;
            }
            string source = DTSBackOffice.GetBackOfficeDatabaseSource();
            CreateDatabase(source);
            IDTSApplication app = new DTSClassFactory().GetApplication();
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);

            switch (args[0])
            {
                case "distribute":
                    return Distribute(app, source, rest);
                case "connected":
                    Console.WriteLine(app.IsConnected());
                    return 0;
                case "delete":
                    int[] ids = Array.ConvertAll(rest, Int32.Parse);
                    Console.WriteLine(app.DeleteTasks(ids));
                    return 0;
                case "nettest":
                    return NetworkTest(app, rest);
                case "status":
                    PrintStatus(source);
                    return 0;
            }
            Console.WriteLine("unknown command: " + args[0]);
            return 1;
        }

        /// <summary>
        /// Creates the back-office database from BackOffice.sql beside this program when the file
        /// is missing or empty (a node given this data source makes an empty file when it opens it).
        /// </summary>
        static void CreateDatabase(string source)
        {
            string file = new SQLiteConnectionStringBuilder(source).DataSource;
            if (File.Exists(file) && new FileInfo(file).Length > 0)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            string sql = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BackOffice.sql"));
            using (SQLiteConnection conn = new SQLiteConnection(source))
            {
                conn.Open();
                new SQLiteCommand(sql, conn).ExecuteNonQuery();
            }
            Console.WriteLine("created " + file);
        }

        /// <summary>
        /// One batch with one atom per file. Each atom first gets its TaskListTable row, which the
        /// runner's reports update; the batch's id comes first and its atoms follow it.
        /// </summary>
        static int Distribute(IDTSApplication app, string source, string[] files)
        {
            DTSOptions options = new DTSOptions();
            options.AddOption("BO_CONVERT_ACTIVATE_ALL_CONFIGS", "TRUE");
            options.AddOption("BO_CONVERT_UPDATE_CONVERTED", "TRUE");
            options.AddOption("BO_CONVERT_MISSING_REFS", "FALSE");
            options.AddOption("BO_LOAD_EXTERNAL_REFS", ((int)CommandOptions.DoNotLoadAnyExtRef).ToString());

            DTSBatchTask batch = new DTSBatchTask();
            batch.Type = (int)TaskType.FileConversion;
            batch.Options = options;
            batch.Scheduled = DateTime.Now;
            batch.Timeout = TimeoutSeconds;
            batch.SWVersion = new ProductVersion(DTSBackOffice.GetSWMajor(), 0).ToString();
            batch.DatabaseSource = source;

            using (SQLiteConnection conn = new SQLiteConnection(source))
            {
                conn.Open();
                SQLiteTransaction tr = conn.BeginTransaction();
                batch.Id = Convert.ToInt32(new SQLiteCommand("SELECT IFNULL(MAX(TaskID), 0) + 1 FROM TaskListTable", conn, tr).ExecuteScalar());
                batch.Name = "swScheduler batch " + batch.Id;
                for (int i = 0; i < files.Length; i++)
                {
                    DTSAtomTask atom = new DTSAtomTask();
                    atom.Id = batch.Id + 1 + i;
                    atom.Name = Path.GetFileName(files[i]);
                    atom.Type = (int)TaskType.FileConversion;
                    atom.Options = options;
                    atom.Filename = files[i];
                    SQLiteCommand cmd = new SQLiteCommand("INSERT INTO TaskListTable (TaskID, TaskFileID, Status) VALUES (@id, @id, @status)", conn, tr);
                    cmd.Parameters.AddWithValue("@id", atom.Id);
                    cmd.Parameters.AddWithValue("@status", (int)TaskState.Scheduled);
                    cmd.ExecuteNonQuery();
                    batch.AddAtomTask(atom);
                }
                tr.Commit();
            }

            Console.WriteLine("batch {0} ({1}), atoms {2}..{3}, version {4}", batch.Id, batch.Name, batch.Id + 1, batch.Id + files.Length, batch.SWVersion);
            Console.WriteLine(app.DistributeTask(batch));
            return 0;
        }

        static int NetworkTest(IDTSApplication app, string[] paths)
        {
            IDTSNetworkTest[] results;
            bool ok = app.DoNetworkTest(paths, out results);
            Console.WriteLine(ok);
            if (results == null)
            {
                return 0;
            }
            foreach (IDTSNetworkTest result in results)
            {
                Console.WriteLine("{0}: ping {1}", result.Node, result.Ping);
                Console.WriteLine("  succeeded: " + String.Join(", ", result.GetSucceededPaths()));
                Console.WriteLine("  failed:    " + String.Join(", ", result.GetFailedPaths()));
            }
            return 0;
        }

        /// <summary>
        /// Status holds what the last report wrote: a TaskState value from status and completion
        /// reports, a TaskResult value from execution reports.
        /// </summary>
        static void PrintStatus(string source)
        {
            using (SQLiteConnection conn = new SQLiteConnection(source))
            {
                conn.Open();
                Console.WriteLine("TaskID\tStatus\tComputer\tStarted\tFinished");
                SQLiteDataReader rdr = new SQLiteCommand("SELECT TaskID, Status, ComputerName, ActStartTime, FinishTime FROM TaskListTable ORDER BY TaskID", conn).ExecuteReader();
                while (rdr.Read())
                {
                    Console.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", rdr[0], rdr[1], rdr[2], rdr[3], rdr[4]);
                }
                rdr.Close();
                rdr = new SQLiteCommand("SELECT TaskID, TaskLog FROM TaskLogTable ORDER BY TaskID, TaskLogNumber", conn).ExecuteReader();
                while (rdr.Read())
                {
                    Console.WriteLine("warning {0}: {1}", rdr[0], rdr[1]);
                }
                rdr.Close();
            }
        }
    }
}
