// Stand-in for Autofac's WCF integration (Autofac.Wcf, not served): the behaviour and instance provider
// that resolve the service instances from the container.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Autofac.Core.Lifetime;

namespace Autofac.Integration.Wcf
{
    /// <summary>Sets an Autofac instance provider on the endpoints whose contract the service type implements.</summary>
    public class AutofacDependencyInjectionServiceBehavior : IServiceBehavior
    {
        private readonly ILifetimeScope _container;
        private readonly Type _serviceType;

        public AutofacDependencyInjectionServiceBehavior(ILifetimeScope container, Type serviceType)
        {
            _container = container;
            _serviceType = serviceType;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            var contracts = serviceDescription.Endpoints
                .Where(ep => ep.Contract.ContractType != null && ep.Contract.ContractType.IsAssignableFrom(_serviceType))
                .Select(ep => ep.Contract.Name + "|" + ep.Contract.Namespace)
                .ToList();
            var provider = new AutofacInstanceProvider(_container, _serviceType);

            // The bindings used here have no sessions, so .NET releases the instance (and its scope) after
            // each call; Mono keeps it for the channel's life unless the operations say so.
            foreach (var operation in serviceDescription.Endpoints
                .Where(ep => contracts.Contains(ep.Contract.Name + "|" + ep.Contract.Namespace))
                .SelectMany(ep => ep.Contract.Operations))
            {
                var operationBehavior = operation.Behaviors.Find<OperationBehaviorAttribute>();
                if (operationBehavior == null)
                {
                    operationBehavior = new OperationBehaviorAttribute();
                    operation.Behaviors.Add(operationBehavior);
                }
                // Autofac's own behaviour only sets the instance provider and leaves operation
                // behaviours unchanged.
                operationBehavior.ReleaseInstanceMode = ReleaseInstanceMode.AfterCall;
            }

            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
            {
                foreach (var endpoint in channelDispatcher.Endpoints)
                {
                    if (contracts.Contains(endpoint.ContractName + "|" + endpoint.ContractNamespace))
                    {
                        endpoint.DispatchRuntime.InstanceProvider = provider;
                    }
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }

    /// <summary>
    /// Resolves each service instance in its own lifetime scope (tagged "AutofacWebRequest", so
    /// InstancePerRequest works), disposed when WCF releases the instance.
    /// </summary>
    public class AutofacInstanceProvider : IInstanceProvider
    {
        private readonly ILifetimeScope _container;
        private readonly Type _serviceType;

        public AutofacInstanceProvider(ILifetimeScope container, Type serviceType)
        {
            _container = container;
            _serviceType = serviceType;
        }

        public object GetInstance(InstanceContext instanceContext)
        {
            return GetInstance(instanceContext, null);
        }

        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            var scope = new AutofacInstanceContext(_container.BeginLifetimeScope(MatchingScopeLifetimeTags.RequestLifetimeScopeTag));
            instanceContext.Extensions.Add(scope);
            return scope.LifetimeScope.Resolve(_serviceType);
        }

        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
            var scope = instanceContext.Extensions.Find<AutofacInstanceContext>();
            if (scope != null)
            {
                instanceContext.Extensions.Remove(scope);
                scope.Dispose();
            }
        }
    }

    /// <summary>Keeps the lifetime scope of a service instance with its InstanceContext.</summary>
    public class AutofacInstanceContext : IExtension<InstanceContext>, IDisposable
    {
        public AutofacInstanceContext(ILifetimeScope lifetimeScope)
        {
            LifetimeScope = lifetimeScope;
        }

        public ILifetimeScope LifetimeScope { get; }

        public void Attach(InstanceContext owner)
        {
        }

        public void Detach(InstanceContext owner)
        {
        }

        public void Dispose()
        {
            LifetimeScope.Dispose();
        }
    }
}
