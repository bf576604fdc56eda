// Stand-in for the application server: hosts Servicio on net.tcp://127.0.0.1:PORT/IKNmIcaudWCF
// until it is stopped. Started as: mono AppServer.exe PORT
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using KNmIcaudBD.ServiceReference;

namespace AppServer
{
    public class Programa
    {
        public static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(typeof(Servicio));
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IKNmIcaudWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + args[0] + "/IKNmIcaudWCF");
            foreach (OperationDescription operacion in endpoint.Contract.Operations)
            {
                operacion.Behaviors.Add(new Formato());
            }
            host.Open();
            foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(new Fallas());
            }
            Console.WriteLine("Escuchando en " + endpoint.Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
