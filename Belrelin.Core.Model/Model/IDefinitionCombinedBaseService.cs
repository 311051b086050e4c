/*
 * Lists or searches combined definitions, with ordering and offset given by OrderedOffset, and
 * implementations must be disposed after use.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Utility;

namespace Belrelin.Core.Model
{
    public interface IDefinitionCombinedBaseService : System.IDisposable
    {
        IEnumerable<DefinitionCombined> GetAll(OrderedOffset orderedOffset);
        IEnumerable<DefinitionCombined> Search(string query, OrderedOffset orderedOffset);
    }
}
