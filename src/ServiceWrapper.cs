namespace KactusDiscovery
{
    /// <summary>
    /// Canal de sesion al appserver: valueA es el host y puerto ("127.0.0.1:8523"),
    /// valueB el nombre del servicio ("AppServer").
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            System.ServiceModel.NetTcpBinding binding = new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None);
            System.ServiceModel.EndpointAddress direccion = new System.ServiceModel.EndpointAddress("net.tcp://" + valueA + "/" + valueB);
            Channel = new System.ServiceModel.ChannelFactory<T>(binding, direccion).CreateChannel();
        }
    }
}
