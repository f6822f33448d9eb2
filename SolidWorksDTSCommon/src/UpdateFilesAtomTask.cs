/*
 * An UpdateFiles atom task that adds a data directory and a rebuild flag as serialized
 * auto-properties. Clone is built on the copy constructor. Both values are immutable or plain, so
 * the clone's values are independent of the original's.
 */
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class UpdateFilesAtomTask : AtomTask
    {
        public UpdateFilesAtomTask()
        {
        }

        /// <summary>
        /// DataDir and bRebuildAllFeatures are copied with the base state.
        /// </summary>
        public UpdateFilesAtomTask(UpdateFilesAtomTask atom) : base(atom)
        {
            DataDir = atom.DataDir;
            bRebuildAllFeatures = atom.bRebuildAllFeatures;
        }

        /// <summary>
        /// Returns the same value as UpdateFilesCWTask.Type.
        /// </summary>
        public override TaskType Type
        {
            get
            {
                return TaskType.UpdateFiles;
            }
        }
        [DataMember]
        public string DataDir { get; set; }

        [DataMember]
        public bool bRebuildAllFeatures { get; set; }

        public override object Clone()
        {
            return new UpdateFilesAtomTask(this);
        }
    }
}
