/*
 * Client side of the IRunnerService duplex contract; callbacks from the service go to the
 * IRunnerServiceCallback given at creation. The static Create methods hand a factory to
 * DTSEndpoint.Open, choosing either the default or a named machine's runner address, and either
 * the normal or the fast binding. Every constructor raises the serializer's object-graph limit.
 * Every service call goes through the private Channel property, so each one passes through
 * DTSEndpoint.Connect. Close and Abort hide the base methods to add their own handling.
 */
using System.Timers;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Common
{
    public class RunnerServiceProxy : DuplexClientBase<IRunnerService>, IRunnerService
    {
        /// <summary>
        /// Uses the runner address that GetEndpointAddress gives without a machine name, with the
        /// normal binding; the lambda is not run here but passed to DTSEndpoint.Open.
        /// </summary>
        public static RunnerServiceProxy Create(IRunnerServiceCallback callback)
        {
            return DTSEndpoint.Open(() => new RunnerServiceProxy(callback,
                                          DTSEndpoint.GetBinding(), 
                                          DTSEndpoint.GetEndpointAddress(ServiceType.Runner)));
        }

       public static RunnerServiceProxy Create(IRunnerServiceCallback callback, string machine)
        {
               return DTSEndpoint.Open(() => new RunnerServiceProxy(callback,
                                             DTSEndpoint.GetBinding(),
                                             DTSEndpoint.GetEndpointAddress(machine, ServiceType.Runner)));
        }

       /// <summary>
       /// Same as the machine overload of Create, except that the binding comes from
       /// GetFastBinding.
       /// </summary>
       public static RunnerServiceProxy CreateFast(IRunnerServiceCallback callback, string machine)
       {
           return DTSEndpoint.Open(() => new RunnerServiceProxy(callback,
                                         DTSEndpoint.GetFastBinding(),
                                         DTSEndpoint.GetEndpointAddress(machine, ServiceType.Runner)));
       }

       /// <summary>
       /// Each constructor ends with UpdateDataContractBehaviour, so the graph limit is set however
       /// the proxy is built; a new constructor needs the same call.
       /// </summary>
       public RunnerServiceProxy(IRunnerServiceCallback callback) : base(callback)
        {
            this.UpdateDataContractBehaviour();
        }

        public RunnerServiceProxy(IRunnerServiceCallback callback, string endpointConfigurationName) : base(callback, endpointConfigurationName)
        {
            this.UpdateDataContractBehaviour();
        }

        public RunnerServiceProxy(IRunnerServiceCallback callback, string endpointConfigurationName, string remoteAddress) : base(callback, endpointConfigurationName, remoteAddress)
        {
            this.UpdateDataContractBehaviour();
        }

        public RunnerServiceProxy(IRunnerServiceCallback callback, string endpointConfigurationName, EndpointAddress remoteAddress) : base(callback, endpointConfigurationName, remoteAddress)
        {
            this.UpdateDataContractBehaviour();
        }

        public RunnerServiceProxy(IRunnerServiceCallback callback, Binding binding, EndpointAddress remoteAddress) : base(callback, binding, remoteAddress)
       {
            this.UpdateDataContractBehaviour();
       }

        /// <summary>
        /// Sets MaxItemsInObjectGraph on each operation that has a
        /// DataContractSerializerOperationBehavior and skips the operations without one. It runs in
        /// the constructor, before any call reaches the channel.
        /// </summary>
        internal void UpdateDataContractBehaviour()
        {
            foreach (OperationDescription operation in this.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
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
            // The method is declared new rather than override, so a caller holding the proxy as
            // ClientBase or ICommunicationObject reaches the base Abort instead; the same holds
            // for Close.
            DTSEndpoint.Abort(base.Abort);
        }

        private new IRunnerService Channel
        {
            // Reads base.Channel inside the lambda, so the access happens within
            // DTSEndpoint.Connect.
            get { return DTSEndpoint.Connect(() => base.Channel); }
        }

        /// <summary>
        /// Under Mono, closing a duplex channel waits out the close timeout for its callback loop
        /// and then throws. The close is started, so the service ends the session, and the channel
        /// is aborted after a short wait; every call on it has returned by then.
        /// </summary>
        public new void Close()
        {
            try
            {
                // Any exception from this close, a timeout included, is dropped so that the Abort
                // below always runs.
                InnerDuplexChannel.Close(System.TimeSpan.FromMilliseconds(200));
            }
            catch (System.Exception)
            {
            }
            Abort();
        }

        /// <summary>
        /// Each operation from here on forwards its arguments and its result unchanged through the
        /// Channel property.
        /// </summary>
        public PowerTask RunPowerTask(PowerTask task)
        {
            return Channel.RunPowerTask(task);
        }

        public bool RunAtomTask(AtomTask task)
        {
            return Channel.RunAtomTask(task);
        }

        public void AbortTask()
        {
            Channel.AbortTask();
        }

        public bool Report(Report report)
        {
            return Channel.Report(report);
        }

        public bool ConnectTo(string user, string coordinator)
        {
            return Channel.ConnectTo(user, coordinator);
        }

        public void Disconnect()
        {
            Channel.Disconnect();
        }

        public void DisconnectEvent()
        {
            Channel.DisconnectEvent();
        }

        public void Refresh()
        {
            Channel.Refresh();
        }

        public bool IsConnected()
        {
            return Channel.IsConnected();
        }

        public bool IsRunningTask()
        {
            return Channel.IsRunningTask();
        }

        public bool DistributeTask(BatchTask batch)
        {
            return Channel.DistributeTask(batch);
        }
        public void AddDataSource(string dataSource, string version)
        {
            Channel.AddDataSource(dataSource, version);
        }

        public bool DeleteTasks(int[] tasks)
        {
            return Channel.DeleteTasks(tasks);
        }

        public NodeState SetOverridedState(NodeStateOverride state)
        {
            return Channel.SetOverridedState(state);
        }
    }
}
