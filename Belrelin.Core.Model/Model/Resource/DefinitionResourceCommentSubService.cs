/*
 * Service for resource comments that gives each new comment a position number within its parent
 * resource.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System.Linq;

namespace Belrelin.Core.Model.Resource
{
  /// <summary>Ignored on XmlImportExport to allow deserializer to map back</summary>
  [IgnoreService]
  public class DefinitionResourceCommentSubService : ModelChildService<DefinitionResource, DefinitionResourceComment, IDefinitionBaseService>
  {
    public DefinitionResourceCommentSubService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionBaseService> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
    {
    }

    public override DefinitionResourceComment GetDefault(bool isTemplate = false)
    {
      var c = base.GetDefault(isTemplate);
      c.Order = 1;
      return c;
    }

    public override DefinitionResourceComment GetDefault(int id, bool isTemplate = false)
    {
      var model = base.GetDefault(id, isTemplate);
      // With a parent set, Order is one past the highest existing Order among that parent's
      // comments. DefaultIfEmpty(0) makes the first comment get 1, and orders 1, 2 and 5 give 6.
      // When ParentId is 0, the base default Order is kept.
      if (model.ParentId != 0)
        model.Order = _repository.GetAll<DefinitionResourceComment>().Where(m => m.ParentId == model.ParentId).Select(m => m.Order).DefaultIfEmpty(0).Max() + 1;
      return model;
    }
  }
}
