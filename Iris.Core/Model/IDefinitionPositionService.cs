/*
 * Joins the generic definition service for DefinitionPosition with its base service contract.
 */
using Belrelin.Core.Model.Position;

namespace Iris.Core.Model
{
    public interface IDefinitionPositionService : IDefinitionService<DefinitionPosition>, IDefinitionPositionBaseService
    {
    }
}
