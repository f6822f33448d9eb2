/*
 * Holds the four path and type settings for one task that reports Convert_FHLR_Views. They are
 * exposed as data-contract properties with no validation, and Clone duplicates the task through
 * the copy constructor.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class createHighQualityViewsAtomTask : AtomTask
    {
        private string workingDir;
        private string dataDir;
        private string taskFileType;
        private string taskFilePathName;


        public createHighQualityViewsAtomTask()
            : base()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="atom">The object to copy from.</param>
        public createHighQualityViewsAtomTask(createHighQualityViewsAtomTask atom) : base(atom)
        {
            // Copies all four fields. Any field added to the class needs a line here for Clone to
            // keep it.
            workingDir = atom.workingDir;
            dataDir = atom.dataDir;
            taskFileType = atom.taskFileType;
            taskFilePathName = atom.taskFilePathName;
        }

        /// <summary>
        /// The type of this task.
        /// </summary>
        public override TaskType Type
        {
            get { return TaskType.Convert_FHLR_Views; }
        }

        [DataMember]
        public string DataDir
        {
            get { return dataDir; }
            set { dataDir = value; }
        }

        [DataMember]
        public string WorkingDir
        {
            get { return workingDir; }
            set { workingDir = value; }
        }

        [DataMember]
        public string TaskFilePathName
        {
            get { return taskFilePathName; }
            set { taskFilePathName = value; }
        }

        [DataMember]
        public string TaskFileType
        {
            get { return taskFileType; }
            set { taskFileType = value; }
        }
        /// <summary>
        /// Returns a separate instance, so edits to the clone leave this task unchanged.
        /// </summary>
        public override object Clone()
        {
            return new createHighQualityViewsAtomTask(this);
        }
    }
}
