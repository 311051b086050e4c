/*
 * Custom attribute entity service that also exposes attribute values through the Value
 * sub-service.
 */
using Miroro.Common.Core.Model;
using System;

namespace Iris.Core.Model
{
    public interface ICustomAttributeService : IModelEntityService<CustomAttribute>, IDisposable
    {
        CustomAttributeValueSubService Value { get; }
    }
}
