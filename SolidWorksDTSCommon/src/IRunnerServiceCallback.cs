/*
 * The callback side of IRunnerService, which the service calls on the client. Every operation is
 * one-way. The service therefore doesn't wait for the client to handle an event and gets no fault
 * back from it.
 */
using System.ServiceModel;

namespace SolidWorks.DTS.Common
{
    public interface IRunnerServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnTaskStarted(AtomTask task);
        [OperationContract(IsOneWay = true)]
        void OnTaskFinished();

        [OperationContract(IsOneWay = true)]
        void OnBatchStarted();
        [OperationContract(IsOneWay = true)]
        void OnBatchFinished();

        [OperationContract(IsOneWay = true)]
        void OnConnectionEstablished();
        [OperationContract(IsOneWay = true)]
        void OnConnectionLost();

        [OperationContract(IsOneWay = true)]
        void OnStateChanged(NodeState state);
        [OperationContract(IsOneWay = true)]
        void OnRefresh();
    }
}
