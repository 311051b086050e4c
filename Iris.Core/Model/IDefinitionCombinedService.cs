/*
 * Partial interface, so other declarations may add members. This part adds ObsoleteStatusId and
 * GetFemaIds, whose isPublished argument is optional and defaults to null.
 */
using Belrelin.Core.Model;
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public partial interface IDefinitionCombinedService : IDefinitionCombinedBaseService, IDisposable
    {
        int ObsoleteStatusId { get; }

        IEnumerable<string> GetFemaIds(bool? isPublished = null);
    }
}
