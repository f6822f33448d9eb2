/*
 * Integration tests for the runner service around one shared Runner fixture, created once for the
 * "runner" collection. The fixture points XDG_CONFIG_HOME at a temporary folder and shifts every
 * configured port by 20000. It then opens the service host, connects a proxy, creates two SQLite
 * back-office files and registers them as data sources per version. Each test stamps a report with
 * Sent, sends it through the proxy, and reads the databases back with Exec. Parallelization is
 * disabled for the whole assembly, and all tests share the same fixture and files, so a test can
 * see rows written by the tests that ran before it.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Xml;
using DTS;
using SolidWorks.DTS.Common;
using SolidWorks.DTS.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Monitor.Tests
{
    /// <summary>
    /// A callback that ignores every notification; it exists only to be passed to
    /// RunnerServiceProxy.Create.
    /// </summary>
    public class Callback : IRunnerServiceCallback
    {
        public void OnTaskStarted(AtomTask task) { }
        public void OnTaskFinished() { }
        public void OnBatchStarted() { }
        public void OnBatchFinished() { }
        public void OnConnectionEstablished() { }
        public void OnConnectionLost() { }
        public void OnStateChanged(NodeState state) { }
        public void OnRefresh() { }
    }

    /// <summary>
    /// The node's RunnerService hosted as DTSMonitor hosts it, on ports 20000 above the configured
    /// ones (nothing answers on the coordinator's), with user "alice" connected to that silent
    /// coordinator and her data sources for 27.0 (Db) and 26.0 (OtherDb). Application data goes to
    /// a temporary folder.
    /// </summary>
    public class Runner : IDisposable
    {
        /// <summary>
        /// A hyphen-free GUID gives each fixture its own folder under the temp path.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "MonitorTests" + Guid.NewGuid().ToString("N"));
        public readonly ServiceHost Host;
        public readonly RunnerServiceProxy Proxy;
        public readonly string Db, OtherDb;

        public Runner()
        {
            Directory.CreateDirectory(Folder);
            // This is set before any settings are loaded, so the service's configuration files,
            // including the DataSources.xml that one test reads, are written below Folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            DTSSettings.LoadPorts();
            // The shift runs after LoadPorts and before the host and proxy are built; for example,
            // 8000 becomes 28000.
            foreach (Port port in DTSSettings.Ports.Values) port.PortNumber += 20000;
            Host = ServiceHost<RunnerService, IRunnerService>.GetServiceHost(ServiceType.Runner);
            Host.Open();
            Proxy = RunnerServiceProxy.Create(new Callback());
            // Nothing answers: the connection is refused, yet the node is set up.
            Assert.False(Proxy.ConnectTo("alice", "localhost"));
            Db = MakeBackOffice("a.db");
            OtherDb = MakeBackOffice("b.db");
            // Order matters: 27.0 is first mapped to OtherDb and then to Db, so the tests expect
            // 27.0 to resolve to Db. The user ends up with two sources, 27.0 and 26.0.
            Proxy.AddDataSource("Data Source=" + OtherDb, "27.0");
            Proxy.AddDataSource("Data Source=" + Db, "27.0");
            Proxy.AddDataSource("Data Source=" + OtherDb, "26.0");
        }

        public string MakeBackOffice(string name)
        {
            string file = Path.Combine(Folder, name);
            // Path.Combine returns name unchanged when name is absolute, as in the startup-mode
            // test, so the parent folder is created explicitly.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Creates the three tables the runner writes, plus tasks 1, 2 and 3 with file ids 7, 8
            // and 9 and status 0. The execution test relies on task 2 having file id 8.
            Exec(file, "CREATE TABLE TaskListTable (TaskID INTEGER PRIMARY KEY, TaskFileID INTEGER, Status INTEGER, ComputerName TEXT, ActStartTime TEXT, FinishTime TEXT);"
                + "CREATE TABLE TaskLogTable (TaskID INTEGER, TaskLogNumber INTEGER, TaskLogTypeID INTEGER, TaskLog TEXT);"
                + "CREATE TABLE TaskResultTable (TaskID INTEGER, FileID INTEGER, ConfigurationName TEXT, DrawingSheetName TEXT, FeatureCount INTEGER, FailedFeatureList TEXT,"
                + " MassProperty1 REAL, MassProperty2 REAL, MassProperty3 REAL, MassProperty4 REAL, MassProperty5 REAL, MassProperty6 REAL, MassProperty7 REAL,"
                + " MassProperty8 REAL, MassProperty9 REAL, MassProperty10 REAL, MassProperty11 REAL, MassProperty12 REAL, EdgeCount INTEGER, DrwSheetBMPPathName TEXT);"
                + "INSERT INTO TaskListTable VALUES (1, 7, 0, NULL, NULL, NULL), (2, 8, 0, NULL, NULL, NULL), (3, 9, 0, NULL, NULL, NULL);");
            return file;
        }

        public static object Exec(string file, string sql)
        {
            // Enlist=False keeps the connection out of any ambient transaction.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file + ";Enlist=False"))
            {
                conn.Open();
                // ExecuteScalar runs every statement and returns the first column of the first
                // row, or null if there is none. SQLite integers come back as long, which is why
                // the assertions compare with values such as 2L.
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Sets the initiator to this machine's name (or to machine when given) with the test user,
        /// sets a fixed worker as executor, and defaults the version to 27.0 so the report resolves
        /// to Db. It returns the same report so calls can be chained.
        /// </summary>
        public T Sent<T>(T report, string machine = null) where T : Report
        {
            report.Initiator = new Identity(machine ?? DTSSettings.MachineName, "alice");
            report.Executor = new Identity("worker", "bob");
            if (report.Version == null) report.Version = new ProductVersion(27, 0);
            return report;
        }

        public void Dispose()
        {
            // The proxy is aborted before its host closes, and the data folder is then deleted
            // with everything in it.
            Proxy.Abort();
            Host.Close();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("runner")]
    public class RunnerCollection : ICollectionFixture<Runner> { }

    [Collection("runner")]
    public class RunnerTests
    {
        private readonly Runner runner;
        public RunnerTests(Runner runner) { this.runner = runner; }

        [Fact]
        public void DataSourcesAreKeptPerUserAndVersionInDataSourcesXml()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(runner.Folder, "SolidWorks", "DTS", "DataSources.xml"));
            Assert.Equal("Data Source=" + runner.Db, doc.SelectSingleNode("/datasources/user[@name='alice']/source[@version='27.0']").InnerText);
            // Two entries show that a repeated version replaces the earlier source instead of
            // adding a second one.
            Assert.Equal(2, doc.SelectNodes("/datasources/user[@name='alice']/source").Count);

            // A restarted runner reads them back: the report goes to the database of its user and version only.
            RunnerService restarted = new RunnerService();
            string source;
            Assert.True(restarted.GetDataSource(runner.Sent(new StatusReport()), out source));
            Assert.Equal("Data Source=" + runner.Db, source);
            // No source was registered for 25.0, so the lookup fails.
            Assert.False(restarted.GetDataSource(runner.Sent(new StatusReport { Version = new ProductVersion(25, 0) }), out source));
            restarted.Dispose();
        }

        [Fact]
        public void ReportOfAnotherInitiatorIsRefused()
        {
            // Captures all three statuses, for example "0,0,0" on a fresh fixture, so any change
            // made by the refused report would show up.
            object before = Runner.Exec(runner.Db, "SELECT group_concat(Status) FROM TaskListTable");
            // User and version match, but the initiator's machine is not this machine, so the
            // report must be refused.
            Assert.False(runner.Proxy.Report(runner.Sent(new StatusReport { Status = TaskState.Failed, Joined = new[] { 1, 2, 3 } }, "othermachine")));
            Assert.Equal(before, Runner.Exec(runner.Db, "SELECT group_concat(Status) FROM TaskListTable"));
        }

        [Fact]
        public void StatusReportMarksEveryJoinedTask()
        {
            Assert.True(runner.Proxy.Report(runner.Sent(new StatusReport { Status = TaskState.InProgress, Joined = new[] { 1, 2 } })));
            // Both joined tasks get the reported status and the executor's machine name. OtherDb,
            // which is also registered, must stay untouched.
            Assert.Equal(2L, Runner.Exec(runner.Db, string.Format("SELECT COUNT(*) FROM TaskListTable WHERE Status = {0} AND ComputerName = 'worker'", (int)TaskState.InProgress)));
            Assert.Equal(0L, Runner.Exec(runner.OtherDb, "SELECT COUNT(*) FROM TaskListTable WHERE ComputerName IS NOT NULL"));
        }

        [Fact]
        public void StatusReportIsWrittenAfterTheStartupModeIsReadFromTheSameDatabase()
        {
            // The node's own back-office database, which a run reads its startup mode from, becomes her data source for 26.0.
            string file = runner.MakeBackOffice(new SQLiteConnectionStringBuilder(DTSBackOffice.GetBackOfficeDatabaseSource()).DataSource);
            Runner.Exec(file, "CREATE TABLE RegistryTable (RegistryId INTEGER, WorkingDir TEXT, StartupMode INTEGER); INSERT INTO RegistryTable VALUES (1, NULL, 1);");
            // This registration replaces OtherDb as the 26.0 source.
            runner.Proxy.AddDataSource("Data Source=" + file, "26.0");
            Assert.Equal(StartupMode.NormalActive, DatabaseManager.StartupMode);
            // A 26.0 report now resolves to the same file that the startup mode was just read
            // from.
            Assert.True(runner.Proxy.Report(runner.Sent(new StatusReport { Status = TaskState.InProgress, Joined = new[] { 1 }, Version = new ProductVersion(26, 0) })));
        }

        [Fact]
        public void ExecutionReportWritesResultWarningsAndModelData()
        {
            // Task 2 has file id 8, which the result-row check below filters on.
            ExecutionReport report = runner.Sent(new ExecutionReport { Id = 2, Result = TaskResult.CompletedWithWarning, Started = DateTime.Now, Finished = DateTime.Now });
            report.AddWarning("w1");
            report.AddWarning("w2");
            report.ModelConfigData = new[] { new ModelConfigData { Configuration = "Default", Features = 4, FailedFeatures = "", Edges = 9 } };
            Assert.True(runner.Proxy.Report(report));
            Assert.Equal((long)(int)TaskResult.CompletedWithWarning, Runner.Exec(runner.Db, "SELECT Status FROM TaskListTable WHERE TaskID = 2"));
            // Warnings are stored as log rows, and ordering by TaskLogNumber returns them in the
            // order they were added.
            Assert.Equal("w1|w2", Runner.Exec(runner.Db, "SELECT group_concat(TaskLog, '|') FROM (SELECT TaskLog FROM TaskLogTable WHERE TaskID = 2 ORDER BY TaskLogNumber)"));
            Assert.Equal(9L, Runner.Exec(runner.Db, "SELECT EdgeCount FROM TaskResultTable WHERE TaskID = 2 AND FileID = 8 AND ConfigurationName = 'Default'"));

            // A result row that cannot be written rolls the whole report back.
            report.Result = TaskResult.Failed;
            // The existing comment calls this row unwritable. Afterwards, task 2 must keep its
            // earlier status and its single result row.
            report.ModelConfigData = new[] { new ModelConfigData { Configuration = "Short", FailedFeatures = "", MassProperties = new double[3] } };
            Assert.False(runner.Proxy.Report(report));
            Assert.Equal((long)(int)TaskResult.CompletedWithWarning, Runner.Exec(runner.Db, "SELECT Status FROM TaskListTable WHERE TaskID = 2"));
            Assert.Equal(1L, Runner.Exec(runner.Db, "SELECT COUNT(*) FROM TaskResultTable WHERE TaskID = 2"));
        }

        [Fact]
        public void MassPropertiesAreWrittenOnAMachineWithDecimalCommas()
        {
            ExecutionReport report = runner.Sent(new ExecutionReport { Id = 1, Result = TaskResult.Succeeded, Started = DateTime.Now, Finished = DateTime.Now });
            report.ModelConfigData = new[] { new ModelConfigData { Configuration = "Mass", FailedFeatures = "" } };
            // This relies on a new ModelConfigData already holding a MassProperties array.
            report.ModelConfigData[0].MassProperties[0] = 2.5;
            // Under de-DE, 2.5 is formatted as "2,5", yet the stored value must read back as the
            // number 2.5. The finally block clears the default culture so later tests are
            // unaffected.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try { Assert.True(runner.Proxy.Report(report)); }
            finally { CultureInfo.DefaultThreadCurrentCulture = null; }
            Assert.Equal(2.5, Runner.Exec(runner.Db, "SELECT MassProperty1 FROM TaskResultTable WHERE TaskID = 1"));
        }

        [Fact]
        public void RemoveTasksPurgesTheOldestFifthOfCompletedBatchesWithTheirRows()
        {
            string file = Path.Combine(runner.Folder, "DTS.db");
            // Six completed tasks: 1 to 5 in batch 0 and 6 in batch 1. There are batch rows 1 to
            // 5, and child rows exist only for task 6.
            Runner.Exec(file, "CREATE TABLE Tasks (Id INTEGER PRIMARY KEY, BatchId INTEGER, Status INTEGER); CREATE TABLE TaskBatches (TaskId INTEGER PRIMARY KEY);"
                + " CREATE TABLE TaskAtoms (TaskId INTEGER, BatchId INTEGER); CREATE TABLE TaskResults (TaskId INTEGER); CREATE TABLE TaskLogs (TaskId INTEGER); CREATE TABLE TaskReferences (TaskId INTEGER);"
                + string.Format(" INSERT INTO Tasks VALUES (1, 0, {0}), (2, 0, {0}), (3, 0, {0}), (4, 0, {0}), (5, 0, {0}), (6, 1, {0});", (int)TaskState.Completed)
                + " INSERT INTO TaskBatches VALUES (1), (2), (3), (4), (5); INSERT INTO TaskAtoms VALUES (6, 1);"
                + " INSERT INTO TaskResults VALUES (6); INSERT INTO TaskLogs VALUES (6); INSERT INTO TaskReferences VALUES (6);");
            Assert.True(DatabaseManager.RemoveTasks("Data Source=" + file + ";Enlist=False"));
            // The test expects tasks 1 and 6 to be removed and tasks 2 to 5 to be kept.
            Assert.Equal("2,3,4,5", Runner.Exec(file, "SELECT group_concat(Id) FROM Tasks"));
            // Every child row belonged to task 6, so all four tables must end up empty.
            Assert.Equal(0L, Runner.Exec(file, "SELECT (SELECT COUNT(*) FROM TaskAtoms) + (SELECT COUNT(*) FROM TaskResults) + (SELECT COUNT(*) FROM TaskLogs) + (SELECT COUNT(*) FROM TaskReferences)"));
        }

        [Fact]
        public void CompletionReportSetsStatusAndFinishTime()
        {
            DateTime finished = new DateTime(2026, 1, 2, 3, 4, 5);
            Assert.True(runner.Proxy.Report(runner.Sent(new CompletionReport { Id = 3, Status = TaskState.Completed, Finished = finished })));
            Assert.Equal((long)(int)TaskState.Completed, Runner.Exec(runner.Db, "SELECT Status FROM TaskListTable WHERE TaskID = 3"));
            // FinishTime is compared with DateTime.ToString in the current culture, the same text
            // the test expects the runner to store.
            Assert.Equal(finished.ToString(), Runner.Exec(runner.Db, "SELECT FinishTime FROM TaskListTable WHERE TaskID = 3"));
        }
    }
}
