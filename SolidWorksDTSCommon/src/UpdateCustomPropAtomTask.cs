/*
 * An atom task of type UpdateCustomProperty. It carries working and data directories, the task
 * file's path, name and type, a property count and an array of property tokens, all as serialized
 * members. The copy constructor copies every field declared here on top of the AtomTask base, and
 * Clone relies on it.
 */
using System;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
	[DataContract]
	public class UpdateCustomPropAtomTask : AtomTask
	{
        private string workingDir;
        private string dataDir;
        private string taskFileType;
        private string taskFilePathName;
        private string taskFileName;
        /// <summary>
        /// Exposed as NumOfProps. It is a separate member from the token array, and nothing here
        /// keeps the two consistent.
        /// </summary>
        private int NumOfcustomProp;
        /// <summary>
        /// A new task starts with 50 null slots. DataContractSerializer skips field initializers,
        /// so a received task holds whatever array the message carried.
        /// </summary>
        private String[] CustomPropTokens = new String[50];

		public UpdateCustomPropAtomTask()
		{
		}

        /// <summary>
        /// The copy constructor copies the base fields and every field declared here; the clone
        /// shares the token array.
        /// </summary>
        public UpdateCustomPropAtomTask(UpdateCustomPropAtomTask atom) : base(atom)
        {
            workingDir = atom.workingDir;
            dataDir = atom.dataDir;
            taskFileType = atom.taskFileType;
            taskFilePathName = atom.taskFilePathName;
            taskFileName = atom.taskFileName;
            NumOfcustomProp = atom.NumOfcustomProp;
            // Copies the array reference, so a write through Custom_Prop_Tokens on either task
            // shows on the other.
            CustomPropTokens = atom.CustomPropTokens;
        }

        /// <summary>
        /// Fixed for every instance, not stored, so it survives cloning and serialization without a
        /// field.
        /// </summary>
        public override TaskType Type
        {
            get
            {
                return TaskType.UpdateCustomProperty;
            }
        }

        [DataMember]
        public String DataDir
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
        public int NumOfProps
        {
            get
            {
                return NumOfcustomProp;
            }
            set
            {
                NumOfcustomProp = value;
            }
        }

        [DataMember]
        public String[] Custom_Prop_Tokens
        {
            get
            {
                // Returns the live array, unlike the copying getters in ExecutionReport, so
                // element writes made through it change this task.
                return CustomPropTokens;
            }
            set
            {
                // Keeps the caller's array as given; its length can differ from 50.
                CustomPropTokens = value;
            }
        }

        /// <summary>
        /// Goes through the constructor above, so the clone carries the directories, file names
        /// and property tokens.
        /// </summary>
        public override object Clone()
        {
            return new UpdateCustomPropAtomTask(this);
        }
    }
}
