using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace ETRIMP_BusinessLogic.WCF
{
    /// <summary>
    /// The platform's local WCF service: the data-access service of EvmeBex (contract
    /// CalteVik.IDBOprService), served by one instance for every call.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class LocalhostInterfaceService : EvmeBex.WCFImplementService
    {
    }

    /// <summary>
    /// The host of the local service (IntegrationPlatViewModel.WCFServiceStart): a ServiceHost on
    /// the given service instance, whose endpoints come from the program's configuration file.
    /// </summary>
    public class LocalhostServiceHost : ServiceHost
    {
        public LocalhostServiceHost(LocalhostInterfaceService serviceInstance)
            : base(serviceInstance)
        {
        }
    }

    /// <summary>
    /// The behaviour added to each endpoint the platform opens. It changes nothing in the
    /// endpoint's binding or dispatch.
    /// </summary>
    public class MyEndPointBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
