/*
 * The abstract serializable base for tasks. It holds status, creator and executor identities,
 * product version, two ids, name, start time, options and timeout. Because of the KnownType
 * attributes, DataContractSerializer can send a BatchTask or AtomTask where a Task is declared, as
 * in ITaskService.UpdateTask. Subclasses build clones on the copy constructor.
 */
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    [KnownType(typeof(BatchTask))]
    [KnownType(typeof(AtomTask))]
    public abstract class Task
    {
        TaskState status;
        Identity creator = null;
        Identity executor = null;
        ProductVersion version = null;
        int id;
        int internalId;

        string name;
        System.DateTime started;
        Options options;
        int timeout;

        /// <summary>
        /// A new task starts as TaskState.None with timeout 3600, and creator, executor and version
        /// stay null. DataContractSerializer doesn't run this constructor, so a received task gets
        /// its values only from the message.
        /// </summary>
        public Task()
        {
            status = TaskState.None;
            name = null;
            id = 0;
            timeout = 3600;
        }

        /// <summary>
        /// Assigns fields one by one from the source. The ProductVersion instance is shared, not
        /// duplicated, so changing Major on one task changes it on the copy too.
        /// </summary>
        public Task(Task task)
        {
            status = task.status;
            creator = task.creator;
            executor = task.executor;
            version = task.version;
            id = task.id;
            name = task.name;
            started = task.started;
            options = task.options;
            timeout = task.timeout;
        }

        [DataMember]
        public Identity Creator
        {
            get
            {
                return creator;
            }
            set
            {
                creator = value;
            }
        }

        [DataMember]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [DataMember]
        public int InternalId
        {
            get
            {
                return internalId;
            }
            set
            {
                internalId = value;
            }
        }

        [DataMember]
        public TaskState Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [DataMember]
        public System.DateTime Started
        {
            get
            {
                return started;
            }
            set
            {
                started = value;
            }
        }

        [DataMember]
        public Options Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
            }
        }

        [DataMember]
        public ProductVersion Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        [DataMember]
        public Identity Executor
        {
            get
            {
                return executor;
            }
            set
            {
                executor = value;
            }
        }

        /// <summary>
        /// Set to 3600 by the parameterless constructor; the copy constructor carries the source's
        /// value.
        /// </summary>
        [DataMember]
        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }
    }
}
