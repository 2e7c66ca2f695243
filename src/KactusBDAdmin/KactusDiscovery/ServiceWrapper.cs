using System.ServiceModel;

namespace KactusDiscovery
{
    // Abre el canal WCF (net.tcp) hacia el servidor de aplicaciones Kactus en servidor:puerto;
    // el servicio lleva el nombre del contrato sin su "I".
    // El canal va con seguridad de transporte (credenciales de Windows, firmado y cifrado).
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            // Drops the first character of the contract name: for IKGnCwordWCF the service path is
            // KGnCwordWCF.
            string servicio = typeof(T).Name.Substring(1);
            EndpointAddress direccion = new EndpointAddress(string.Format("net.tcp://{0}:{1}/{2}", servidor, puerto, servicio));
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), direccion);
            this.Channel = factory.CreateChannel();
        }
    }
}
