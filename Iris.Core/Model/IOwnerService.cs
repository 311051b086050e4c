/*
 * Declares a disposable entity service contract for Owner models and adds no members.
 */
using Miroro.Common.Core.Model;
using System;

namespace Iris.Core.Model
{
    public interface IOwnerService : IModelEntityService<Owner>, IDisposable
    {
    }
}
