/*
 * Holds the inputs for one design-checking task: source file details, a report folder, a standards
 * string with a count, and two flags. One flag adds the report to the design binder and the other
 * auto-corrects failures. Properties pass values straight through as data-contract members, with
 * no validation. Clone relies on the copy constructor to duplicate every field.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class DesignCheckerAtomTask : AtomTask
    {
        private string workingDir;
        private string dataDir;
        private string taskFileType;
        private string taskFilePathName;
        private string taskFileName;
        private string reportFolderPathName;
        private string inputStandardStr;
        private bool addReportToDesignBinderFlag;
        private bool autoCorrectAllFailuresFlag;
        /// <summary>
        /// Zero by default. Nothing here ties this count to the content of inputStandardStr, so the
        /// two must be kept consistent by whoever sets them.
        /// </summary>
        private int standardFileCount;


        public DesignCheckerAtomTask()
            : base()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="atom">The object to copy from.</param>
        public DesignCheckerAtomTask(DesignCheckerAtomTask atom) : base(atom)
        {
            // Copies all ten fields, including standardFileCount. Strings are shared by reference
            // but cannot be changed in place.
            workingDir = atom.workingDir;
            dataDir = atom.dataDir;
            taskFileType = atom.taskFileType;
            taskFilePathName = atom.taskFilePathName;
            taskFileName = atom.taskFileName;
            reportFolderPathName = atom.reportFolderPathName;
            inputStandardStr = atom.inputStandardStr;
            addReportToDesignBinderFlag = atom.addReportToDesignBinderFlag;
            autoCorrectAllFailuresFlag = atom.autoCorrectAllFailuresFlag;
            standardFileCount = atom.standardFileCount;
        }

        /// <summary>
        /// The type of this task.
        /// </summary>
        public override TaskType Type
        {
            // Computed rather than backed by a field, and carries no DataMember attribute, so the
            // value comes from the class and not from serialized data.
            get { return TaskType.DesignChecker; }
        }

        /// <summary>
        /// Defined before the properties, but it works like the other task classes: a full field
        /// copy typed as object.
        /// </summary>
        public override object Clone()
        {
            return new DesignCheckerAtomTask(this);
        }

        [DataMember]
        public string WorkingDir
        {
            get { return workingDir; }
            set { workingDir = value; }
        }

        [DataMember]
        public string TaskFileName
        {
            get { return taskFileName; }
            set { taskFileName = value; }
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

        [DataMember]
        public string ReportFolderPathName
        {
            get { return reportFolderPathName; }
            set { reportFolderPathName = value; }
        }

        [DataMember]
        public bool AddReportToDesignBinderFlag
        {
            get { return addReportToDesignBinderFlag; }
            set { addReportToDesignBinderFlag = value; }
        }

        [DataMember]
        public bool AutoCorrectAllFailuresFlag
        {
            get { return autoCorrectAllFailuresFlag; }
            set { autoCorrectAllFailuresFlag = value; }
        }

        /// <summary>
        /// The setter stores any int it is given, including zero or negative values.
        /// </summary>
        [DataMember]
        public int StandardFileCount
        {
            get { return standardFileCount; }
            set { standardFileCount = value; }
        }

        [DataMember]
        public string InputStandardStr
        {
            get { return inputStandardStr; }
            set { inputStandardStr = value; }
        }
    }
}
