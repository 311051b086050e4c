using Belrelin.Core.Model;
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface IDefinitionCombinedService : IDefinitionCombinedBaseService, IDisposable
    {
        int ObsoleteStatusId { get; }

        IEnumerable<string> GetFemaIds(bool? isPublished = null);
    }
}
