/*
 * Wraps an Autofac child lifetime scope that also provides the given HttpContext. Services resolve
 * from this scope, GetSubScope nests a further scope that carries the same context, and Dispose
 * ends this scope.
 */
using Autofac;
using Miroro.Common.Core.Infrastructure;
using System;
using System.Web;

namespace Iris.Mvc.Infrastructure
{
    public sealed class ServiceResolver : InfrastructureService, IServiceResolver
    {
        private readonly ILifetimeScope _subScope;
        public ServiceResolver(ILifetimeScope parentScope, HttpContext httpContext)
        {
            _subScope = parentScope.BeginLifetimeScope(b =>
            {
                // The lambda returns the captured context, so resolving HttpContext in this scope
                // yields the object passed in.
                b.Register(c => httpContext).As<HttpContext>().InstancePerLifetimeScope();
            });
        }

        public IServiceResolver GetSubScope()
        {
            return new ServiceResolver(_subScope, GetService<HttpContext>());
        }

        /// <summary>
        /// Gets the generic service.
        /// </summary>
        public TService GetService<TService>()
        {
            // Autofac throws if TService is registered neither in this scope nor in its ancestors.
            return _subScope.Resolve<TService>();
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <param name="type">The type of item to create.</param>
        public object GetService(Type type)
        {
            return _subScope.Resolve(type);
        }

        public void Dispose()
        {
            _subScope.Dispose();
        }
    }
}
