/*
 * Declares a disposable entity service contract for Instance models and adds no members.
 */
using System;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    public interface IDirectoryService : IModelEntityService<Instance>, IDisposable
    {
    }
}
