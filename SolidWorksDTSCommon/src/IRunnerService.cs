/*
 * A WCF duplex contract: a client binds an IRunnerServiceCallback implementation, and the service
 * uses it to push task, batch, connection and state events back. The operations run power and atom
 * tasks, delete or abort tasks, take reports, distribute batches, connect to a coordinator and
 * override node state. Every operation here is request-reply, so each call waits for the service.
 */
using System.ServiceModel;

namespace SolidWorks.DTS.Common
{
    [ServiceContract(CallbackContract = typeof(IRunnerServiceCallback))]
    public interface IRunnerService
    {
        [OperationContract]
        PowerTask RunPowerTask(PowerTask task);
        [OperationContract]
        bool RunAtomTask(AtomTask task);
        [OperationContract]
        bool DeleteTasks(int[] tasks);

        [OperationContract]
        void AbortTask();

        [OperationContract]
        bool Report(Report report);

        [OperationContract]
        bool DistributeTask(BatchTask task);

        [OperationContract]
        bool ConnectTo(string user, string coordinator);
        [OperationContract]
        void Disconnect();
        [OperationContract]
        void DisconnectEvent();
        [OperationContract]
        void Refresh();

        [OperationContract]
        bool IsConnected();
        [OperationContract]
        bool IsRunningTask();
        [OperationContract]
        void AddDataSource(string dataSource, string version);
        [OperationContract]
        NodeState SetOverridedState(NodeStateOverride state);
    }
}
