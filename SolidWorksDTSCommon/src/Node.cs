/*
 * Describes one node as a serializable record: its state, user, machine name, memory size, CPU
 * core count and architecture, a coordinator flag, a current task number and a quarantine value.
 * Several property names differ from their fields, for example User for username and SizeRAM for
 * ramSize. The property names are what appear in the serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class Node
    {
        /// <summary>
        /// Not set by the constructor, so a new Node starts at NodeState's default value.
        /// </summary>
        private NodeState status;
        private String username;
        private String computerName;
        private Double ramSize;
        private Int32 cpuCores;
        private ComputerArchitecture cpuArchitecture;
        private Boolean coordinator;
        private Int32 currentTask;
        /// <summary>
        /// A plain Int32 with no checks here, so it holds whatever value a caller stores.
        /// </summary>
        private Int32 quarantine;

        public Node()
        {
            // Setting these to 0 matches the field defaults. The serializer skips this
            // constructor, so a deserialized node keeps the values that were sent.
            currentTask = 0;
            quarantine = 0;
        }

        [DataMember]
        public NodeState Status
        {
            get { return status; }
            set { status = value; }
        }

        [DataMember]
        public Int32 CurrentTask
        {
            get { return currentTask; }
            set { currentTask = value; }
        }

        [DataMember]
        public String User
        {
            get { return username; }
            set { username = value; }
        }

        [DataMember]
        public String Machine
        {
            get { return computerName; }
            set { computerName = value; }
        }

        [DataMember]
        public Int32 CoresCPU
        {
            get { return cpuCores; }
            set { cpuCores = value; }
        }

        [DataMember]
        public ComputerArchitecture ArchitectureCPU
        {
            get { return cpuArchitecture; }
            set { cpuArchitecture = value; }
        }

        [DataMember]
        public Double SizeRAM
        {
            get { return ramSize; }
            set { ramSize = value; }
        }

        [DataMember]
        public Boolean Coordinator
        {
            get { return coordinator; }
            set { coordinator = value; }
        }

        [DataMember]
        public Int32 Quarantine
        {
            get { return quarantine; }
            set { quarantine = value; }
        }
    }
}
