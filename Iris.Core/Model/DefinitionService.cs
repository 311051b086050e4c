using LinqKit;
using Miroro.Common.Core;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Iris.Core.Model
{
    /// <summary>
    /// Abstract base class for services that assist in managing definitions.
    /// </summary>
    /// <typeparam name="TDef">The type of definition to manage.</typeparam>
	public abstract class DefinitionService<TDef> : ModelEntityService<TDef, IDefinitionBaseService>, IDefinitionService<TDef>
		where TDef : Definition, new()
	{
        private readonly int _initialStatusId;
        private readonly int _publishStatusId;

        #region Properties

        /// <summary>
        /// Gets the status ID of obsolete resource definitions.
        /// </summary>
		public int ObsoleteStatusId { get; protected set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DefinitionService class.
        /// </summary>
        /// <param name="repository">The <see cref="Repository"/> to use for data access.</param>
        /// <param name="authorizer"><see cref="Authorizer"/> to handle permissions regarding access to service functions.</param>
        /// <param name="logger"><see cref="Miroro.Common.Core.Infrastructure.ILogger"/> for logging entity changes.</param>
        /// <param name="settings"><see cref="Miroro.Common.Core.Infrastructure.IUserSettingsProvider"/> for accessing system settings.</param>
        public DefinitionService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionBaseService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
		{
            // The status IDs are read once, when the service is constructed.
            _initialStatusId = _settings.GetSystemValue<int>(CustomSettings.InitialStatusId);
            _publishStatusId = _settings.GetSystemValue<int>(CustomSettings.PublishStatusId);
            ObsoleteStatusId = _settings.GetSystemValue<int>(CustomSettings.ObsoleteStatusId);

            // Publish writes through the repository directly and does not raise Updating.
            // HandleUpdating would reject it anyway, because it refuses any new model with
            // IsPublished set. For that reason Publish runs the tier and publish checks itself.
            Adding += HandleAdding;
            Updating += HandleUpdating;
            Removing += HandleRemoving;
		}

		#endregion

		#region Public Methods

        /// <summary>
        /// Gets the FEMA IDs of all resource definitions that have been or have not been published.
        /// </summary>
        /// <param name="isPublished">A value indicating whether to return published resource definitions.</param>
        /// <returns>A list of three-part IDs.</returns>
		public IEnumerable<string> GetFemaIds(bool? isPublished = null)
		{
			// A null isPublished returns both published and unpublished IDs.
			return base.GetContextEntities()
				.Where(d => isPublished == null || d.IsPublished == isPublished)
				.Select(d => d.FemaId);
        }

        /// <summary>
        /// Gets the resource definitions that have been or have not been published.
        /// </summary>
        /// <param name="isPublished">A value indicating whether to return published resource definitions.</param>
        /// <returns>A list of resource definition.</returns>
		public IEnumerable<TDef> GetAll(bool isPublished)
		{
			return Order(GetContextEntities().Where(d => d.IsPublished == isPublished));
		}

        /// <summary>
        /// Gets a single resource definition.
        /// </summary>
        /// <param name="femaId">The FEMA ID of the resource definition to get.</param>
        /// <param name="isPublished">A value indicating whether to retrieve a published resource definition.</param>
		public virtual TDef Get(string femaId, bool isPublished)
		{
			// This reads the repository directly rather than GetContextEntities, so the
			// obsolete-status filter does not apply. A null result skips the permission check and
			// is returned as is.
			var model = _repository.GetAll<TDef>(d => d.FemaId == femaId && d.IsPublished == isPublished).FirstOrDefault();
			if (model != null)
            {
                AssertPermission((int)OperationType.Read, model);
            }

			return model;
		}

        /// <summary>
        /// Gets a default resource definition for creating a new resource definition.
        /// </summary>
        /// <returns>The constructed default resource definition.</returns>
		public override TDef GetDefault(bool isTemplate = false)
		{
            TDef result = base.GetDefault(isTemplate);
            result.FemaId = GetNewFemaId();
            InitializeDefault(result);

            return result;            
		}

        /// <summary>
        /// Gets a new (unsaved) resource definition from an existing resource definition, typically to create a new definition from a "template".
        /// </summary>
        /// <param name="publishedId">The ID of the model from which to draw default data.</param>
        /// <returns>A new resource definition with several values taken from an existing resource definition.</returns>
		public virtual TDef GetDefault(int publishedId)
		{
            TDef publishedModel = GetSafe(publishedId);
            // The tier is checked on the source, so a National definition cannot serve as a
            // template.
            EnforceTierRules(publishedModel);
            // No new FemaId is assigned here, unlike GetDefault(bool). The result carries whatever
            // FemaId the copy holds.
            TDef result = (TDef)publishedModel.Copy(true, false);

            InitializeDefault(result);
            // Permission is evaluated on the reset copy, which is Local tier and unpublished, not
            // on the source.
            AssertPermission((int)OperationType.Read, result);

            return result;
		}

        /// <summary>
        /// Publishes a resource definition.
        /// </summary>
        /// <param name="id">The ID of the resource definition to publish.</param>
        /// <returns>The published resource definition.</returns>
		public TDef Publish(int id)
		{
            TDef defOrig = GetSafe(id);
            // The copy takes the published values, so defOrig keeps the pre-publish state for the
            // rule checks and the permission comparison.
            TDef defNew = (TDef)defOrig.Copy(false, true);
            IEnumerable affectedModels = null;
            
            // Validate publish state
            EnforceTierRules(defOrig);
            // This rejects a source that is already published, so the same row cannot be published
            // twice.
            EnforcePublishRules(defOrig);
			
			defNew.IsPublished = true;
			defNew.StatusId = _publishStatusId;
			// Local time, the same as the Updated stamps set in the Adding and Updating handlers.
			defNew.Updated = DateTime.Now;

            AssertPermission((int)OperationType.Update, defOrig, defNew);

            // If the FEMA ID already exists as published, then save the current published definition as an older definition
            TDef defOldPublished = _repository.GetAll<TDef>().SingleOrDefault(d => d.FemaId.Equals(defOrig.FemaId, StringComparison.OrdinalIgnoreCase) && d.IsPublished == true);
            // SingleOrDefault above throws if more than one published definition shares the
            // FemaId, ignoring case, so at most one published row per FemaId is expected.
            if (defOldPublished != null)
            {
                // Get all affected resources before we assign new FEMA ID
                affectedModels = GetAffectedModels(defOldPublished);

                // Assign FEMA ID of old resource and save only changed fields (FEMA ID, Name, StatusId)
                defOldPublished.FemaId = GetNewFemaId();
                defOldPublished.Name = defOldPublished.FemaId;
                // The obsolete status hides this row from GetContextEntities. Renaming it to a new
                // generated ID frees its FemaId for defNew.
                defOldPublished.StatusId = ObsoleteStatusId;
                _repository
                    .UpdatePartial(defOldPublished)
                    .Set(d => d.FemaId)
                    .Set(d => d.Name)
                    .Set(d => d.StatusId)
                    .Update();

                // Save changes
                _repository.Save();
            }

            // Save the published state of the definition
			_repository
				.UpdatePartial(defNew)
				.Set(d => d.IsPublished)
				.Set(d => d.StatusId)
				.Set(d => d.Updated)
				.Update();

			// This save comes after the old published row was renamed and saved, so the FemaId is
			// never held by two published rows at the same time.
			_repository.Save();

            if (affectedModels != null)
            {
                // This runs after the new published state is saved. affectedModels was gathered
                // while the old published row still held the shared FemaId, because renaming it
                // would have changed what GetAffectedModels sees.
                PostPublishUpdate(defNew, affectedModels);
            }
			
            // Remove old resource definition
            if (defOldPublished != null)
            {
                // Removal comes last, so PostPublishUpdate handles the models tied to the old
                // definition before that definition and its children are deleted.
                _repository.RemoveChildren(defOldPublished);
                _repository.Remove(defOldPublished);
                _repository.Save();
            }

            return defNew;
		}

        /// <summary>
        /// Gets the mission areas to be associated with resource definitions.
        /// </summary>
        /// <returns>A list of <see cref="Belrelin.Core.Model.MissionArea"/>.</returns>
		public IEnumerable<MissionArea> GetMissionAreas()
		{
            // This checks permission at the type level, not per entity.
            _authorizer.AssertPermission<MissionArea>((int)OperationType.Read);
			return _repository.GetAll<MissionArea>().OrderBy(m => m.Name);
		}

        /// <summary>
        /// Gets the core capabilities to be associated with resource definitions.
        /// </summary>
        /// <returns>A List of <see cref="Belrelin.Core.Model.CoreCapability"/>.</returns>
		public IEnumerable<CoreCapability> GetCoreCapabilities()
		{
            _authorizer.AssertPermission<CoreCapability>((int)OperationType.Read);
			return _repository.GetAll<CoreCapability>().OrderBy(m => m.Name);
		}

        /// <summary>
        /// Gets the grant eligible categories to be associated with resource definitions.
        /// </summary>
        /// <returns>A List of <see cref="Belrelin.Core.Model.Category"/>.</returns>
		public IEnumerable<Category> GetCategories()
		{
            _authorizer.AssertPermission<Category>((int)OperationType.Read);
			return _repository.GetAll<Category>().OrderBy(m => m.Name);
		}

        /// <summary>
        /// Gets the resource types to be associated with resource definitions.
        /// </summary>
        /// <returns>A List of <see cref="Belrelin.Core.Model.DefinitionType"/>.</returns>
		public IEnumerable<DefinitionType> GetTypes()
		{
            _authorizer.AssertPermission<DefinitionType>((int)OperationType.Read);
			// Types are ordered by their Order value, unlike the other lookups, which sort by
			// Name.
			return _repository.GetAll<DefinitionType>().OrderBy(dt => dt.Order);
        }

        /// <summary>
        /// Gets the definition types for the specified ID.
        /// </summary>
        /// <param name="id">The ID to retrieve definition types for.</param>
        /// <returns>A list of definition types.</returns>
        public abstract IEnumerable<DefinitionType> GetTypes(int id);

        /// <summary>
        /// Gets a default FEMA ID for a new resource definition.
        /// </summary>
        /// <returns>A string ID.</returns>
        public static string GetNewFemaId()
		{
            // Definition types other than these two get no prefix, and the ID is the bare encoded
            // GUID.
            string prefix = string.Empty;

            if (typeof(TDef) == typeof(DefinitionResource))
            {
                prefix = "0-508-";
            }
            else if (typeof(TDef) == typeof(DefinitionPosition))
            {
                prefix = "0-509-";
            }

            // 16 GUID bytes encode to 24 Base64 characters ending in "==", which become "CC". A
            // resource ID is therefore "0-508-" plus 24 characters, 30 in all, with no '+', '/' or
            // '='.
            return prefix + Convert.ToBase64String(Guid.NewGuid().ToByteArray())
                .Replace('+', 'A').Replace('/', 'B').Replace('=', 'C');
		}

        /// <summary>
        /// Adds a file to an resource definition.
        /// </summary>
        /// <param name="def">The resource definition to add the file to.</param>
        /// <param name="file">The file to add to the resource definition.</param>
        public abstract void AddFile(TDef def, File file);

        /// <summary>
        /// Prepares data needed to update resource definitions of a specified resource type.
        /// </summary>
        /// <param name="def">The resource definition to differentiate between National, State, and Jurisdictional Tiers.</param>
        /// <returns>A Type column containing necessary data for reflection to perform an update.</returns>
        public abstract TypeColumns PrepareTypeColumns(Definition def);

        /// <summary>
        /// Gets a private resource definition to be associated with an instance.
        /// </summary>
        /// <param name="instanceId">The ID of the instance to retrieve the resource definition from.</param>
        /// <param name="assetId">The ID of the associated instance asset containing the resource definition.</param>
        /// <param name="definitionId">The ID of ther resource definition.</param>
        /// <returns>The resource definition.</returns>
        public abstract IInstanceAssetDefinition GetExternal(int instanceId, int assetId, int definitionId);

        #endregion

        #region Overrides

        /// <summary>
        /// Filters a query to ensure that obsolete resource definitions are not included.
        /// </summary>
        /// <returns>A query of unobsolete resources.</returns>
        protected override IQueryable<TDef> GetContextEntities()
        {
            // Every query built on this, including GetFemaIds and GetAll, excludes obsolete
            // definitions.
            return base.GetContextEntities().Where(d => d.StatusId != ObsoleteStatusId);
        }

        /// <summary>
        /// Builds an expression to use to search a query.
        /// </summary>
        /// <param name="keyword">The keyword to search on.</param>
        /// <returns>An expression to use as a query predicate.</returns>
        protected override Expression<Func<TDef, bool>> GetSearchPredicate(string keyword)
        {
            // PredicateBuilder.New starts false, so a definition matches when any one clause
            // contains the keyword.
            return PredicateBuilder.New<TDef>()
                .Or(m => m.Name.Contains(keyword))
                .Or(m => m.FemaId.Contains(keyword))
                .Or(m => m.Status.Name.Contains(keyword))
				.Or(m => m.Category.Name.Contains(keyword))
				.Or(m => m.CoreCapabilityPrimary.Name.Contains(keyword))
				.Or(m => m.CoreCapabilityPrimary.MissionAreas.Any(ma => ma.Parent.Name.Contains(keyword)))
				.Or(m => m.CoreCapabilitySecondary.Name.Contains(keyword))
                .Or(m => m.CoreCapabilitySecondary.MissionAreas.Any(ma => ma.Parent.Name.Contains(keyword)));
        }

        /// <summary>
        /// Enforces tier, publish and property rules and updates the timestamp before a resource definition is updated.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="ModelUpdateEventArgs<TDef>"/> for the event.</param>
        protected void HandleUpdating(object sender, ModelUpdateEventArgs<TDef> e)
        {
            // The rules run against the stored original, so a National or published row cannot be
            // edited even if the incoming model changes its tier.
            EnforceTierRules(e.OriginalModel);
            EnforcePublishRules(e.OriginalModel, e.Model);
            EnforcePropertyRules(e.OriginalModel, e.Model);

            // The timestamp is set only after every rule has passed.
            e.Model.Updated = DateTime.Now;
        }

        /// <summary>
        /// Get a list of resources that are affected by the published resource.
        /// </summary>
        /// <param name="def">The resource definition.</param>
        /// <returns>A Queryable list of resources associated with the published definition.</returns>
        protected abstract IEnumerable GetAffectedModels(TDef def);

        /// <summary>
        /// After publishing a resource definition completes (i.e. after the updated record has been saved), simulate updating the entire resource definition. This causes any listeners for the Definition changes to be notified of the Definition update. This is typically used to automatically update associated data that must be changed.
        /// </summary>
        /// <param name="def">The updated resource definition.</param>
        /// <param name="affectedModels">A list of resources affected by publishing the resource definition.</param>
        protected abstract void PostPublishUpdate(TDef def, IEnumerable affectedModels);

        /// <summary>
        /// Validate the properties of the resource definition when updating or adding a resource.
        /// </summary>
        /// <param name="defOrig">The existing resource definition; null if a new resource definition.</param>
        /// <param name="defNew">The new resource definition; null if no new resource definition.</param>
        protected virtual void EnforcePropertyRules(TDef defOrig, TDef defNew)
        {
            // A null defNew means there is nothing to validate.
            if (defNew != null)
            {
                // Can't update a definitions's ID
                if ((defOrig != null) && (defNew.FemaId != defOrig.FemaId))
                {
                    // The comparison is ordinal and case-sensitive, so a change in letter case
                    // alone is also rejected.
                    throw new Exception("Updating a definition's ID is prohibited.");
                }

                // Can't add or update a definition with primary core capability the same as the secondary one
                if (defNew.CoreCapabilityPrimaryId == defNew.CoreCapabilitySecondaryId)
                {
                    throw new Exception("Primary Core Capability cannot equal Secondary Core Capability.");
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Initialize default values for a new resource definition object, most typically for a new object or when copying an object for a new object to use as its "template".
        /// </summary>
        /// <param name="model">The resource definition.</param>
        private void InitializeDefault(TDef model)
        {
            // Every new or copied definition starts as Local, so a copy of a higher-tier
            // definition becomes editable.
            model.Tier = Tier.Local;
            model.IsPublished = false;
            model.StatusId = _initialStatusId;
            // The Status navigation is loaded along with StatusId, so the unsaved model shows a
            // consistent status.
            model.Status = _repository.Get<DefinitionStatus>(_initialStatusId);
        }

        /// <summary>
        /// Event handler that enforces tier, publish and property rules and updates the Updated timestamp before a resource definition is added.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="ModelEventArgs<TDef>"/> for the event.</param>
        private void HandleAdding(object sender, ModelEventArgs<TDef> e)
		{
            // Added definitions must be unpublished and not National. Only Publish produces
            // published rows.
            EnforceTierRules(e.Model);
            EnforcePublishRules(e.Model);
            EnforcePropertyRules(null, e.Model);

            e.Model.Updated = DateTime.Now;
		}

        /// <summary>
        /// Event handler that ensures resource definition is not National Tier.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="ModelEventArgs<TDef>"/> for the event.</param>
        private void HandleRemoving(object sender, ModelEventArgs<TDef> e)
        {
            // Removal checks only the tier, so published definitions that are not National pass
            // this handler.
            EnforceTierRules(e.Model);
        }

        /// <summary>
        /// Ensures that a resource definition is not published.
        /// </summary>
        /// <param name="defOrig">The resource definition to determine publish status.</param>
        private void EnforcePublishRules(Definition defOrig, Definition defNew = null)
        {
            if (defOrig.IsPublished)
            {
                throw new Exception("Cannot update a published definition.");
            }
            
            if (defNew != null && defNew.IsPublished)
            {
                throw new Exception("Can only publish a definition with Publish method.");
            }
        }
        
        /// <summary>
        /// Ensures that a resource definition is not National Tier.
        /// </summary>
        /// <param name="def">The resource definition to determine Tier.</param>
        private void EnforceTierRules(Definition def)
        {
            if (def.Tier == Tier.National)
            {
                throw new Exception("Cannot update a National Tier definition.");
            }
        }

		#endregion
	}
}
