/*
 * Holds the settings for one drawing-creation task as a data contract: paths, file names, a
 * drawing template name and an output-folder choice. Each value is stored exactly as set, with no
 * checks. Type reports Create_Drawings, and Clone builds a field-by-field copy through the copy
 * constructor, so the copy can be edited without touching the original.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class CreateDrawingsAtomTask : AtomTask
    {
        private string workingDir;
        private string dataDir;
        private string taskFileType;
        private string taskFilePathName;
        private string drwTemplateFileName;
        private string taskFileName;
        private bool saveToOriginalFolderFlag;
        private string taskFileDir;
        private string outputFolderPath;


        /// <summary>
        /// DataContractSerializer does not run constructors, so deserialized values arrive only
        /// through the DataMember properties. When built here, every string is null and
        /// SaveToOriginalFolderFlag is false.
        /// </summary>
        public CreateDrawingsAtomTask()
            : base()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="atom">The object to copy from.</param>
        public CreateDrawingsAtomTask(CreateDrawingsAtomTask atom) : base(atom)
        {
            // Copies all nine fields. Strings are shared by reference but cannot be changed in
            // place, so a later setter call on either object leaves the other unchanged. A field
            // added to this class must also be copied here, or Clone will drop it.
            workingDir = atom.workingDir;
            dataDir = atom.dataDir;
            taskFileType = atom.taskFileType;
            taskFilePathName = atom.taskFilePathName;
            drwTemplateFileName = atom.drwTemplateFileName;
            taskFileName = atom.taskFileName;
            saveToOriginalFolderFlag = atom.saveToOriginalFolderFlag;
            taskFileDir = atom.taskFileDir;
            outputFolderPath = atom.outputFolderPath;
        }

        /// <summary>
        /// The type of this task.
        /// </summary>
        public override TaskType Type
        {
            get { return TaskType.Create_Drawings; }
        }

        /// <summary>
        /// Each DataMember property is serialized under its property name, not under the private
        /// field name.
        /// </summary>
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
        public string DrawingTemplateFileName
        {
            get { return drwTemplateFileName; }
            set { drwTemplateFileName = value; }
        }

        [DataMember]
        public string TaskFileType
        {
            get { return taskFileType; }
            set { taskFileType = value; }
        }

        [DataMember]
        public string TaskFileDir
        {
            get { return taskFileDir; }
            set { taskFileDir = value; }
        }

        [DataMember]
        public string OutputFolderPath
        {
            get { return outputFolderPath; }
            set { outputFolderPath = value; }
        }

        /// <summary>
        /// Stored separately from OutputFolderPath; nothing here checks the two values against each
        /// other.
        /// </summary>
        [DataMember]
        public bool SaveToOriginalFolderFlag
        {
            get { return saveToOriginalFolderFlag; }
            set { saveToOriginalFolderFlag = value; }
        }

        /// <summary>
        /// The result is typed object, so it must be cast to reach the drawing-specific properties.
        /// </summary>
        public override object Clone()
        {
            return new CreateDrawingsAtomTask(this);
        }
    }
}
