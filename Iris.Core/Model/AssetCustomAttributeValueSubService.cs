using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Sub-service for custom attribute values associated with assets.
    /// </summary>
    [IgnoreService]
    public class AssetCustomAttributeValueSubService<TAsset, TAssetCustomAttribute> : ModelChildService<TAsset, TAssetCustomAttribute, IAssetService>
        where TAsset : Asset
        where TAssetCustomAttribute : ModelChildJoin<TAsset, CustomAttributeValue>, new()
    {
        /// <summary>
        /// Creates a new asset attribute value sub service using the specified repository to persist its entities to a
        /// data store.
        /// </summary>
        /// <param name="repository">The repository to use to persist entities to a data store.</param>
        /// <param name="authorizer">The authorizer used to authorize calls.</param>
        /// <param name="logger">The application logger.</param>
        /// <param name="settings">The service settings to use, or null to use defaults.</param>
        /// <param name="valueService">The service used to get and edit <see cref="CustomAttributeValue" />.</param>
        public AssetCustomAttributeValueSubService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IAssetService> logger, IUserSettingsProvider settings,
            CustomAttributeValueSubService valueService)
            : base(repository, authorizer, logger, settings)
        {
            _valueService = valueService;
        }

        /// <summary>
        /// Adds a new asset attribute value to the specified asset and returns it.
        /// A new custom attribute value with the specified name and attribute ID is created and linked to the
        /// newly created asset attribute value.
        /// </summary>
        /// <param name="assetId">The ID of the parent asset.</param>
        /// <param name="customAttributeId">The ID of the associated custom attribute.</param>
        /// <param name="newCustomAttributeValueName">The name of the new custom attribute value.</param>
        /// <returns>The added asset attribute value entity.</returns>
        public TAssetCustomAttribute Add(int assetId, int customAttributeId, string newCustomAttributeValueName)
        {
            // Adding a value changes the parent asset, so Update permission on that asset is
            // checked before anything is written.
            var asset = GetParentSafe(assetId);
            AssertPermission((int)OperationType.Update, asset);

            var customAttributeValue = new CustomAttributeValue { CustomAttributeId = customAttributeId, Name = newCustomAttributeValueName };
            // The value is added first so that its Id can be set as JoinId on the new join row.
            customAttributeValue = _valueService.Add(customAttributeValue);

            var assetCustomAttribute = _repository.Add(new TAssetCustomAttribute
            {
                ParentId = assetId,
                JoinId = customAttributeValue.Id
            });

            _repository.Save();
            return assetCustomAttribute;
        }

        /// <summary>
        /// Removing a link needs Update permission on the parent asset. The value's key is read
        /// before the join row is removed. The value service then gets the parent id and that key
        /// and decides what happens to the value itself.
        /// </summary>
        public override TAssetCustomAttribute Remove(params object[] keyValues)
        {
            var assetAttribute = GetSafe(keyValues);
            var customAttributeValueKey = assetAttribute.Join.GetKeyValues();
            AssertPermission((int)OperationType.Update, assetAttribute.Parent);

            assetAttribute = _repository.Remove(assetAttribute);
            _valueService.RemoveUnsharedUnused(assetAttribute.ParentId, customAttributeValueKey);
            _repository.Save();

            return assetAttribute;
        }


        #region Sub Services

        private readonly CustomAttributeValueSubService _valueService;

        #endregion
    }
}
