using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using LinqKit;

using Belrelin.Core.Model;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Miroro.Common.Core.Infrastructure;
using Iris.Core.Infrastructure;
using Iris.Hub.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Shared logic for every asset kind: cloning, bulk edits, images, local and cross-instance
    /// search, import, and keeping present location and mutual-aid readiness in step on add and
    /// update. Subclasses supply defaults, files and external searches.
    /// </summary>
    public abstract class AssetService<TAsset, TDef> : ModelOrgEntityService<TAsset, IAssetService>, IAssetService<TAsset, TDef>
        where TAsset : Asset, new()
        where TDef : Definition, new()
    {
        #region Fields

        /// <summary>
        /// Id of the local instance. Queries with any other InstanceId go to external instances.
        /// GetInstanceOrgs needs exactly one Instance row with this id.
        /// </summary>
        private const Int32 LocalInstanceId = 1;

        protected readonly IExternalInstanceService _externalInstanceService;

        protected readonly IImageManager _imageManager;

        /// <summary>
        /// Written in OnAssetUpdating and read in OnAssetUpdated. This field carries the pre-update
        /// image id from one handler to the other.
        /// </summary>
        protected Int32? _originalImageId;

        #endregion Fields

        #region Properties

        public IDefinitionService<TDef> Definition { get; protected set; }

        public IContactService Contact { get; protected set; }

        public IContractService Contract { get; protected set; }

        public ILocationService Location { get; protected set; }

        public ICustomAttributeService CustomAttribute { get; protected set; }

        #endregion Properties

        #region Constructors

        public AssetService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IAssetService> logger, IUserSettingsProvider settings,
            IUserOrgSession userSession, IDefinitionService<TDef> definition, IContactService contact, IContractService contract,
            ILocationService location, ICustomAttributeService customAttribute, IExternalInstanceService externalInstanceService, IImageManager imageManager)
            : base(repository, authorizer, logger, settings, userSession)
        {
            _externalInstanceService = externalInstanceService;
            _imageManager = imageManager;

            Definition = definition;
            Contact = contact;
            Contract = contract;
            Location = location;
            CustomAttribute = customAttribute;

            Adding += OnAssetAdding;
            Added += OnAssetAdded;
            Updating += OnAssetUpdating;
            Updated += OnAssetUpdated;
        }

        #endregion Constructors

        #region Methods - ITypedModelService<TAsset, TDef> Implementation

        public abstract TAsset GetDefault(Int32? definitionId, Int32? typeId);

        #endregion Methods - ITypedModelService<TAsset, TDef> Implementation

        #region Methods - IAssetService<TAsset, TDef> Implementation

        public abstract void AddFile(TAsset model, File file);

        /// <summary>
        /// get all the assets in held by the specified set of asset id's
        /// the id's correspond to the primary keys of the desired assets
        /// </summary>
        /// <param name="assetIds">list of assets id/primary keys</param>
        /// <returns>the belove requested assets (if any)</returns>
        public IEnumerable<TAsset> GetAll(IEnumerable<int> assetIds)
        {
            // Filters within the context entities, so ids outside the current context or unknown
            // ids yield nothing. The query runs only when enumerated.
            return GetContextEntities().Where(a=>assetIds.Contains(a.Id));
        }
        
        /// <summary>
        /// does a shallow clone (copy) of the given argument until we reach the
        /// distinctness limit specified by the size argument
        /// </summary>
        /// <param name="asset">the main asset to begin the cloning process</param>
        /// <param name="count">how many times to clone this asset</param>
        /// <returns>a limited clone/copy of the asset argument</returns>
        public IEnumerable<TAsset> Clone(TAsset asset, Int32 count)
        {
            return Clone(asset.Id, count);
        }

        /// <summary>
        /// does a shallow clone (copy) of the given argument until we reach the
        /// distinctness limit specified by the size argument
        /// </summary>
        /// <param name="id">the id of the main asset to begin the cloning process</param>
        /// <param name="count">how many times to clone this asset</param>
        /// <returns>a limited clone/copy of the asset argument</returns>
        public IEnumerable<TAsset> Clone(Int32 id, Int32 count)
        {

            // A negative count makes the List constructor throw ArgumentOutOfRangeException. A
            // count of zero returns an empty list.
            List<TAsset> results = new List<TAsset>(count);

            TAsset exampleAsset = _repository.Get<TAsset>(id);
            Int32 maxClones = _settings.GetSystemValue<Int32>(CustomSettings.MaxAssetCloneCount, 100);

            IModelDistinctor<TAsset> distinctor = GetCloneDistincter();

            // Require create permission on the asset to clone it.  Also, we have pre-set ownening org
            // on this function since we want the resulting assets to be in the same org as the original.
            // see GetCloneDistincter()..
            AssertPermission((int)OperationType.Create, exampleAsset);

            // Uses the same setting and default of 100 as GetMaxCloneCount. With the default, 101
            // throws before any clone is made.
            if (count > maxClones)
            {
                throw new Exception("You may clone an asset up to " + maxClones + " times.");
            }

            for (Int32 i = 0; i < count; i++)
            {
                // Every clone copies the original asset, never the previous clone. One distinctor
                // is reused for the whole call.
                TAsset clone = Clone(distinctor, exampleAsset);
                clone = AddUnified(clone);
                results.Add(clone);
            }

            return results;
        }

        /// <summary>
        /// Only the ids are used. Each asset is reloaded, so unsaved changes on the passed objects
        /// are ignored.
        /// </summary>
        public IEnumerable<TAsset> UpdateBulk(IEnumerable<TAsset> assets, AssetBulkUpdateTemplate assetTemplate)
        {
            return UpdateBulk(assets.Select(r => r.Id), assetTemplate);
        }

        public IEnumerable<TAsset> UpdateBulk(IEnumerable<Int32> assetIds, AssetBulkUpdateTemplate assetTemplate)
        {
            List<TAsset> assets = new List<TAsset>();

            // Assets go through the normal Update one at a time, in the given order. An exception
            // ends the loop after earlier assets were already passed to Update.
            foreach (Int32 id in assetIds)
            {
                TAsset asset = GetSafe(id);
                assetTemplate.Update(asset);
                asset = Update(asset);
                assets.Add(asset);
            }

            return assets;
        }

        public IEnumerable<TAsset> RemoveBulk(IEnumerable<TAsset> assets)
        {
            return RemoveBulk(assets.Select(r => r.Id));
        }

        /// <summary>
        /// Ids are removed one at a time, in the given order, through the normal Remove. A repeated
        /// id is passed to Remove again.
        /// </summary>
        public IEnumerable<TAsset> RemoveBulk(IEnumerable<int> assetIds)
        {
            List<TAsset> assets = new List<TAsset>();

            foreach (Int32 id in assetIds)
            {
                TAsset asset = Remove(id);
                assets.Add(asset);
            }

            return assets;
        }

        /// <summary>
        /// Only attaches an unsaved Image to the model. UpdateUnifiedReferences stores it through
        /// the image manager and sets ImageId.
        /// </summary>
        public void AddImage(TAsset model, File imageFile)
        {
            model.Image = new Image() { File = imageFile };
        }

        public Image GetImage(Int32 assetId)
        {
            TAsset asset = GetSafe(assetId);

            AssertPermission((int)OperationType.Read, asset);

            if (asset.ImageId == null)
            {
                return null;
            }

            return _imageManager.GetImage(asset.ImageId.Value);
        }

        public Image AddImage(Int32 assetId, File file)
        {
            // Works on a copy with ids kept, so the partial update writes only ImageId.
            TAsset asset = (TAsset)GetSafe(assetId).Copy(deep: false, keepIds: true);

            AssertPermission((int)OperationType.Update, asset);

            // The new image is stored first. RemoveImage then reloads the asset, clears and saves
            // ImageId, and deletes the old image. After that the new id is written.
            Image image = _imageManager.AddImage(file);

            // Remove any existing image
            if (asset.ImageId != null)
            {
                RemoveImage(assetId);
            }

            asset.ImageId = image.Id;

            // Update only the image id, do not trigger model lifecycle or validation
            _repository.UpdatePartial(asset).Set(m => m.ImageId).Update();
            _repository.Save();

            return image;
        }

        public Image RemoveImage(Int32 assetId)
        {
            TAsset asset = (TAsset)GetSafe(assetId).Copy(deep: false, keepIds: true);

            AssertPermission((int)OperationType.Update, asset);

            // The asset's reference is cleared and saved before the image is deleted. Returns null
            // when the asset has no image.
            if (asset.ImageId != null)
            {
                Int32 imageId = (Int32)asset.ImageId;
                asset.ImageId = null;

                // Update only the image id, do not trigger model lifecycle or validation
                _repository.UpdatePartial(asset).Set(m => m.ImageId).Update();
                _repository.Save();

                return _imageManager.RemoveImage(imageId);
            }
            return null;
        }

        public Image RemoveImage(TAsset model)
        {
            return RemoveImage(model.Id);
        }

        #endregion Methods - IAssetService<TAsset, TDef> Implementation

        #region Methods - IModelSearchService<TAsset> Implementation

        public IEnumerable<TAsset> Search(AssetQuery query)
        {
            return SearchInternal(query);
        }

        public IEnumerable<TAsset> Search(AssetQuery query, OrderedPage orderedPage)
        {
            var results = SearchInternal(query);
            return base.GetPage(results, orderedPage);
        }
        #endregion Methods - IModelSearchService<TAsset> Implementation

        #region Methods - IHubAssetService<TAsset, TDef> Implementation

        public abstract IInstanceAsset GetExternal(Int32 instanceId, Int32 assetId);

        /// <summary>
        /// External searches start as a task while the local search runs on this thread; then this
        /// blocks until the external ones finish. Results are written into the query objects in
        /// place and read back by re-enumerating queries. Callers must therefore pass a
        /// materialized collection, not a lazily projected one.
        /// </summary>
        public IEnumerable<InstanceAssetHeader> Search(IEnumerable<InstanceAssetQuery> queries)
        {
            GetLocalExternalQueries(queries, out InstanceAssetQuery localQuery, out IEnumerable<InstanceAssetQuery> externalQueries);

            Task externalSearch = SearchExternalAssets(externalQueries);

            if (localQuery != null)
            {
                SearchLocalInstance(localQuery);
            }

            externalSearch.Wait();

            return queries.SelectMany(m => m.Results);
        }


        /// <summary>
        /// Same flow as the search above. Here each instance fills one ordered page, and the page
        /// size is handed to InstanceAssetQueryResults.
        /// </summary>
        public InstanceAssetQueryResults Search(IEnumerable<InstanceAssetQueryOffset> queries, OrderProperty orderProperty)
        {

            //Because the expected behavior is signle page results (as the class is named InstanceAssetQueryResults),
            //set set the page size to no less then the page size.
            int pageSize = _settings.GetValue<int>(Settings.PageSize, 25);

            GetLocalExternalQueries(queries, out InstanceAssetQueryOffset localQuery, out IEnumerable<InstanceAssetQueryOffset> externalQueries);
            //Start async request to external instances
            Task externalSearch = SearchExternalAssets(externalQueries);

            if (localQuery != null)
            {
                SearchLocalInstance(localQuery);
            }

            externalSearch.Wait();

            return new InstanceAssetQueryResults(queries, orderProperty, pageSize);
        }

        protected abstract Task SearchExternalAssets(IEnumerable<InstanceAssetQuery> externalQueries);
        protected abstract Task SearchExternalAssets(IEnumerable<InstanceAssetQueryOffset> externalQueries);

        #endregion Methods - IHubAssetService<TAsset, TDef> Implementation

        #region Methods - IImportHandler Implementation

        public virtual ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
        {
            var referenceHandler = new ImportModelOrgEntityReuseOrAddHandler<TAsset>(_repository, _authorizer,
                new ModelOrgEntityMatcher<TAsset>(_repository), new ModelNameGenerator<TAsset>(new ModelOrgEntityMatcher<TAsset>(_repository), m => m.Name));
            return ImportInternal(manager, modelTypeMeta, model, referenceHandler);
        }
        #endregion Methods - IImportHandler Implementation

        #region Methods - IAssetService Implementation

        public IEnumerable<AssetStatus> GetStatuses()
        {
            // Statuses come back sorted by name.
            return _repository.GetAll<AssetStatus>().OrderBy(m => m.Name);
        }

        public Org GetCurrentOrg()
        {
            return _userSession.CurrentOrg;
        }

        public IEnumerable<InstanceOrg> GetInstanceOrgs()
        {
            // Readable local orgs come first in authorizer order, each with the local Instance as
            // parent. External orgs follow, sorted by instance name and then org name.
            IEnumerable<Org> orgs = ((IOrgAuthorizer)_authorizer).GetOrgs<TAsset>((int)OperationType.Read);
            IEnumerable<InstanceOrg> externalOrgs = _externalInstanceService.GetOrgs<TAsset>((int)OperationType.Read);

            // Single throws if the local instance row is missing or duplicated.
            var localInstance = _repository.GetAll<Instance>().Where(i => i.Id == LocalInstanceId).Single();

            return orgs.Select(o => new InstanceOrg() { Id = o.Id, ParentId = localInstance.Id, Parent = localInstance, Name = o.Name })
                .Concat(externalOrgs.OrderBy(io => io.Instance.Name).ThenBy(io => io.Name));
        }

        public Int32 GetMaxCloneCount()
        {
            // Must match the limit and default enforced in Clone.
            return _settings.GetSystemValue(CustomSettings.MaxAssetCloneCount, 100);
        }

        #endregion Methods - IAssetService Implementation

        #region Methods - Event Routines

        protected virtual void OnAssetAdding(Object sender, ModelEventArgs<TAsset> e)
        {
        }

        /// <summary>
        /// Runs after an add. When the flag is set, the present location id takes the home id.
        /// </summary>
        protected virtual void OnAssetAdded(Object sender, ModelEventArgs<TAsset> e)
        {
            if (e.Model.PresentLocationSameAsHome)
            {
                e.Model.PresentLocationId = e.Model.HomeLocationId;
            }

            // The flag is rebuilt from the ids, so the stored value never contradicts them.
            // Example: home 5 and present 5 give true; home 5 and present 7 give false; both null
            // give false.
            e.Model.PresentLocationSameAsHome = (e.Model.PresentLocationId != null && e.Model.PresentLocationId == e.Model.HomeLocationId) ? true : false;

            e.Model.CalculateMutualAidReadiness();
        }

        protected virtual void OnAssetUpdating(Object sender, ModelUpdateEventArgs<TAsset> e)
        {
            // Keeps the stored image id so OnAssetUpdated can tell whether the image changed.
            _originalImageId = e.OriginalModel.ImageId;
        }

        protected virtual void OnAssetUpdated(Object sender, ModelUpdateEventArgs<TAsset> e)
        {
            // When adding an asset, if the asset does not contain a location object reference (even though pointing to
            // a valid ID), then Entity Framework will never detect changes to the assets Location object thereby
            // preventing a location object from being added to the asset when adding (or updating, for that matter)
            // look-up tables will need to have their way with this so that feedback with correct locations will
            // get populated.
            if (e.Model.HomeLocationId != null && e.Model.HomeLocation == null)
            {
                e.Model.HomeLocation = _repository.Get<Location>(e.Model.HomeLocationId);
            }

            // HomeLocation must already be loaded here, because a flagged present location copies
            // both the id and the object.
            if (e.Model.PresentLocationSameAsHome)
            {
                e.Model.PresentLocationId = e.Model.HomeLocationId;
                e.Model.PresentLocation = e.Model.HomeLocation;
            }
            else
            {
                if (e.Model.PresentLocationId != null && e.Model.PresentLocation == null)
                {
                    e.Model.PresentLocation = _repository.Get<Location>(e.Model.PresentLocationId);
                }
            }

            e.Model.PresentLocationSameAsHome = (e.Model.PresentLocationId != null && e.Model.PresentLocationId == e.Model.HomeLocationId) ? true : false;

            // Runs after the locations are loaded, because readiness needs loaded locations with
            // coordinates.
            e.Model.CalculateMutualAidReadiness();

            // The old image is deleted whenever ImageId changed and an old id existed. Clearing
            // ImageId to null deletes the old image too.
            if (e.Model.ImageId != _originalImageId)
            {
                //remove the old image so its not dangling
                if (_originalImageId != null)
                {
                    _imageManager.RemoveImage((Int32)_originalImageId);
                }
            }
        }

        /// <summary>
        /// The keyword matches either the asset name or the status name, combined with OR.
        /// </summary>
        protected override Expression<Func<TAsset, Boolean>> GetSearchPredicate(String keyword)
        {
            var predicate = PredicateBuilder.New<TAsset>()
                .Or(m => m.Name.Contains(keyword))
                .Or(m => m.Status.Name.Contains(keyword));
            return predicate;
        }

        #endregion Methods - Event Routines

        #region Methods - Protected

        protected override TAsset UpdateUnifiedReferences(TAsset model)
        {
            model = base.UpdateUnifiedReferences(model);

            // Image and location objects attached to the model are added through their own
            // services. Their new ids then replace any id already set, so an attached object wins
            // over an existing id.
            if (model.Image != null)
            {
                // image does not belong to this org, so we just want the org agnostic image add
                // used by Contact as well.
                model.Image = _imageManager.AddImage(model.Image.File);
                model.ImageId = model.Image.Id;
            }

            if (model.HomeLocation != null)
            {
                model.HomeLocation = Location.Add(model.HomeLocation);
                model.HomeLocationId = model.HomeLocation.Id;
            }

            if (model.PresentLocation != null)
            {
                model.PresentLocation = Location.Add(model.PresentLocation);
                model.PresentLocationId = model.PresentLocation.Id;
            }

            return model;
        }

        protected virtual InstanceAssetHeader ConvertToHeader(Instance instance, TAsset model)
        {
            return new InstanceAssetHeader(instance, model);
        }

        protected ModelBase ImportInternal(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model, IImportHandler handler)
        {
            //Make sure we have the right model
            if (model == null || !(model is TAsset))
            {
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(TAsset).Name);
            }

            //Do the primary import
            TAsset importModel = (TAsset)handler.Import(manager, modelTypeMeta, model);

            // Readiness is recomputed and saved only when the manager persists changes. Otherwise
            // the imported model is returned unsaved.
            if (manager.PersistChanges)
            {
                UpdatePostImport(importModel);
                _repository.Save();
            }

            return importModel;
        }

        protected virtual void UpdatePostImport(TAsset model)
        {
            model.CalculateMutualAidReadiness();
        }

        protected virtual IModelDistinctor<TAsset> GetCloneDistincter()
        {
            //set the name of the new asset to the new prefix + "1" if there is a conflict.
            var distinctor = new ModelEntityMatcher<TAsset>(_repository);

            return new ModelNameGenerator<TAsset>(distinctor, m => m.Name, " - Copy ");
        }

        protected virtual TAsset Clone(IModelDistinctor<TAsset> distinctor, TAsset modelOrig)
        {
            // A deep copy without ids, so the clone is saved as a new row. MakeDistinct then
            // renames it before it is added.
            TAsset asset = (TAsset)modelOrig.Copy(deep: true, keepIds: false);
            distinctor.MakeDistinct(asset);
            
            //  Reset the status of the cloned asset to "Ready"
            asset.StatusId = 1;

            return asset;
        }

        #endregion Methods - Protected

        #region Methods - Private

        private IQueryable<TAsset> SearchInternal(AssetQuery query)
        {
            IQueryable<TAsset> searchResult = null;
            // When the query lists any orgs, candidates come from every org the authorizer grants
            // read on for _targetId. Otherwise they come from the context entities.
            if (query.OrgIds != null && query.OrgIds.Any())
            {
                var orgIds = ((IOrgAuthorizer)_authorizer).GetOrgs(_targetId, (int)OperationType.Read).Select(o => o.Id);
                searchResult = _repository.GetAll<TAsset>(_ => orgIds.Contains(_.OrgId));

            }
            else
            {
                searchResult = GetContextEntities();
            }

            return searchResult.Where(query.GetExpression<TAsset>().Expand());
        }

        //Sorta self explanitory.  Used to partition queries by local and external instances.
        private void GetLocalExternalQueries<TQuery>(IEnumerable<TQuery> queries, out TQuery localQuery, out IEnumerable<TQuery> externalQueries) where TQuery : InstanceAssetQuery
        {
            List<TQuery> externalQueriesList = new List<TQuery>();
            localQuery = null; // assume null in case all queries are external
            externalQueries = externalQueriesList; // when we have _completely_ typed externalQueries

            foreach (TQuery query in queries)
            {
                // Loads each query's Instance so that result headers can carry it.
                query.Instance = _repository.Get<Instance>(query.InstanceId);
                // Only one local query is kept. A later query for the local instance replaces an
                // earlier one.
                if (query.InstanceId == LocalInstanceId)
                {
                    localQuery = query;
                }
                else
                {
                    externalQueriesList.Add(query);
                }
            }
        }

        private void SearchLocalInstance(InstanceAssetQuery query)
        {
            // ToList runs the query once, so Results projects over a fixed list.
            var localResults = SearchInternal(query.Query).ToList();
            query.Results = localResults.Select(a => ConvertToHeader(query.Instance, a));
        }

        private void SearchLocalInstance(InstanceAssetQueryOffset query)
        {
            var localResults = SearchInternal(query.Query);
            // The order is set on the offset from the translated property name before paging. A
            // blank name comes from a blank key or from instance-name ordering.
            query.OrderedOffset.SetOrder(typeof(TAsset), TranslateOrder(query.OrderedOffset.OrderPropertyText), query.OrderedOffset.IsAscending);
            var fetchPage = GetPage(localResults, query.OrderedOffset).ToList();
            query.Results = fetchPage.Select(a => ConvertToHeader(query.Instance, a));
        }

        /// <summary>
        /// Maps client order keys, case-insensitively, to TAsset property paths. Example: "OrgName"
        /// becomes "Org.Name".
        /// </summary>
        private static string TranslateOrder(string order)
        {
            if (string.IsNullOrWhiteSpace(order))
            {
                return string.Empty;
            }

            switch (order.ToLower())
            {
                case "instancename":
                    return string.Empty;//this is not sortable by this service
                case "orgname":
                    return "Org.Name";
                case "assetname":
                    return "Name";
                case "status":
                    return "Status.Name";
                default:
                    // Unknown keys pass through unchanged, so they must already be valid property
                    // paths.
                    return order;
            }
        }
        #endregion Methods - Private
    }
}
