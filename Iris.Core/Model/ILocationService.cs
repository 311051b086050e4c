/*
 * Declares a disposable entity service contract for Location models and adds no members.
 */
using Miroro.Common.Core.Model;
using System;

namespace Iris.Core.Model
{
    public interface ILocationService : IModelEntityService<Location>, IDisposable
    {
    }
}
