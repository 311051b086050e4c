/*
 * Joins the generic definition service for DefinitionResource with its base service contract.
 */
using Belrelin.Core.Model.Resource;

namespace Iris.Core.Model
{
    public interface IDefinitionResourceService : IDefinitionService<DefinitionResource>, IDefinitionResourceBaseService
    {
    }
}
