/*
 * Describes an update task: data and working directories, a task file path and three switches, all
 * kept in auto-properties marked as data members. Type is fixed, and Clone copies through the copy
 * constructor. Names such as dataDir, workingDir and useOldModTimes begin in lower case and are
 * themselves the serialized member names, so renaming them changes the data contract.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class PdmwUpdateAtomTask : AtomTask
    {
        public PdmwUpdateAtomTask()
        {
        }

        /// <summary>
        /// The copy constructor copies the base state and all the auto-properties below.
        /// </summary>
        public PdmwUpdateAtomTask(PdmwUpdateAtomTask atom)
            : base(atom)
        {
            // All six values are strings or bools, so the copy shares no changeable state with the
            // source.
            dataDir = atom.dataDir;
            workingDir = atom.workingDir;
            TaskFilePathName = atom.TaskFilePathName;
            useOldModTimes = atom.useOldModTimes;
            DoReOpenCheck = atom.DoReOpenCheck;
            UpdateLatestOnly = atom.UpdateLatestOnly;
        }

        public override TaskType Type
        {
            get { return TaskType.UpdatePdmworks; }
        }

        [DataMember]
        public string dataDir { get; set; }

        [DataMember]
        public string workingDir { get; set; }

        [DataMember]
        public string TaskFilePathName { get; set; }

        [DataMember]
        public bool useOldModTimes { get; set; }

        [DataMember]
        public bool DoReOpenCheck { get; set; }

        [DataMember]
        public bool UpdateLatestOnly { get; set; }

        public override Object Clone()
        {
            return new PdmwUpdateAtomTask(this);
        }
    }
}
