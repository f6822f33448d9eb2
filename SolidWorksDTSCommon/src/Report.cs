/*
 * Base data contract for the reports exchanged between services, carrying who started the task,
 * who ran it, a product version and the task state. KnownType lets the serializer accept
 * StatusReport, ExecutionReport and CompletionReport where a Report is declared; a new subclass
 * sent that way needs its own entry here.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    [KnownType(typeof(StatusReport))]
    [KnownType(typeof(ExecutionReport))]
    [KnownType(typeof(CompletionReport))]
    public abstract class Report
    {
        private Identity                        initiator;
        private Identity                        executor;
        private ProductVersion                  version;
        private TaskState                       status;

        #region Public properties
        [DataMember]
        public Identity Initiator
        {
            get { return initiator; }
            set { initiator = value; }
        }

        [DataMember]
        public Identity Executor
        {
            get { return executor; }
            set { executor = value; }
        }

        [DataMember]
        public ProductVersion Version
        {
            get { return version; }
            set { version = value; }
        }

        [DataMember]
        public TaskState Status
        {
            get { return status; }
            set { status = value; }
        }
        #endregion
    }
}
