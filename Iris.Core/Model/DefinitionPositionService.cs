/*
 * Manages position definitions by extending the generic definition service with position-specific
 * defaults, copying, publishing and validation rules. The constructor builds one sub-service per
 * child collection (core capabilities, types, categories, category types, ordering, references,
 * notes, files, links). It wires each sub-service's Adding, Updating and Removing events back to
 * this service, so any change to a child is reported as an update of its owning
 * DefinitionPosition. Reads through Get always return categories sorted by Order. Publishing
 * re-points PersonPosition rows whose FemaId matches to the newly published definition.
 */
namespace Iris.Core.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using LinqKit;
    using Miroro.Common.Core.Infrastructure;
    using Miroro.Common.Core.Model;
    using Belrelin.Core.Model;
    using Belrelin.Core.Model.Position;
    using File = Miroro.Common.Core.Model.File;
 
    /// <summary>
    /// Position definition service; the child sub-services are exposed as properties and share the
    /// repository, authorizer, logger and settings passed to the constructor.
    /// </summary>
    public class DefinitionPositionService : DefinitionService<DefinitionPosition>, IDefinitionPositionService
    {
        /// <summary>
        /// Used in UpdateUnifiedReferences to swap each category for its unified counterpart.
        /// </summary>
        private readonly ICriteriaCategoryService _categoryService;
        private readonly IServiceResolver _serviceResolver;
        /// <summary>
        /// Source of definitions for external instances, returned by GetExternal.
        /// </summary>
        private readonly IExternalInstanceService _externalInstanceService;

        public DefinitionPositionService(
            IRepository repository, 
            IAuthorizer authorizer, 
            ILogger<IDefinitionBaseService> logger, 
            IUserSettingsProvider settings,
            IFileManager fileManager,
            ICriteriaCategoryService categoryService,
            IServiceResolver serviceResolver,
            IExternalInstanceService externalInstanceService) :
            base(repository, authorizer, logger, settings)
        {
            this._categoryService = categoryService;
            this._serviceResolver = serviceResolver;
            this._externalInstanceService = externalInstanceService;

            // Each sub-service gets its own copy of the shared dependencies; only the File and
            // Link sub-services also receive this service as their parent.
            this.CoreCapability = new ModelChildService<DefinitionPosition, DefinitionPositionCoreCapability, IDefinitionBaseService>(
                repository, authorizer, logger, settings);
            this.Type = new DefinitionPositionTypeSubService(repository, authorizer, logger, settings);
            this.Category = new DefinitionPositionCategorySubService(repository, authorizer, logger, settings);
            this.Ordering = new DefinitionPositionOrderingSubService(repository, authorizer, logger, settings);
            this.Reference = new DefinitionPositionReferenceSubService(repository, authorizer, logger, settings);
            this.Note = new DefinitionPositionNoteSubService(repository, authorizer, logger, settings);
            this.File = new FileSubService<DefinitionPosition, DefinitionPositionFile, IDefinitionBaseService>(
                this, repository, authorizer, logger, settings, fileManager);
            this.Link = new LinkSubService<DefinitionPosition, DefinitionPositionLink, IDefinitionBaseService>(
                this, repository, authorizer, logger, settings);
            
            // Core Capability
            this.CoreCapability.Adding += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified); 
            this.CoreCapability.Updating += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified); 
            this.CoreCapability.Removing += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified); 

            // Type
            this.Type.Adding += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Type.Updating += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Type.Removing += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            // Category
            this.Category.Adding += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Category.Updating += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Category.Removing += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            // Category Type
            this.Category.Type.Adding += (sender, e) => this.HandleUpdating(repository, sender, e);
            // The category type handlers, including the Adding one above, pass the whole event
            // args because the model carries CategoryId rather than DefinitionId, so the owning
            // definition has to be looked up through its category.
            this.Category.Type.Updating += (sender, e) => this.HandleUpdating(repository, sender, e);
            this.Category.Type.Removing += (sender, e) => this.HandleUpdating(repository, sender, e);

            // Ordering
            this.Ordering.Adding += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Ordering.Updating += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Ordering.Removing += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            // Reference
            this.Reference.Adding += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Reference.Updating += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Reference.Removing += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            // Note
            this.Note.Adding += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Note.Updating += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Note.Removing += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            // File
            this.File.Adding += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.File.Updating += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.File.Removing += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            // Link
            this.Link.Adding += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Link.Updating += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            this.Link.Removing += (sender, e) => this.HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
        }

        public IModelChildService<DefinitionPosition, DefinitionPositionCoreCapability> CoreCapability { get; protected set; }

        public DefinitionPositionTypeSubService Type { get; protected set; }

        public DefinitionPositionCategorySubService Category { get; protected set; }

        public DefinitionPositionOrderingSubService Ordering { get; protected set; }

        public DefinitionPositionReferenceSubService Reference { get; protected set; }

        public DefinitionPositionNoteSubService Note { get; protected set; }

        public IModelChildService<DefinitionPosition, DefinitionPositionFile> File { get; protected set; }

        public IModelChildService<DefinitionPosition, DefinitionPositionLink> Link { get; protected set; }

        public override DefinitionPosition Get(int id)
        {
            // Each Get override sorts the result's categories by Order before returning it.
            return OrderCategories(base.Get(id));
        }

        public override DefinitionPosition Get(string name)
        {
            return OrderCategories(base.Get(name));
        }

        public override DefinitionPosition Get(string brarotraId, bool isPublished)
        {
            return OrderCategories(base.Get(brarotraId, isPublished));
        }

        public override DefinitionPosition GetDefault(bool isTemplate = false)
        {
            // The template path overwrites index 0 of Categories and Links, so it requires the
            // base default to already hold at least one of each.
            DefinitionPosition defaultDef = base.GetDefault(isTemplate);
            
            if (isTemplate)
            {
                defaultDef.Categories[0] = this.Category.GetDefault(isTemplate);
                defaultDef.Links[0] = this.Link.GetDefault(0, isTemplate);

                // Types are cleared on both the definition and its first category before
                // PrepareTypeColumns builds fresh type columns; the returned TypeColumns is not
                // kept and is called only for its effect on defaultDef.
                defaultDef.Types.Clear();
                defaultDef.Categories[0].Types.Clear();

                this.PrepareTypeColumns(defaultDef);
            }
            else
            {
                // A new definition gets one default category and one note whose text comes from
                // the PositionNote system setting, falling back to the literal shown.
                var note = this.Note.GetDefault();
                defaultDef.Categories.Add(this.Category.GetDefault(isTemplate));
                note.Note = this._settings.GetSystemValue(DefinitionSettings.PositionNote, "Nationally typed resources represent the minimum criteria for the associated category.");
                defaultDef.Notes.Add(note);
            }

            return defaultDef;
        }

        public override DefinitionPosition GetDefault(int publishedId)
        {
            // Builds a new draft from a published definition, replacing every file and link with
            // an unsaved copy so the draft doesn't share records with the published one.
            DefinitionPosition defaultDef = base.GetDefault(publishedId);
            
            // Files
            if (defaultDef.Files != null)
            {
                // The loop runs backwards because each pass removes entry i and appends its copy
                // at the end, which lands past i and is never revisited. Example with [A, B]: i=1
                // gives [A, B'], i=0 gives [B', A'], so the copies end up in reverse order.
                for (int i = defaultDef.Files.Count - 1; i >= 0; i--)
                {
                    // The published File is looked up by publishedId and the entry's FileId before
                    // the entry is removed.
                    File publishedFile = this.File.Get(publishedId, defaultDef.Files[i].FileId).File;

                    // Remove the file
                    defaultDef.Files.RemoveAt(i);

                    // Copy the published file and use the copy as the new one
                    string newFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                    // The physical file is duplicated under a random name in the temp directory,
                    // so the new File record points at its own copy rather than the published
                    // path.
                    System.IO.File.Copy(publishedFile.Path, newFilePath);
                    this.AddFile(defaultDef, new File { Name = publishedFile.Name, MimeType = publishedFile.MimeType, Size = publishedFile.Size, Path = newFilePath });
                }
            }

            // Links
            if (defaultDef.Links != null)
            {
                for (int i = defaultDef.Links.Count - 1; i >= 0; i--)
                {
                    // Only Name and Address are carried over; the new Link and its
                    // DefinitionPositionLink have no ids and so become new records.
                    Link publishedLink = this.Link.Get(publishedId, defaultDef.Links[i].LinkId).Link;
                    
                    // Remove the link
                    defaultDef.Links.RemoveAt(i);

                    // Copy the published link and use the copy as the new one
                    defaultDef.Links.Add(new DefinitionPositionLink { Link = new Link { Name = publishedLink.Name, Address = publishedLink.Address } });
                }
            }

            return defaultDef;
        }

        public override void AddFile(DefinitionPosition def, File file)
        {
            // Creates the list on first use so callers such as the published-copy loop can add
            // files to a definition that has none.
            if (def.Files == null)
            {
                def.Files = new List<DefinitionPositionFile>();
            }

            // DefinitionId is taken from def.Id at call time, which is still the unsaved id for a
            // freshly built default.
            def.Files.Add(new DefinitionPositionFile { DefinitionId = def.Id, File = file });
        }

        public override TypeColumns PrepareTypeColumns(Definition def)
        {
            // Types come from the definition itself when it is an external instance asset
            // definition, otherwise from this service's full type list; the column count defaults
            // to 2 and the cell texts to the literals shown.
            TypeColumns typeColumns = new TypeColumns
            {
                Types = def is IInstanceAssetDefinition ? ((IInstanceAssetDefinition)def).GetTypes() : this.GetTypes().ToList(),
                MaxColumnsPerRow = this._settings.GetSystemValue(DefinitionSettings.MaxPositionTypeColumnCount, 2),
                DefaultCellText = this._settings.GetSystemValue(DefinitionSettings.CellText, "Not Specified"),
                DefaultEmptyCellText = this._settings.GetSystemValue(DefinitionSettings.EmptyCellText, "Not Applicable")
            };

            // The dictionary gives PrepareTypeColumns a factory for each child type, turning a
            // parent id into a default DefinitionPositionType or DefinitionPositionCategoryType.
            def.PrepareTypeColumns(
                typeColumns,
                new Dictionary<Type, Func<int, ModelBase>>
                {
                    { typeof(DefinitionPositionType), parentId => this.Type.GetDefault(parentId) },
                    { typeof(DefinitionPositionCategoryType), parentId => this.Category.Type.GetDefault(parentId) }
                });

            return typeColumns;
        }

        public IEnumerable<CriteriaCategory> GetCriteriaCategories()
        {
            // Read permission is asserted before the query, so an unauthorized caller fails before
            // any categories are read.
            this._authorizer.AssertPermission<CriteriaCategory>((int)OperationType.Read);
            return this._repository.GetAll<CriteriaCategory>().OrderBy(m => m.Name);
        }

        public override IInstanceAssetDefinition GetExternal(int instanceId, int assetId, int definitionId)
        {
            // Delegates entirely to the external instance service's person definition lookup.
            return this._externalInstanceService.GetPersonDefinition(instanceId, assetId, definitionId);
        }

        public override IEnumerable<DefinitionType> GetTypes(int id)
        {
            this._authorizer.AssertPermission<DefinitionType>((int)OperationType.Read);
            // Collects the types used by any category of definition id; Distinct removes a type
            // shared by several categories, and the result is ordered by Order.
            return this._repository.GetAll<DefinitionPositionCategoryType>()
                .Where(d => d.Parent.ParentId == id)
                .Select(d => d.Type)
                .Distinct()
                .OrderBy(t => t.Order);
        }

        protected override IEnumerable GetAffectedModels(DefinitionPosition def)
        {
            // ToList fixes the matching set when it is returned instead of re-running the query on
            // enumeration; FemaId is compared ignoring case.
            return this._repository.GetAll<PersonPosition>().Where(pp => pp.Join.FemaId.Equals(def.FemaId, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        protected override void PostPublishUpdate(DefinitionPosition def, IEnumerable affectedModels)
        {
            // Each matching PersonPosition is replaced, not edited: a new row keeps the person,
            // type and file but points at def.Id, and the old row is removed.
            foreach (PersonPosition p in affectedModels)
            {
                this._repository.Add(new PersonPosition { PersonId = p.PersonId, DefinitionId = def.Id, TypeId = p.TypeId, FileId = p.FileId });
                this._repository.Remove(p);
            }

            // One Save after the loop commits all replacements together.
            this._repository.Save();
        }

        protected override Expression<Func<DefinitionPosition, bool>> GetSearchPredicate(string keyword)
        {
            // Widens the base keyword match with two LinqKit Or clauses: a core capability's own
            // name, or the name of any mission area parent of that capability.
            return base.GetSearchPredicate(keyword)
                .Or(m => m.CoreCapabilities.Any(drcc => drcc.Join.Name.Contains(keyword)))
                .Or(m => m.CoreCapabilities.Any(drcc => drcc.Join.MissionAreas.Any(ma => ma.Parent.Name.Contains(keyword))));
        }

        protected override void EnforcePropertyRules(DefinitionPosition defOrig, DefinitionPosition defNew)
        {
            // Base rules run first, so their checks apply before the core capability rule.
            base.EnforcePropertyRules(defOrig, defNew);

            // Rejects the update when any supporting core capability has the primary or secondary
            // id. Example: with primary 5 and a supporting entry whose JoinId is 5, this throws; a
            // null collection skips the check.
            if (defNew.CoreCapabilities != null && defNew.CoreCapabilities.Where(drcc => drcc.JoinId == defNew.CoreCapabilityPrimaryId
                                                                                      || drcc.JoinId == defNew.CoreCapabilitySecondaryId).Any(drcc => true))
            {
                throw new Exception("Supporting Core Categories cannot equal Primary/Secondary Core Categories.");
            }
        }

        protected override DefinitionPosition UpdateUnifiedReferences(DefinitionPosition def)
        {
            // Base references are resolved first; then each category that has a Category object is
            // replaced by the result of AddUnified.
            def = base.UpdateUnifiedReferences(def);

            if (def.Categories != null)
            {
                foreach (var c in def.Categories)
                {
                    if (c.Category != null)
                    {
                        c.Category = this._categoryService.AddUnified(c.Category);
                        // CategoryId is reset to the unified category's Id so the foreign key
                        // matches the object now attached.
                        c.CategoryId = c.Category.Id;
                    }
                }
            }

            return def;
        }

        private static DefinitionPosition OrderCategories(DefinitionPosition def)
        {
            // Replaces the list with a new sorted list; OrderBy is stable, so categories with
            // equal Order keep their relative order.
            def.Categories = def.Categories.OrderBy(c => c.Order).ToList();
            return def;
        }

        private void HandleUpdating(IRepository repository, object sender, int id, bool isUnified)
        {            
            // Reloads the owning definition and passes it as both the original and the updated
            // model, so a child change is handled as an update of the whole definition.
            var def = repository.Get<DefinitionPosition>(id);
            this.HandleUpdating(sender, new ModelUpdateEventArgs<DefinitionPosition>(def, def, isUnified));
        }

        private void HandleUpdating(IRepository repository, object sender, ModelEventArgs<DefinitionPositionCategoryType> e)
        {
            // Get the root definition
            var def = repository.GetAll<DefinitionPositionCategory>().Where(c => c.Id == e.Model.CategoryId).Select(c => c.Parent).Single();
            this.HandleUpdating(sender, new ModelUpdateEventArgs<DefinitionPosition>(def, def, e.IsUnified));
        }
    }
}
