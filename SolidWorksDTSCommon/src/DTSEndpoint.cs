using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;

namespace SolidWorks.DTS.Common
{
    public static class DTSEndpoint
    {
        private static string serviceScheme = "net.tcp";
        private static string serviceBase = "DTS";

        public static string GetEndpointUrl(string machine, ServiceType service)
        {
            int port = 0;
            string serviceName = "";
            switch (service)
            {
                case ServiceType.Node:
                    port = DTSSettings.Ports[DTSSettings.ServiceNameNode].PortNumber;
                    serviceName = DTSSettings.ServiceNameNode;
                    break;
                case ServiceType.Task:
                    port = DTSSettings.Ports[DTSSettings.ServiceNameTask].PortNumber;
                    serviceName = DTSSettings.ServiceNameTask;
                    break;
                case ServiceType.Runner:
                    port = DTSSettings.Ports[DTSSettings.ServiceNameRunner].PortNumber;
                    serviceName = DTSSettings.ServiceNameRunner;
                    break;
            }
            return String.Format("{0}://{1}:{2}/{3}/{4}", serviceScheme, machine, port, serviceBase, serviceName);
        }
        public static Uri GetEndpointUri(ServiceType service)
        {
            return GetEndpointUri("localhost", service);
        }
        public static Uri GetEndpointUri(string machine, ServiceType service)
        {
            return new Uri(GetEndpointUrl(machine, service));
        }
        public static EndpointAddress GetEndpointAddress(ServiceType service)
        {
            return GetEndpointAddress("localhost", service);
        }
        public static EndpointAddress GetEndpointAddress(string machine, ServiceType service)
        {
            return new EndpointAddress(GetEndpointUrl(machine, service));
        }
        public static Binding GetBinding()
        {
            NetTcpBinding result = new NetTcpBinding(SecurityMode.None);
            result.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            result.Security.Transport.ProtectionLevel = ProtectionLevel.None;
            result.ReceiveTimeout = TimeSpan.MaxValue;
            result.MaxReceivedMessageSize = 200L * 1024L * 1024L;
            return result;
        }
        public static Binding GetFastBinding()
        {
            NetTcpBinding result = new NetTcpBinding(SecurityMode.None);
            result.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            result.Security.Transport.ProtectionLevel = ProtectionLevel.None;
            result.OpenTimeout = new TimeSpan(0, 0, 5);
            result.SendTimeout = new TimeSpan(0, 0, 5);
            result.CloseTimeout = new TimeSpan(0, 0, 5);
            result.ReceiveTimeout = new TimeSpan(0, 0, 5);
            return result;
        }

        /// <summary>
        /// Under Mono a channel connects when it is made, and a refused or unknown endpoint comes
        /// as a SocketException; callers handle it as WCF reports it, a CommunicationException.
        /// </summary>
        public static T Connect<T>(Func<T> channel)
        {
            try
            {
                return channel();
            }
            catch (System.Net.Sockets.SocketException e)
            {
                throw new EndpointNotFoundException(e.Message, e);
            }
        }

        /// <summary>
        /// Under Mono a channel that could not connect is made again by Abort, which then throws
        /// the same error; such a channel has nothing to abort.
        /// </summary>
        public static void Abort(Action abort)
        {
            try
            {
                abort();
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
        }

        /// <summary>
        /// Under Mono a net.tcp listener now and then accepts a connection and never answers its
        /// preamble, and the client's open waits for that answer with no time limit: the call hangs,
        /// or ends in an IOException once the dropped socket is finalized. Nothing has been sent by
        /// then, so the open is run on a task and waited for; a proxy not opened within 5 s, or whose
        /// open ended in an IOException, is aborted and made again, three tries in all. A refused
        /// endpoint is not retried: its proxy goes back unopened and the caller's call reports it.
        /// </summary>
        public static T Open<T>(Func<T> create) where T : ICommunicationObject
        {
            T proxy = create();
            for (int tries = 1; ; tries++)
            {
                System.Threading.Tasks.Task open = System.Threading.Tasks.Task.Run(() => proxy.Open());
                try
                {
                    if (open.Wait(TimeSpan.FromSeconds(5)))
                    {
                        return proxy;
                    }
                }
                catch (AggregateException e)
                {
                    if (!(e.InnerException is IOException))
                    {
                        return proxy;
                    }
                }
                Abort(proxy.Abort);
                if (tries == 3)
                {
                    return proxy;
                }
                proxy = create();
            }
        }

        public static int MaxItemsInObjectGraph
        {
            get { return 2097152; }
        }
    }
}
