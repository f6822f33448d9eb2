/*
 * Base for small node tasks: Execute runs against a Node, and Ping is the one serialized value
 * they share. KnownType lets the serializer accept both listed subclasses where a PowerTask is
 * declared.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    [KnownType(typeof(PingPowerTask))]
    [KnownType(typeof(PingFolderPowerTask))]
    public abstract class PowerTask
    {
        private int ping;

        #region Public methods
        public abstract void Execute(Node node);
        public abstract PowerTask Clone();
        #endregion

        #region Public properties
        [DataMember]
        public int Ping
        {
            get { return ping; }
            set { ping = value; }
        }
        #endregion
    }
}
