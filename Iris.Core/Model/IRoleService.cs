/*
 * Role entity service with a Permission sub-service and a GetTargets list.
 */
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface IRoleService : IModelEntityService<Role>, IDisposable
    {
        RolePermissionSubService Permission { get; }

        IEnumerable<Target> GetTargets();
    }
}
