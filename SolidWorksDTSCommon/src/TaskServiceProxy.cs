/*
 * The WCF client for ITaskService. Create builds the proxy through DTSEndpoint.Open, using
 * DTSEndpoint's binding and the Task endpoint address, either unqualified or for a named machine.
 * The four constructors with arguments raise MaxItemsInObjectGraph on each operation's serializer
 * behavior. Each ITaskService method forwards to the private Channel property, which goes through
 * DTSEndpoint.Connect. Abort goes through DTSEndpoint.Abort.
 */
using System.ServiceModel;
using System.ServiceModel.Description;

namespace SolidWorks.DTS.Common
{
    public class TaskServiceProxy : ClientBase<ITaskService>, ITaskService
    {
        public static TaskServiceProxy Create()
        {
            // DTSEndpoint.Open receives a factory rather than a built proxy, and its result is
            // returned as the proxy.
            return DTSEndpoint.Open(() => new TaskServiceProxy(DTSEndpoint.GetBinding(), DTSEndpoint.GetEndpointAddress(ServiceType.Task)));
        }

        public static TaskServiceProxy Create(string machine)
        {
            return DTSEndpoint.Open(() => new TaskServiceProxy(DTSEndpoint.GetBinding(), DTSEndpoint.GetEndpointAddress(machine, ServiceType.Task)));
        }

        public TaskServiceProxy()
        {
        }

        public TaskServiceProxy(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
            UpdateDataContractBehaviour();
        }

        public TaskServiceProxy(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
            UpdateDataContractBehaviour();
        }

        public TaskServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
            UpdateDataContractBehaviour();
        }

        public TaskServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
            UpdateDataContractBehaviour();
        }

        //
        // Updates all operations to support large graphs.
        //
        internal void UpdateDataContractBehaviour()
        {
            // Runs after the base constructor has built Endpoint. It changes the contract
            // description before any channel exists, and that ordering matters because serializer
            // behaviors take effect when the channel factory opens.
            foreach (OperationDescription op in this.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior =
                    op.Behaviors.Find<DataContractSerializerOperationBehavior>();

                // Operations without this behavior are skipped rather than given one.
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = DTSEndpoint.MaxItemsInObjectGraph;
                }
            }
        }

        /// <summary>
        /// Abort and the channel go through DTSEndpoint, which turns Mono's connection errors into
        /// what WCF reports.
        /// </summary>
        public new void Abort()
        {
            DTSEndpoint.Abort(base.Abort);
        }

        /// <summary>
        /// Hides ClientBase.Channel with new. Each access hands a lambda reading base.Channel to
        /// DTSEndpoint.Connect, so every forwarded call below passes through it.
        /// </summary>
        private new ITaskService Channel
        {
            get { return DTSEndpoint.Connect(() => base.Channel); }
        }

        #region ITaskService Members

        public BatchTask[] GetDistributedBatches(TaskFilter filter)
        {
            return Channel.GetDistributedBatches(filter);
        }

        public AtomTask[] GetDistributedAtoms(BatchTask batch, ref System.DateTime lastModification)
        {
            // lastModification is passed by ref, so a value returned by the service overwrites the
            // caller's variable.
            return Channel.GetDistributedAtoms(batch, ref lastModification);
        }

        public PowerTask[] BroadcastTask(PowerTask powerTask)
        {
            return Channel.BroadcastTask(powerTask);
        }

        public bool DistributeTask(BatchTask batch)
        {
            return Channel.DistributeTask(batch);
        }

        public bool UpdateTask(Task task)
        {
            return Channel.UpdateTask(task);
        }

        public void Report(Report report)
        {
            // Report is request-reply in the contract, so this call waits for the service even
            // though it returns nothing.
            Channel.Report(report);
        }

        public void TerminateTask(Task task)
        {
            Channel.TerminateTask(task);
        }

        public bool RestartTask(Task task)
        {
            return Channel.RestartTask(task);
        }

        public bool TerminateTasks(int[] taskIds, Identity taskInitiator)
        {
            return Channel.TerminateTasks(taskIds, taskInitiator);
        }

        public Node[] NodesAvailable(Node[] nodes, out int requestsLeft)
        {
            // requestsLeft is filled from the service reply.
            return Channel.NodesAvailable(nodes, out requestsLeft);
        }

        #endregion

    }
}
