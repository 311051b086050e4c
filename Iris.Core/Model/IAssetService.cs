/*
 * Declares the asset service contract in two layers. The non-generic IAssetService carries the
 * shared sub-services and the cross-instance lookups, and IAssetService<TAsset, TDef> adds typed
 * operations for one asset kind and its definition kind. Code holding the generic service through
 * the non-generic interface can still reach the contact, contract, location and custom attribute
 * services.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Model;
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface IAssetService : IImportHandler
    {
        IContactService Contact { get; }
        IContractService Contract { get; }
        ILocationService Location { get; }
        ICustomAttributeService CustomAttribute { get; }

        IEnumerable<InstanceAssetHeader> Search(IEnumerable<InstanceAssetQuery> queries);
        InstanceAssetQueryResults Search(IEnumerable<InstanceAssetQueryOffset> queries, OrderProperty orderProperty);
        IInstanceAsset GetExternal(int instanceId, int assetId);
        IEnumerable<AssetStatus> GetStatuses();
        Org GetCurrentOrg();
        IEnumerable<InstanceOrg> GetInstanceOrgs();
        int GetMaxCloneCount();
    }

    /// <summary>
    /// TAsset and TDef must have public parameterless constructors, and the TDef service is reached
    /// through Definition. Most operations come in pairs, one taking loaded models and one taking
    /// ids.
    /// </summary>
    public interface IAssetService<TAsset, TDef> : IAssetService, IImportHandler, IModelEntityService<TAsset>, IDisposable
        where TAsset : Asset, new()
        where TDef : Definition, new()
    {
        IDefinitionService<TDef> Definition { get; }

        TAsset GetDefault(int? definitionId, int? typeId);
        IEnumerable<TAsset> GetAll(IEnumerable<int> assetIds);

        IEnumerable<TAsset> Clone(TAsset asset, int count);
        IEnumerable<TAsset> Clone(int assetId, int count);

        IEnumerable<TAsset> UpdateBulk(IEnumerable<TAsset> assets, AssetBulkUpdateTemplate assetTemplate);
        IEnumerable<TAsset> UpdateBulk(IEnumerable<int> assetIds, AssetBulkUpdateTemplate assetTemplate);

        IEnumerable<TAsset> RemoveBulk(IEnumerable<TAsset> assets);
        IEnumerable<TAsset> RemoveBulk(IEnumerable<int> assetIds);

        void AddFile(TAsset model, File file);
        void AddImage(TAsset model, File file);
        Image GetImage(int assetId);
        /// <summary>
        /// The id-based image methods return an Image, while AddImage(model, file) returns nothing.
        /// </summary>
        Image AddImage(int assetId, File file);
        Image RemoveImage(int assetId);
        Image RemoveImage(TAsset model);

        IEnumerable<TAsset> Search(AssetQuery query);
        IEnumerable<TAsset> Search(AssetQuery query, OrderedPage orderedPage);
    }
}
