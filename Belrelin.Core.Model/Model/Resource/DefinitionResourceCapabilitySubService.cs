/*
 * Manages the ordered capability rows under a resource definition, in the same way as the position
 * category service, with one extra step. Before an add or update is written, an attached
 * Capability object is passed through ICapabilityService.AddUnified, and the row's CapabilityId is
 * set from the result. Type serves the rows one level below.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System.Linq;

namespace Belrelin.Core.Model.Resource
{
  /// <summary>Ignored on XmlImportExport to allow deserializer to map back</summary>
  [IgnoreService]
  public class DefinitionResourceCapabilitySubService : ModelChildService<DefinitionResource, DefinitionResourceCapability, IDefinitionBaseService>
  {
    private readonly ICapabilityService _capabilityService;

    public ModelChildService<DefinitionResource, DefinitionResourceCapability, DefinitionResourceCapabilityType, IDefinitionBaseService> Type { get; protected set; }

    public DefinitionResourceCapabilitySubService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionBaseService> logger, IUserSettingsProvider settings, ICapabilityService capabilityService) : base(repository, authorizer, logger, settings)
    {
      _capabilityService = capabilityService;
      Type = new ModelChildService<DefinitionResource, DefinitionResourceCapability, DefinitionResourceCapabilityType, IDefinitionBaseService>(repository, authorizer, logger, settings);
    }

    public override DefinitionResourceCapability GetDefault(int id, bool isTemplate = false)
    {
      var model = base.GetDefault(id, isTemplate);
      // A parent id of 0 skips numbering. Otherwise Order is the siblings' maximum plus one: 3 and
      // 4 give 5, and no siblings give 1.
      if (model.ParentId != 0)
        model.Order = _repository.GetAll<DefinitionResourceCapability>().Where(m => m.ParentId == model.ParentId).Select(m => m.Order).DefaultIfEmpty(0).Max() + 1;
      return model;
    }

    public virtual DefinitionResourceCapability AddUnified(DefinitionResourceCapability model)
    {
      var parent = GetParentSafe(model.ParentId);
      // Update, not Add, is asserted on the parent, because adding a row changes that parent.
      AssertPermission((int)OperationType.Update, parent);
      OnAdding(model, true);
      model = _repository.AddFull(UpdateUnifiedReferences(model));
      OnAdded(model, true);
      _repository.Save();
      Log((int)LogEvent.AddChild, parent, typeof(DefinitionResourceCapability).GetDescription());
      return model;
    }

    public virtual DefinitionResourceCapability UpdateUnified(DefinitionResourceCapability model)
    {
      var modelOrig = GetSafe(model.GetKeyValues());
      AssertPermission((int)OperationType.Update, modelOrig.Parent);
      // OnUpdating receives the model before its Capability reference is resolved, so CapabilityId
      // may still hold the caller's value.
      OnUpdating(modelOrig, model, true);
      model = _repository.UpdateFull(UpdateUnifiedReferences(model));
      OnUpdated(modelOrig, model, true);
      _repository.Save();
      Log((int)LogEvent.UpdateChild, modelOrig.Parent, typeof(DefinitionResourceCapability).GetDescription());
      return model;
    }

    private DefinitionResourceCapability UpdateUnifiedReferences(DefinitionResourceCapability model)
    {
      // When Capability is null, CapabilityId is left as the caller set it.
      if (model.Capability != null)
      {
        model.Capability = _capabilityService.AddUnified(model.Capability);
        // The id is read from the object AddUnified returns, so the foreign key matches the stored
        // capability.
        model.CapabilityId = model.Capability.Id;
      }
      return model;
    }
  }
}
