/*
 * Reports a node's state: Execute copies the node's Status, and Clone keeps that status but resets
 * Ping to 0.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class PingPowerTask : PowerTask
    {
        NodeState status;

        [DataMember]
        public NodeState Status
        {
            get { return status; }
            set { status = value; }
        }

        public override void Execute(Node node)
        {
            status = node.Status;   
        }

        public override PowerTask Clone()
        {
            return new PingPowerTask() { status = this.status, Ping = 0};
        }
    }
}
