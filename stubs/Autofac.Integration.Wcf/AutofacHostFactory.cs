// Stand-in for Autofac's WCF integration (Autofac.Wcf, not served): the base of the service host factories.
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Autofac.Integration.Wcf
{
    /// <summary>
    /// Creates service hosts whose service instances are resolved from <see cref="Container"/>.
    /// A .svc file (or a ServiceRoute) names the factory; the constructor string is the service type name.
    /// </summary>
    public abstract class AutofacHostFactory : ServiceHostFactory
    {
        /// <summary>The container the service instances are resolved from (set at application start).</summary>
        public static ILifetimeScope Container { get; set; }

        // Mono's ServiceHostFactory.CreateServiceHost(string, Uri[]) is not implemented: find the type here.
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            if (Container == null)
            {
                throw new InvalidOperationException("AutofacHostFactory.Container must be set before a service host is created.");
            }

            var serviceType = Type.GetType(constructorString, false) ??
                AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(constructorString, false))
                    .FirstOrDefault(t => t != null);
            if (serviceType == null)
            {
                throw new InvalidOperationException("The service type '" + constructorString + "' was not found.");
            }

            var host = CreateServiceHost(serviceType, baseAddresses);
            host.Description.Behaviors.Add(new AutofacDependencyInjectionServiceBehavior(Container, serviceType));
            host.Description.Behaviors.Add(new AspNetCompatibilityBehavior());
            return host;
        }
    }

    /// <summary>Hosts a SOAP service (ServiceHost).</summary>
    public class AutofacServiceHostFactory : AutofacHostFactory
    {
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            return new ServiceHost(serviceType, baseAddresses);
        }
    }

    /// <summary>Hosts a REST service (WebServiceHost); further endpoints (e.g. SOAP) come from the configuration.</summary>
    public class AutofacWebServiceHostFactory : AutofacHostFactory
    {
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            return new System.ServiceModel.Web.WebServiceHost(serviceType, baseAddresses);
        }
    }
}
