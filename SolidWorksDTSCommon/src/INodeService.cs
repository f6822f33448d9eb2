/*
 * The WCF contract for listing, connecting, updating, disconnecting and quarantining nodes by
 * machine. UpdateNode and Disconnect are one-way, so callers get no reply or fault. RequestNodes
 * hands back the total node count through an out parameter.
 */
using System.ServiceModel;

namespace SolidWorks.DTS.Common
{
    [ServiceContract]
    public interface INodeService
    {
        [OperationContract]
        Node[] GetNodes();
        [OperationContract(IsOneWay = true)]
        void UpdateNode(Node node);
        [OperationContract]
        bool Connect(Node node);
        [OperationContract(IsOneWay = true)]
        void Disconnect(string machine);
        [OperationContract]
        bool IsConnected(string machine);

        [OperationContract]
        void RequestNodes(int requests, out int totalNodes);

        [OperationContract]
        void Quarantine(string machine);
    }
}
