/*
 * Opens a net.tcp client channel for contract T at a given server and port.
 */
namespace KactusDiscovery
{
    using System.ServiceModel;

    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            var direccion = new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name.Substring(1));
            Channel = new ChannelFactory<T>(new NetTcpBinding(), direccion).CreateChannel();
        }
    }
}
