/*
 * Probes folders from one node. For each entry of Paths it tries to create and then delete a
 * GUID-named file, and it records the index of each path that fails in Failed. It sets Ping to the
 * mean milliseconds per path, and Node to the machine name. Clone copies these results through the
 * array properties, so the copy's lists are separate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.IO;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class PingFolderPowerTask : PowerTask
    {
        private List<string> paths;
        private List<int> failed;
        private string node;

        public PingFolderPowerTask()
        {
            paths = new List<string>();
            failed = new List<int>();
        }

        [DataMember]
        public string[] Paths
        {
            get { return paths.ToArray(); }
            set { paths = new List<string>(value); }
        }

        [DataMember]
        public int[] Failed
        {
            get { return failed.ToArray(); }
            set { failed = new List<int>(value); }
        }

        [DataMember]
        public string Node
        {
            get { return node; }
            set { node = value; }
        }

        // Execute ping folder test: Each path is checked to see if it is writable
        public override void Execute(Node node)
        {
            this.node = node.Machine;
            // Ping holds the start tick first and the elapsed time after the loop; 3 paths in 90
            // ms give 30, and integer division drops any remainder.
            Ping = Environment.TickCount;            

            for (int i = 0; i < paths.Count; ++i)
            {
                string filename = Guid.NewGuid().ToString();
                string file = Path.Combine(paths[i], filename);

                try
                {
                    // A path that is not absolute makes Uri throw and lands in the catch; a local
                    // or drive-letter path is not UNC and is counted as failed without being
                    // touched.
                    var uri = new Uri(file);
                    if (uri.IsUnc)
                    {
                        // DeleteOnClose removes the probe file when the empty using block disposes
                        // the stream.
                        using (File.Create(file, 1, FileOptions.DeleteOnClose)) { }
                    }
                    else 
                    {
                        failed.Add(i);
                    }
                }
                catch (Exception)
                {
                    failed.Add(i);
                }
            }

            Ping = Environment.TickCount - Ping;
            if (paths.Count > 0)
            {
                Ping /= paths.Count;
            }
        }

        public override PowerTask Clone()
        {
            return new PingFolderPowerTask() { Ping = this.Ping, Paths = this.Paths, Node = this.Node, Failed = this.Failed};
        }
    }
}
