/*
 * Manages the ordered category rows under a position definition. GetDefault places a new row after
 * its siblings. AddUnified and UpdateUnified each write one row: they assert Update on the parent,
 * run the before and after hooks, save, and log against the parent.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System.Linq;

namespace Belrelin.Core.Model.Position
{
  /// <summary>Ignored on XmlImportExport to allow deserializer to map back</summary>
  [IgnoreService]
  public class DefinitionPositionCategorySubService : ModelChildService<DefinitionPosition, DefinitionPositionCategory, IDefinitionBaseService>
  {
    /// <summary>
    /// Child service for the type rows one level below each category row. It is built from the same
    /// repository, authorizer, logger and settings.
    /// </summary>
    public ModelChildService<DefinitionPosition, DefinitionPositionCategory, DefinitionPositionCategoryType, IDefinitionBaseService> Type { get; protected set; }

    public DefinitionPositionCategorySubService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionBaseService> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
    {
      Type = new ModelChildService<DefinitionPosition, DefinitionPositionCategory, DefinitionPositionCategoryType, IDefinitionBaseService>(repository, authorizer, logger, settings);
    }

    public override DefinitionPositionCategory GetDefault(int id, bool isTemplate = false)
    {
      var model = base.GetDefault(id, isTemplate);
      // A parent id of 0 skips numbering. Otherwise Order is the siblings' highest Order plus one:
      // siblings at 1, 2 and 5 give 6, and no siblings give 1 through DefaultIfEmpty(0).
      if (model.ParentId != 0)
        model.Order = _repository.GetAll<DefinitionPositionCategory>().Where(m => m.ParentId == model.ParentId).Select(m => m.Order).DefaultIfEmpty(0).Max() + 1;
      return model;
    }

    public virtual DefinitionPositionCategory AddUnified(DefinitionPositionCategory model)
    {
      var parent = GetParentSafe(model.ParentId);
      // Adding a row counts as a change to its parent, so Update, not Add, is asserted on the
      // parent.
      AssertPermission((int)OperationType.Update, parent);
      OnAdding(model, true);
      model = _repository.AddFull(model);
      OnAdded(model, true);
      _repository.Save();
      Log((int)LogEvent.AddChild, parent, typeof(DefinitionPositionCategory).GetDescription());
      return model;
    }

    public virtual DefinitionPositionCategory UpdateUnified(DefinitionPositionCategory model)
    {
      var modelOrig = GetSafe(model.GetKeyValues());
      // Permission is checked on the stored row's parent, not on any parent the incoming model
      // names.
      AssertPermission((int)OperationType.Update, modelOrig.Parent);
      OnUpdating(modelOrig, model, true);
      model = _repository.UpdateFull(model);
      OnUpdated(modelOrig, model, true);
      _repository.Save();
      Log((int)LogEvent.UpdateChild, modelOrig.Parent, typeof(DefinitionPositionCategory).GetDescription());
      return model;
    }
  }
}
