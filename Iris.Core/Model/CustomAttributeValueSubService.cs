using System;
using System.Linq;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Sub-service for the values of a custom attribute. A value name is unique within its attribute
    /// (index IX_ParentId_Name): adding a value whose name exists returns the existing value.
    /// </summary>
    [IgnoreService]
    public class CustomAttributeValueSubService : ModelChildService<CustomAttribute, CustomAttributeValue, ICustomAttributeService>
    {
        public CustomAttributeValueSubService(IRepository repository, IOrgAuthorizer authorizer, ILogger<ICustomAttributeService> logger,
            IUserSettingsProvider settings, IUserOrgSession userSession)
            : base(repository, authorizer, logger, settings)
        {
        }

        public override CustomAttributeValue Add(CustomAttributeValue model)
        {
            // The name match ignores case. Adding "red" when "Red" exists returns the existing
            // "Red" unchanged.
            var matchModel = _repository.GetAll<CustomAttributeValue>()
                .Where(m => m.ParentId == model.ParentId && m.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();

            // The existing value is returned as is. Nothing from the incoming model is applied to
            // it.
            if (matchModel != null)
                return matchModel;

            return base.Add(model);
        }

        /// <summary>
        /// Whether the current user may add custom attribute values.
        /// </summary>
        public bool IsAuthorizedToAdd()
        {
            return _authorizer.IsAuthorized(_targetId, (int)OperationType.Create);
        }

        /// <summary>
        /// Removes the specified value when its attribute's values are not shared and no asset uses it any more.
        /// Called after the asset's link to the value was removed but before it was saved: that link still counts once.
        /// </summary>
        /// <param name="assetId">The asset whose link to the value is being removed.</param>
        /// <param name="keyValues">The key value(s) of the custom attribute value.</param>
        public void RemoveUnsharedUnused(int assetId, params object[] keyValues)
        {
            var model = GetSafe(keyValues);

            if (model.Parent.ValuesShared)
                return;

            // Uses are counted across both resource and person links.
            var uses = _repository.GetAll<ResourceCustomAttributeValue>().Count(m => m.JoinId == model.Id)
                + _repository.GetAll<PersonCustomAttributeValue>().Count(m => m.JoinId == model.Id);

            // At most one use means only the link being removed remains. With one other asset
            // still linked, uses is 2 and the value is kept.
            if (uses <= 1)
            {
                _repository.Remove(model);
            }
        }
    }
}
