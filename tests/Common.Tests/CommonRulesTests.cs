/*
 * Unit tests for loading service ports from the settings file, atom task graph edits and cloning,
 * data contract round trips, case-insensitive identities, version parsing and the ping power
 * tasks. The port tests overwrite the settings file beside the running assembly and restore it
 * afterwards. They also read the static DTSSettings.Ports table, which every test in the process
 * shares, so the assembly attribute below turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using SolidWorks.DTS.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolidWorks.DTS.Common.Tests
{
    public class PortTests
    {
        static string ConfigPath
        {
            get { return Path.Combine(DTSSettings.RunningPath, DTSSettings.SettingsFilename); }
        }

        /// <summary>
        /// Reads the shipped file before overwriting it, then writes a ports element around the
        /// given inner XML and loads it. The finally block puts the original back even when
        /// LoadPorts throws. The returned flag is LoadPorts's own, and the static Ports table keeps
        /// what that load produced after the file is restored, which is what callers assert on.
        /// </summary>
        static bool LoadWith(string ports)
        {
            string shipped = File.ReadAllText(ConfigPath);
            try
            {
                File.WriteAllText(ConfigPath, "<ports>" + ports + "</ports>");
                return DTSSettings.LoadPorts();
            }
            finally
            {
                File.WriteAllText(ConfigPath, shipped);
            }
        }

        [Fact]
        public void ShippedFileGivesTheThreeDefaultPorts()
        {
            Assert.True(DTSSettings.LoadPorts());
            Assert.Equal(16162, DTSSettings.Ports[DTSSettings.ServiceNameTask].PortNumber);
            Assert.Equal(16163, DTSSettings.Ports[DTSSettings.ServiceNameNode].PortNumber);
            Assert.Equal(16164, DTSSettings.Ports[DTSSettings.ServiceNameRunner].PortNumber);
        }

        [Fact]
        public void MissingServiceFallsBackToItsDefaultAndFails()
        {
            // RunnerService is left out, so the load reports false. The two listed ports are kept,
            // and the missing entry is marked NotFound but still holds its default 16164.
            Assert.False(LoadWith("<port name=\"NodeService\">20000</port><port name=\"TaskService\">20001</port>"));
            Assert.Equal(20000, DTSSettings.Ports[DTSSettings.ServiceNameNode].PortNumber);
            Assert.Equal(PortState.NotFound, DTSSettings.Ports[DTSSettings.ServiceNameRunner].PortState);
            Assert.Equal(16164, DTSSettings.Ports[DTSSettings.ServiceNameRunner].PortNumber);
        }

        [Fact]
        public void OutOfRangePortsTakeTheirOwnServiceDefault()
        {
            // 80 and 60000 are both rejected, and each falls back to its own service's default
            // (Node 16163, Task 16162) rather than to one shared number. The in-range 20002 stays
            // Valid, and a single bad port is enough for false.
            Assert.False(LoadWith("<port name=\"NodeService\">80</port><port name=\"TaskService\">60000</port><port name=\"RunnerService\">20002</port>"));
            Assert.Equal(16163, DTSSettings.Ports[DTSSettings.ServiceNameNode].PortNumber);
            Assert.Equal(16162, DTSSettings.Ports[DTSSettings.ServiceNameTask].PortNumber);
            Assert.Equal(PortState.InvalidRange, DTSSettings.Ports[DTSSettings.ServiceNameTask].PortState);
            Assert.Equal(PortState.Valid, DTSSettings.Ports[DTSSettings.ServiceNameRunner].PortState);
        }

        [Fact]
        public void UnreadableFileKeepsPortsReadBeforeTheError()
        {
            // The non-numeric value makes the load fail partway: the Node port read before it
            // keeps 20000, and the Task entry ends up NotFound.
            Assert.False(LoadWith("<port name=\"NodeService\">20000</port><port name=\"TaskService\">abc</port>"));
            Assert.Equal(20000, DTSSettings.Ports[DTSSettings.ServiceNameNode].PortNumber);
            Assert.Equal(PortState.NotFound, DTSSettings.Ports[DTSSettings.ServiceNameTask].PortState);
        }
    }

    public class TaskDataTests
    {
        [Fact]
        public void AtomGraphEditsRemoveOneReferenceAndCopiesKeepTheGraph()
        {
            ConversionAtomTask atom = new ConversionAtomTask();
            atom.Dependencies = new int[] { 1, 2, 1 };
            atom.Parents = new int[] { 7 };
            // RemoveChildRef drops only the first matching 1 from { 1, 2, 1 }, leaving { 2, 1 };
            // removing parent 9, which is absent, leaves Parents as it was.
            atom.RemoveChildRef(1);
            atom.RemoveParentRef(9);
            atom.DisableAddins = true;

            ConversionAtomTask copy = (ConversionAtomTask)atom.Clone();
            Assert.Equal(new int[] { 2, 1 }, copy.Dependencies);
            Assert.Equal(new int[] { 7 }, copy.Parents);
            Assert.Equal(TaskType.FileConversion, copy.Type);
            Assert.True(copy.DisableAddins);
            // Edits on the copy must not reach the original, so Clone has to give the copy its own
            // Dependencies and Parents arrays.
            copy.RemoveChildRef(2);
            copy.RemoveParentRef(7);
            Assert.Equal(new int[] { 2, 1 }, atom.Dependencies);
            Assert.Equal(new int[] { 7 }, atom.Parents);
        }

        /// <summary>
        /// Gives each setting a non-default value, so a clone that drops it shows a difference.
        /// Non-primitive, non-string types get a new instance, which needs a public parameterless
        /// constructor.
        /// </summary>
        static object Sample(Type type, string name)
        {
            if (type == typeof(string)) return name;
            if (type == typeof(bool)) return true;
            if (type == typeof(double)) return 0.5;
            if (type == typeof(string[])) return new string[] { name };
            if (type.IsPrimitive) return Convert.ChangeType(7, type);
            return Activator.CreateInstance(type);
        }

        [Fact]
        public void ClonesOfEveryAtomKindCarryItsOwnSettings()
        {
            // Covers every concrete AtomTask subclass in the assembly, so a new atom kind is
            // checked as soon as it exists. Each one must have a public parameterless constructor.
            foreach (Type type in typeof(AtomTask).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(AtomTask)) && !t.IsAbstract))
            {
                AtomTask atom = (AtomTask)Activator.CreateInstance(type);
                // DeclaredOnly limits the check to writable public properties that the subclass
                // itself declares; base AtomTask properties are left to the other tests.
                PropertyInfo[] settings = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanWrite).ToArray();
                foreach (PropertyInfo p in settings) p.SetValue(atom, Sample(p.PropertyType, p.Name));
                object copy = atom.Clone();
                // object.Equals falls back to reference equality for arrays and for types without
                // their own Equals, so such a setting passes only when the copy holds the same
                // instance. The message names the type and property that differed.
                foreach (PropertyInfo p in settings) Assert.True(Equals(p.GetValue(atom), p.GetValue(copy)), type.Name + "." + p.Name);
            }
            Assert.Equal(TaskType.RNDR_Anim_File, new RenderAnimationFileAtomTask().Type);
        }

        [Fact]
        public void ImportOptionsTravelWithTheTask()
        {
            ImportFilesAtomTask atom = new ImportFilesAtomTask();
            atom.ImportFilesOptions = new ImportFilesOptions();
            atom.ImportFilesOptions.OutputFolderPath = "out";
            DataContractSerializer serializer = new DataContractSerializer(typeof(ImportFilesAtomTask));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, atom);
            stream.Position = 0;
            Assert.Equal("out", ((ImportFilesAtomTask)serializer.ReadObject(stream)).ImportFilesOptions.OutputFolderPath);
        }

        [Fact]
        public void IdentitiesMatchIgnoringCase()
        {
            Dictionary<Identity, int> seen = new Dictionary<Identity, int>();
            seen[new Identity("Node1", "Alice")] = 1;
            // The dictionary lookup goes through GetHashCode and Equals, so both must ignore case
            // in machine and user alike for this key to be found.
            Assert.True(seen.ContainsKey(new Identity("NODE1", "alice")));
            Assert.False(new Identity("Node1", "Alice").Equals(new Identity("Node2", "Alice")));
            Assert.True(new Identity().Equals(new Identity()));
        }

        [Fact]
        public void VersionParsesMajorDotMinorOnly()
        {
            ProductVersion version = new ProductVersion("27.3");
            Assert.Equal(27, version.Major);
            Assert.Equal(3, version.Minor);
            Assert.Equal("27.3", version.ToString());
            // A version needs both parts: "27" alone throws ArgumentOutOfRangeException, and a
            // non-numeric major part throws FormatException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ProductVersion("27"));
            Assert.Throws<FormatException>(() => new ProductVersion("x.1"));
        }
    }

    public class PowerTaskTests
    {
        [Fact]
        public void PingReturnsTheNodeState()
        {
            Node node = new Node();
            node.Status = NodeState.Processing;
            PingPowerTask ping = new PingPowerTask();
            ping.Execute(node);
            Assert.Equal(NodeState.Processing, ((PingPowerTask)ping.Clone()).Status);
        }

        [Fact]
        public void FolderPingSucceedsOnlyOnWritableShares()
        {
            string share = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(share);
            try
            {
                Node node = new Node();
                node.Machine = "node1";
                PingFolderPowerTask test = new PingFolderPowerTask();
                // Index 0 is a UNC form built from the temp path: for /tmp/x, Trim and Replace
                // give tmp\x, so the path becomes \\tmp\x. Index 1 is the plain local path, and
                // index 2 names a host that does not exist. Failed holds the indices of the
                // failing paths, and the test expects 1 and 2.
                test.Paths = new string[] { "\\\\" + share.Trim('/').Replace('/', '\\'), share, "\\\\nohost\\noshare" };
                test.Execute(node);
                Assert.Equal("node1", test.Node);
                Assert.Equal(new int[] { 1, 2 }, test.Failed);
                // The probe must leave no file behind in the folder it tested.
                Assert.Empty(Directory.GetFiles(share));
            }
            finally
            {
                Directory.Delete(share, true);
            }
        }

        [Fact]
        public void FolderPingOfNoPathsFailsNone()
        {
            PingFolderPowerTask test = new PingFolderPowerTask();
            test.Execute(new Node());
            // With Paths never set, Failed must be an empty array rather than null, since
            // Assert.Empty throws on null.
            Assert.Empty(test.Failed);
        }
    }
}
