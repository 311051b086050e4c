/*
 * Organization entity service that also acts as an import handler and lists the user roles for an
 * organization id.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface IOrgService : IModelEntityService<Org>, IDisposable, IImportHandler
    {
        IEnumerable<UserOrgRole> GetUserRoles(int id);
    }
}
