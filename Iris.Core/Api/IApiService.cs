/*
 * Common interface for API services; its only member is IDisposable's Dispose.
 */
using System;

namespace Iris.Core.Api
{
    public interface IApiService : IDisposable
    {
    }
}
