/*
 * Declares disposable service lookup by generic type or by Type, and creation of a nested resolver
 * scope.
 */
using System;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IServiceResolver : IDisposable
	{
		#region Public Methods

		IServiceResolver GetSubScope();

		TService GetService<TService>();

		object GetService(Type type);

		#endregion
	}
}
