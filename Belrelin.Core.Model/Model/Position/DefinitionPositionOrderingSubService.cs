/*
 * Child service for a position's ordering specifications that sets the Order of a new entry.
 * Without an id the Order is 1. With an id it follows the largest Order already stored under the
 * same parent.
 */
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model.Position
{
    [IgnoreService]
    public class DefinitionPositionOrderingSubService
        : ModelChildService<DefinitionPosition, DefinitionPositionOrdering, IDefinitionBaseService>
    {
        public DefinitionPositionOrderingSubService(IRepository repository, IAuthorizer authorizer,
            ILogger<IDefinitionBaseService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
        }

        public override DefinitionPositionOrdering GetDefault(bool isTemplate = false)
        {
            var model = base.GetDefault(isTemplate);

            model.Order = 1;

            return model;
        }

        public override DefinitionPositionOrdering GetDefault(int id, bool isTemplate = false)
        {
            var model = base.GetDefault(id, isTemplate);

            // With no parent (ParentId 0) there are no siblings to count, so the base value of
            // Order is left as it is.
            if (model.ParentId != 0)
            {
                // Siblings are matched by ParentId. An empty set gives 0 through DefaultIfEmpty,
                // and so Order 1; orders 3 and 4 give 5.
                model.Order = _repository.GetAll<DefinitionPositionOrdering>()
                                  .Where(m => m.ParentId == model.ParentId)
                                  .Select(m => m.Order)
                                  .DefaultIfEmpty()
                                  .Max() + 1;
            }

            return model;
        }
    }
}
