/*
 * Builds an unopened WCF host for service class T1 that exposes contract T2 at the address
 * DTSEndpoint gives for a ServiceType. The host uses the common binding, a raised object-graph
 * limit and a metadata exchange endpoint alongside. The caller opens and closes the returned host.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace SolidWorks.DTS.Common
{
    public static class ServiceHost<T1, T2>
    {
        public static System.ServiceModel.ServiceHost GetServiceHost(ServiceType service)
        {
            Uri endpointUri = DTSEndpoint.GetEndpointUri(service);
            
            System.ServiceModel.ServiceHost host = new System.ServiceModel.ServiceHost(typeof(T1), endpointUri);
            host.AddServiceEndpoint(typeof(T2), DTSEndpoint.GetBinding(), endpointUri);

            // At this point the host holds only the T2 endpoint, so the limit is set on its
            // operations; the mex endpoint added later does not pass through this loop.
            foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
            {
                foreach (OperationDescription operation in endpoint.Contract.Operations)
                {
                    DataContractSerializerOperationBehavior dataContractBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = DTSEndpoint.MaxItemsInObjectGraph;
                    }
                }
            }

            // Enable metadata exchange
            ServiceMetadataBehavior smb = new ServiceMetadataBehavior();
            host.Description.Behaviors.Add(smb);
            
            // Metadata is published over TCP under the service address with /mex appended.
            // It shares the service endpoint's binding object: Mono's net.tcp shares one port only then.
            var mexBinding = host.Description.Endpoints[0].Binding;

            // Endpoints[0] above is the T2 endpoint, the only one added before this point.
            var address = endpointUri.ToString()+"/mex";
   
            host.AddServiceEndpoint(typeof(IMetadataExchange),
                                    mexBinding,
                                    address);

            return host;
        }
    }
}
