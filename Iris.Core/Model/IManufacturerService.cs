/*
 * Manufacturer entity service that exposes manufacturer models through the Model sub-service.
 */
using Miroro.Common.Core.Model;
using System;

namespace Iris.Core.Model
{
    public interface IManufacturerService : IModelEntityService<Manufacturer>, IDisposable
    {
        ManufacturerModelSubService Model { get; }
    }
}
