using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// Data is carried by the auto-properties and the inherited members.
    /// </summary>
    [DataContract]
    public class UpdateFilesAtomTask : AtomTask
    {
        public UpdateFilesAtomTask()
        {
        }

        /// <summary>
        /// DataDir and bRebuildAllFeatures are not copied, so Clone resets them.
        /// </summary>
        public UpdateFilesAtomTask(UpdateFilesAtomTask atom) : base(atom)
        {
        }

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
