/*
 * Service for resource notes that gives each new note the next free order number under its parent
 * resource.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System.Linq;

namespace Belrelin.Core.Model.Resource
{
  /// <summary>Ignored on XmlImportExport to allow deserializer to map back</summary>
  [IgnoreService]
  public class DefinitionResourceNoteSubService : ModelChildService<DefinitionResource, DefinitionResourceNote, IDefinitionBaseService>
  {
    public DefinitionResourceNoteSubService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionBaseService> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
    {
    }

    public override DefinitionResourceNote GetDefault(bool isTemplate = false)
    {
      var c = base.GetDefault(isTemplate);
      c.Order = 1;
      return c;
    }

    public override DefinitionResourceNote GetDefault(int id, bool isTemplate = false)
    {
      var model = base.GetDefault(id, isTemplate);
      // Order becomes the parent's highest existing note Order plus one: no notes gives 1, and
      // orders 1 and 3 give 4. This is skipped when ParentId is 0, leaving the base default.
      if (model.ParentId != 0)
        model.Order = _repository.GetAll<DefinitionResourceNote>().Where(m => m.ParentId == model.ParentId).Select(m => m.Order).DefaultIfEmpty(0).Max() + 1;
      return model;
    }
  }
}
