/*
 * The WCF contract for querying distributed batches and their atoms, broadcasting and distributing
 * tasks, updating, terminating and restarting them, taking reports and matching available nodes.
 * GetDistributedAtoms takes lastModification by ref, so the service can hand back a new timestamp.
 * NodesAvailable returns a remaining count through out.
 */
using System.ServiceModel;

namespace SolidWorks.DTS.Common
{
    [ServiceContract]
    public interface ITaskService
    {
        [OperationContract]
        BatchTask[] GetDistributedBatches(TaskFilter filter);
        [OperationContract]
        AtomTask[] GetDistributedAtoms(BatchTask batch, ref System.DateTime lastModification);

        [OperationContract]
        PowerTask[] BroadcastTask(PowerTask powerTask);
        
        [OperationContract]
        bool DistributeTask(BatchTask batch);
        [OperationContract]
        bool UpdateTask(Task task);

        [OperationContract]
        void Report(Report report);

        [OperationContract]
        void TerminateTask(Task task);
        [OperationContract]
        bool RestartTask(Task task);
        [OperationContract]
        bool TerminateTasks(int[] taskIds, Identity taskInitiator);
        
        [OperationContract]
        Node[] NodesAvailable(Node[] nodes, out int requestsLeft);
    }
}
