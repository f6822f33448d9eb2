/*
 * An atom task whose Type is UpdateFiles, like UpdateFilesAtomTask, so code that branches on Type
 * alone can't tell the two apart and must check the class. It carries working and data
 * directories, the task file's path, name, type and folder, an output folder path and an
 * output-to-original-folder flag, each through a DataMember property.
 */
using System;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
	[DataContract]
	public class UpdateFilesCWTask : AtomTask
	{
        private string workingDir;
        private string dataDir;
        private string taskFileType;
        private string taskFilePathName;
        private string taskFileName;
        private bool saveToOriginalFolderFlag;
        private string taskFileDir;
        private String outputFolderPath;

		/// <summary>
		/// Leaves every string null and the flag false; DataContractSerializer also skips this
		/// constructor, so received values come only from the message.
		/// </summary>
		public UpdateFilesCWTask()
		{
		}

        /// <summary>
        /// The base fields, the paths, the folders and the output flag are copied.
        /// </summary>
        public UpdateFilesCWTask(UpdateFilesCWTask atom) : base(atom)
        {
            // Strings are immutable and the flag is a value, so these plain assignments give the
            // copy independent fields.
            workingDir = atom.workingDir;
            dataDir = atom.dataDir;
            taskFileType = atom.taskFileType;
            taskFilePathName = atom.taskFilePathName;
            taskFileName = atom.taskFileName;
            saveToOriginalFolderFlag = atom.saveToOriginalFolderFlag;
            taskFileDir = atom.taskFileDir;
            outputFolderPath = atom.outputFolderPath;
        }

        /// <summary>
        /// Identical to UpdateFilesAtomTask.Type, so this value can't separate the two classes.
        /// </summary>
        public override TaskType Type
        {
            get
            {
                return TaskType.UpdateFiles;
            }
        }

        [DataMember]
        public String TaskFileType
        {
            get
            {
                return taskFileType;
            }
            set
            {
                taskFileType = value;
            }
        }

        [DataMember]
        public String WorkingDir
        {
            get
            {
                return workingDir;
            }
            set
            {
                workingDir = value;
            }
        }
        
        [DataMember]
        public String TaskFilePathName
        {
            get
            {
                return taskFilePathName;
            }
            set
            {
                taskFilePathName = value;
            }
        }

        [DataMember]
        public String TaskFileName
        {
            get
            {
                return taskFileName;
            }
            set
            {
                taskFileName = value;
            }
        }

        /// <summary>
        /// Serialized as TaskDataDir, the property name, while the field is dataDir;
        /// UpdateFilesAtomTask sends its directory as DataDir.
        /// </summary>
        [DataMember]
        public String TaskDataDir
        {
            get
            {
                return dataDir;
            }
            set
            {
                dataDir = value;
            }
        }

        /// <summary>
        /// Serialized as TaskFileDir. The copy constructor carries it, so clones keep the same
        /// folder.
        /// </summary>
        [DataMember]
        public String TaskFileDir
        {
            get
            {
                return taskFileDir;
            }
            set
            {
                taskFileDir = value;
            }
        }

        /// <summary>
        /// Serialized under the property name OutPutFolderPath, not the field name
        /// outputFolderPath.
        /// </summary>
        [DataMember]
        public String OutPutFolderPath
        {
            get
            {
                return outputFolderPath;
            }
            set
            {
                outputFolderPath = value;
            }
        }

        /// <summary>
        /// Wraps saveToOriginalFolderFlag but goes on the wire as OutPutToOriginalFolderFlag, since
        /// DataMember without a Name uses the property name.
        /// </summary>
        [DataMember]
        public bool OutPutToOriginalFolderFlag
        {
            get
            {
                return saveToOriginalFolderFlag;
            }
            set
            {
                saveToOriginalFolderFlag = value;
            }
        }

        /// <summary>
        /// The clone comes from the copy constructor, so it keeps all of the task's state.
        /// </summary>
        public override object Clone()
        {
            return new UpdateFilesCWTask(this);
        }
    }
}
