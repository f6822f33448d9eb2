/*
 * An atom task of type UpdateCosmosWorks. Its serialized members are the task file type, working
 * directory, task file path and name, an add-in id string and the studies to run. The copy
 * constructor assigns every field declared here after the AtomTask base, and Clone returns a task
 * built that way. All these fields are strings or a bool, so the copy's values are independent of
 * the source's.
 */
using System;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class UpdateSimulationAtomTask : AtomTask
    {
        private string workingDir;
        private string dataDir;
        private String taskFileType;
        private string taskFilePathName;
        private String drwTemplateFileName;
        private string taskFileName;
        private bool saveToOriginalFolderFlag;
        private string taskFileDir;
        private String outputFolderPath;
        private String CLSID_COSMOSWORKSADDIN;
        private String studiesToRun;

        public UpdateSimulationAtomTask()
        {
        }

        /// <summary>
        /// The base fields and every simulation-specific value are copied.
        /// </summary>
        public UpdateSimulationAtomTask(UpdateSimulationAtomTask atom) : base(atom)
        {
            workingDir = atom.workingDir;
            dataDir = atom.dataDir;
            taskFileType = atom.taskFileType;
            taskFilePathName = atom.taskFilePathName;
            drwTemplateFileName = atom.drwTemplateFileName;
            taskFileName = atom.taskFileName;
            saveToOriginalFolderFlag = atom.saveToOriginalFolderFlag;
            taskFileDir = atom.taskFileDir;
            outputFolderPath = atom.outputFolderPath;
            CLSID_COSMOSWORKSADDIN = atom.CLSID_COSMOSWORKSADDIN;
            studiesToRun = atom.studiesToRun;
        }

        /// <summary>
        /// Fixed for every instance, so clones and received tasks report the same type without
        /// storing it.
        /// </summary>
        public override TaskType Type
        {
            get
            {
                return TaskType.UpdateCosmosWorks;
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
        /// Serialized as TaskCosmosWorksAddin, the property name; the field name
        /// CLSID_COSMOSWORKSADDIN doesn't appear on the wire.
        /// </summary>
        [DataMember]
        public String TaskCosmosWorksAddin
        {
            get
            {
                return CLSID_COSMOSWORKSADDIN;
            }
            set
            {
                CLSID_COSMOSWORKSADDIN = value;
            }
        }

        /// <summary>
        /// A single string sent as-is; nothing here parses or checks its content.
        /// </summary>
        [DataMember]
        public String TaskStudiesToRun
        {
            get
            {
                return studiesToRun;
            }
            set
            {
                studiesToRun = value;
            }
        }

        public override object Clone()
        {
            return new UpdateSimulationAtomTask(this);
        }
    }
}
