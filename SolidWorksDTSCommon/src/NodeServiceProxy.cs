/*
 * A WCF client for the node service that implements INodeService by forwarding each call to the
 * ClientBase channel. The static Create methods build a proxy from a DTSEndpoint binding and
 * address and hand the construction to DTSEndpoint.Open. Create(machine) and CreateFast target a
 * named machine, and CreateFast uses the fast binding. Constructors that take configuration or a
 * binding raise the object graph limit on each operation.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace SolidWorks.DTS.Common
{
    public class NodeServiceProxy : ClientBase<INodeService>, INodeService
    {
        public static NodeServiceProxy Create()
        {
            // The lambda lets DTSEndpoint.Open run the construction itself instead of receiving a
            // finished proxy.
            return DTSEndpoint.Open(() => new NodeServiceProxy(DTSEndpoint.GetBinding(),
                DTSEndpoint.GetEndpointAddress(ServiceType.Node)));
        }

        public static NodeServiceProxy Create(String machine)
        {
            return DTSEndpoint.Open(() => new NodeServiceProxy(DTSEndpoint.GetBinding(),
                DTSEndpoint.GetEndpointAddress(machine, ServiceType.Node)));
        }

        public static NodeServiceProxy CreateFast(String machine)
        {
            return DTSEndpoint.Open(() => new NodeServiceProxy(DTSEndpoint.GetFastBinding(),
                DTSEndpoint.GetEndpointAddress(machine, ServiceType.Node)));
        }

        public NodeServiceProxy()
        {
        }

        public NodeServiceProxy(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
            UpdateDataContractBehaviour();
        }

        public NodeServiceProxy(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
            UpdateDataContractBehaviour();
        }

        public NodeServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
            UpdateDataContractBehaviour();
        }

        public NodeServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
            UpdateDataContractBehaviour();
        }

        internal void UpdateDataContractBehaviour()
        {
            // Runs from the constructors, before any call opens the channel, so the limit applies
            // to every operation in the contract. An operation without a data-contract serializer
            // behavior is left unchanged.
            foreach (OperationDescription opDesc in this.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dcsob = opDesc.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dcsob != null)
                    dcsob.MaxItemsInObjectGraph = DTSEndpoint.MaxItemsInObjectGraph;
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
        /// Hides ClientBase.Channel. Every access goes through DTSEndpoint.Connect, so each
        /// forwarded call below gets the same wrapping.
        /// </summary>
        private new INodeService Channel
        {
            get { return DTSEndpoint.Connect(() => base.Channel); }
        }

        public Node[] GetNodes()
        {
            return Channel.GetNodes();
        }

        public void UpdateNode(Node node)
        {
            Channel.UpdateNode(node);
        }

        public bool Connect(Node node)
        {
            return Channel.Connect(node);
        }

        public void Disconnect(string machine)
        {
            Channel.Disconnect(machine);
        }

        public bool IsConnected(string machine)
        {
            return Channel.IsConnected(machine);
        }

        /// <summary>
        /// totalNodes is filled by the remote call, and requests is passed through unchanged.
        /// </summary>
        public void RequestNodes(int requests, out int totalNodes)
        {
            Channel.RequestNodes(requests, out totalNodes);
        }

        public void Quarantine(string machine)
        {
            Channel.Quarantine(machine);
        }
    }
}
