/*
 * Service for resource references that numbers each new reference after the ones its parent
 * resource already has.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System.Linq;

namespace Belrelin.Core.Model.Resource
{
  /// <summary>Ignored on XmlImportExport to allow deserializer to map back</summary>
  [IgnoreService]
  public class DefinitionResourceReferenceSubService : ModelChildService<DefinitionResource, DefinitionResourceReference, IDefinitionBaseService>
  {
    public DefinitionResourceReferenceSubService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionBaseService> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
    {
    }

    public override DefinitionResourceReference GetDefault(bool isTemplate = false)
    {
      // The parameterless default always starts at Order 1, with no lookup of existing references.
      var c = base.GetDefault(isTemplate);
      c.Order = 1;
      return c;
    }

    public override DefinitionResourceReference GetDefault(int id, bool isTemplate = false)
    {
      var model = base.GetDefault(id, isTemplate);
      // Only for a set parent: Order becomes the highest existing reference Order under it plus
      // one. For example, 2 and 7 give 8, and none gives 1 via DefaultIfEmpty(0).
      if (model.ParentId != 0)
        model.Order = _repository.GetAll<DefinitionResourceReference>().Where(m => m.ParentId == model.ParentId).Select(m => m.Order).DefaultIfEmpty(0).Max() + 1;
      return model;
    }
  }
}
