/*
 * Manages resource definitions: it reads, defaults, copies, searches, validates and publishes
 * them, and exposes one child service for each part of a definition (core capabilities,
 * capabilities, comments, references, notes, files, links). The constructor wires each child
 * service's Adding, Updating and Removing events back to the owning definition, so a change to any
 * part runs the parent's update handling. Reads reorder capabilities by their Order value.
 * Publishing repoints existing resources that share the definition's FemaId to the new definition.
 * Unified saves first resolve the kind and capability references through their own services, so
 * the definition holds the stored entities and their ids.
 */
using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Iris.Core.Model
{
    public class DefinitionResourceService : DefinitionService<DefinitionResource>, IDefinitionResourceService
    {
        /// <summary>
        /// Only UpdateUnifiedReferences and GetExternal use these services; the service resolver is
        /// stored but no member here reads it.
        /// </summary>
        private readonly IKindService _kindService;
        private readonly ICapabilityService _capabilityService;
        private readonly IServiceResolver _serviceResolver;
        private readonly IExternalInstanceService _externalInstanceService;

        /// <summary>
        /// Each child service is built once in the constructor from the same repository,
        /// authorizer, logger and settings as the parent, so they share its storage and permission
        /// checks.
        /// </summary>
        public IModelChildService<DefinitionResource, DefinitionResourceCoreCapability> CoreCapability { get; protected set; }
        public DefinitionResourceCapabilitySubService Capability { get; protected set; }
        public DefinitionResourceCommentSubService Comment { get; protected set; }
        public DefinitionResourceReferenceSubService Reference { get; protected set; }
        public DefinitionResourceNoteSubService Note { get; protected set; }
        public IModelChildService<DefinitionResource, DefinitionResourceFile> File { get; protected set; }
        public IModelChildService<DefinitionResource, DefinitionResourceLink> Link { get; protected set; }

        public DefinitionResourceService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionBaseService> logger, IUserSettingsProvider settings, IFileManager fileManager, IKindService kindService, ICapabilityService capabilityService, IServiceResolver serviceResolver, IExternalInstanceService externalInstanceService)
            : base(repository, authorizer, logger, settings)
        {
            _kindService = kindService;
            _capabilityService = capabilityService;
            _serviceResolver = serviceResolver;
            _externalInstanceService = externalInstanceService;

            CoreCapability = new ModelChildService<DefinitionResource, DefinitionResourceCoreCapability, IDefinitionBaseService>(repository, authorizer, logger, settings);
            Capability = new DefinitionResourceCapabilitySubService(repository, authorizer, logger, settings, capabilityService);
            Comment = new DefinitionResourceCommentSubService(repository, authorizer, logger, settings);
            Reference = new DefinitionResourceReferenceSubService(repository, authorizer, logger, settings);
            Note = new DefinitionResourceNoteSubService(repository, authorizer, logger, settings);
            // File and Link also get this parent service; Comment, Reference and Note do not.
            File = new FileSubService<DefinitionResource, DefinitionResourceFile, IDefinitionBaseService>(this, repository, authorizer, logger, settings, fileManager);
            Link = new LinkSubService<DefinitionResource, DefinitionResourceLink, IDefinitionBaseService>(this, repository, authorizer, logger, settings);

            // Each child event carries the definition id in e.Model.DefinitionId, so the parent is
            // reloaded by id and passed on as both the original and the new model.
            CoreCapability.Adding += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            CoreCapability.Updating += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            CoreCapability.Removing += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            Capability.Adding += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Capability.Updating += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Capability.Removing += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            // Capability type events carry a CapabilityId, not a DefinitionId, so they use the
            // overload that finds the parent definition through the owning capability.
            Capability.Type.Adding += (sender, e) => HandleUpdating(repository, sender, e);
            Capability.Type.Updating += (sender, e) => HandleUpdating(repository, sender, e);
            Capability.Type.Removing += (sender, e) => HandleUpdating(repository, sender, e);

            Comment.Adding += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Comment.Updating += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Comment.Removing += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            Reference.Adding += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Reference.Updating += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Reference.Removing += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            Note.Adding += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Note.Updating += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Note.Removing += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            File.Adding += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            File.Updating += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            File.Removing += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);

            Link.Adding += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Link.Updating += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
            Link.Removing += (sender, e) => HandleUpdating(repository, sender, e.Model.DefinitionId, e.IsUnified);
        }

        #region IDefinitionService

        public override DefinitionResource Get(int id)
        {
            // Capabilities come back sorted by Order, whatever order the base read returns them
            // in.
            return OrderCapabilities(base.Get(id));
        }

        public override DefinitionResource Get(string name)
        {
            return OrderCapabilities(base.Get(name));
        }

        public override DefinitionResource Get(string brarotraId, bool isPublished)
        {
            return OrderCapabilities(base.Get(brarotraId, isPublished));
        }

        public override DefinitionResource GetDefault(bool isTemplate = false)
        {
            var def = base.GetDefault(isTemplate);

            if (isTemplate)
            {
                // Template defaults replace the first capability and first link in place, so the
                // base default must already hold at least one of each, or the index fails.
                def.Capabilities[0] = Capability.GetDefault(isTemplate);
                def.Links[0] = Link.GetDefault(0, isTemplate);
                // Types on the definition and its first capability are cleared before the type
                // columns are prepared, so the template starts with an empty type grid.
                def.Types.Clear();
                def.Capabilities[0].Types.Clear();
                PrepareTypeColumns(def);
            }
            else
            {
                // Non-template defaults append one default capability and one note, whose text
                // comes from a system setting with a built-in fallback.
                var note = Note.GetDefault(0, isTemplate);
                def.Capabilities.Add(Capability.GetDefault(isTemplate));
                note.Note = _settings.GetSystemValue(DefinitionSettings.ResourceNote, "Nationally typed resources represent the minimum criteria for the associated component and capability.");
                def.Notes.Add(note);
            }

            return def;
        }

        public override DefinitionResource GetDefault(int publishedId)
        {
            // Builds a new draft from a published definition; files and links are then detached
            // from the published records and replaced with fresh copies.
            var def = base.GetDefault(publishedId);

            if (def.Files != null)
            {
                // The loop runs backwards over the starting count while copies are appended at the
                // end, so it only touches original entries; files [A,B] become [B',A'], in reverse
                // order.
                for (int f = def.Files.Count - 1; f >= 0; f--)
                {
                    var file = File.Get(publishedId, def.Files[f].FileId).File;
                    def.Files.RemoveAt(f);

                    // Each file is copied to a new random name in the temp folder, so the draft
                    // points at its own copy rather than the published file's path.
                    var tempFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                    System.IO.File.Copy(file.Path, tempFile);
                    AddFile(def, new File() { Name = file.Name, MimeType = file.MimeType, Size = file.Size, Path = tempFile });
                }
            }


            if (def.Links != null)
            {
                for (int l = def.Links.Count - 1; l >= 0; l--)
                {
                    var link = Link.Get(publishedId, def.Links[l].LinkId).Link;
                    def.Links.RemoveAt(l);
                    // Only Name and Address are carried over; the new link has no id, so it is
                    // stored as a new record rather than shared with the published definition.
                    def.Links.Add(new DefinitionResourceLink() { Link = new Link() { Name = link.Name, Address = link.Address } });
                }
            }

            return def;
        }

        public override void AddFile(DefinitionResource def, File file)
        {
            // A null file list is created on demand; the new entry takes the definition's current
            // Id.
            if (def.Files == null)
                def.Files = new List<DefinitionResourceFile>();

            def.Files.Add(new DefinitionResourceFile() { DefinitionId = def.Id, File = file });
        }

        public override TypeColumns PrepareTypeColumns(Definition def)
        {
            // Types come from the definition itself when it is an external instance definition,
            // and from this service's GetTypes otherwise; the column limit and both cell texts
            // come from system settings, with 4, "Not Specified" and "Not Applicable" as
            // fallbacks.
            var typeColumns = new TypeColumns()
            {
                Types = (def is IInstanceAssetDefinition) ? ((IInstanceAssetDefinition)def).GetTypes() : GetTypes().ToList(),
                MaxColumnsPerRow = _settings.GetSystemValue(DefinitionSettings.MaxResourceTypeColumnCount, 4),
                DefaultCellText = _settings.GetSystemValue(DefinitionSettings.CellText, "Not Specified"),
                DefaultEmptyCellText = _settings.GetSystemValue(DefinitionSettings.EmptyCellText, "Not Applicable")
            };

            // Gives the definition a factory for each type-bearing child model: when a column
            // needs a DefinitionResourceCapabilityType cell, it gets a default built for the given
            // parent id.
            var serviceTypeMap = new Dictionary<Type, Func<int, ModelBase>>()
            {
                { typeof(DefinitionResourceCapabilityType), parentId => Capability.Type.GetDefault(parentId) }
            };

            def.PrepareTypeColumns(typeColumns, serviceTypeMap);

            return typeColumns;
        }

        #endregion

        #region Resource Service

        public IEnumerable<Kind> GetKinds()
        {
            _authorizer.AssertPermission<Kind>((int)OperationType.Read);

            // Each list read checks read permission for its entity type first and fails before any
            // query if the check fails.
            return _repository.GetAll<Kind>().OrderBy(m => m.Name);
        }

        public IEnumerable<Component> GetComponents()
        {
            _authorizer.AssertPermission<Component>((int)OperationType.Read);

            return _repository.GetAll<Component>().OrderBy(m => m.Name);
        }

        public IEnumerable<Metric> GetMetrics()
        {
            _authorizer.AssertPermission<Metric>((int)OperationType.Read);

            return _repository.GetAll<Metric>().OrderBy(m => m.Name);
        }

        public IEnumerable<Capability> GetCapabilities()
        {
            _authorizer.AssertPermission<Capability>((int)OperationType.Read);

            // Sorted by component name, then metric name, then ability, so capabilities of one
            // component stay together.
            return _repository.GetAll<Capability>().OrderBy(m => m.Component.Name).ThenBy(m => m.Metric.Name).ThenBy(m => m.Ability);
        }

        #endregion

        #region IDefinitionService Overrides

        /// <summary>
        /// External definitions are delegated to the external instance service, with no permission
        /// check here.
        /// </summary>
        public override IInstanceAssetDefinition GetExternal(int instanceId, int assetId, int definitionId)
        {
            return _externalInstanceService.GetResourceDefinition(instanceId, assetId, definitionId);
        }

        public override IEnumerable<DefinitionType> GetTypes(int id)
        {
            _authorizer.AssertPermission<DefinitionType>((int)OperationType.Read);

            // Gathers the types used by every capability of definition id (capability type, then
            // capability parent), drops duplicates and orders them by Order.
            return _repository.GetAll<DefinitionResourceCapabilityType>().Where(d => d.Parent.ParentId == id).Select(d => d.Type).Distinct().OrderBy(t => t.Order);
        }

        #endregion

        #region ModelService Overrides

        protected override IEnumerable GetAffectedModels(DefinitionResource def)
        {
            // Affected resources are those whose current definition has the same FemaId, compared
            // case-insensitively; resources with no definition are skipped.
            var resources = _repository.GetAll<Resource>().Where(r => r.Definition != null && (r.Definition.FemaId.Equals(def.FemaId, StringComparison.OrdinalIgnoreCase)));

            // ToList runs the query now, so the set is fixed before PostPublishUpdate changes
            // these resources' DefinitionId.
            return resources.ToList();
        }

        protected override void PostPublishUpdate(DefinitionResource def, IEnumerable affectedModels)
        {
            foreach (var am in affectedModels)
            {
                ((Resource)am).DefinitionId = def.Id;
                // Only DefinitionId is written for each resource; all of them are saved together
                // by the single Save after the loop.
                _repository.UpdatePartial((Resource)am).Set(m => m.DefinitionId).Update();
            }
            _repository.Save();
        }

        protected override System.Linq.Expressions.Expression<Func<DefinitionResource, bool>> GetSearchPredicate(string keyword)
        {
            // A keyword matches when the base predicate matches, or any core capability's name,
            // any mission area name under a core capability, or the kind's name contains it.
            var predicate = PredicateBuilder.Or<DefinitionResource>(base.GetSearchPredicate(keyword), m => m.CoreCapabilities.Any(drcc => drcc.Join.Name.Contains(keyword)));
            predicate = predicate.Or(m => m.CoreCapabilities.Any(drcc => drcc.Join.MissionAreas.Any(ma => ma.Parent.Name.Contains(keyword))));
            predicate = predicate.Or(m => m.Kind.Name.Contains(keyword));
            return predicate;
        }

        protected override void EnforcePropertyRules(DefinitionResource defOrig, DefinitionResource defNew)
        {
            base.EnforcePropertyRules(defOrig, defNew);

            // Throws when any supporting core capability uses the same id as the primary or
            // secondary core capability; a null list skips the check.
            if (defNew.CoreCapabilities != null)
                if (defNew.CoreCapabilities.Where(drcc => (drcc.JoinId == defNew.CoreCapabilityPrimaryId) || (drcc.JoinId == defNew.CoreCapabilitySecondaryId)).Any(drcc => true))
                    throw new Exception("Supporting Core Capabilities cannot equal Primary/Secondary Core Capabilities.");
        }

        protected override DefinitionResource UpdateUnifiedReferences(DefinitionResource def)
        {
            def = base.UpdateUnifiedReferences(def);

            if (def.Kind != null)
            {
                // The kind is passed through the kind service and the result replaces it; KindId
                // is then taken from it so the id and the reference agree.
                def.Kind = _kindService.Add(def.Kind);
                def.KindId = def.Kind.Id;
            }

            if (def.Capabilities != null)
            {
                foreach (var c in def.Capabilities)
                    if (c.Capability != null)
                    {
                        // Each capability reference is resolved the same way, through AddUnified;
                        // entries with no capability are left as they are.
                        c.Capability = _capabilityService.AddUnified(c.Capability);
                        c.CapabilityId = c.Capability.Id;
                    }
            }

            return def;
        }

        #endregion

        #region Helpers

        private static DefinitionResource OrderCapabilities(DefinitionResource def)
        {
            // Replaces the list with a new sorted list instead of sorting in place, so the
            // caller's capability list object changes.
            def.Capabilities = def.Capabilities.OrderBy(c => c.Order).ToList();
            return def;
        }

        private void HandleUpdating(IRepository repository, object sender, int id, bool isUnified)
        {
            var def = repository.Get<DefinitionResource>(id);

            // The same definition is passed as both original and new model, since the change being
            // handled is in a child, not in the definition's own fields.
            HandleUpdating(sender, new ModelUpdateEventArgs<DefinitionResource>(def, def, isUnified));
        }

        private void HandleUpdating(IRepository repository, object sender, ModelEventArgs<DefinitionResourceCapabilityType> e)
        {
            // Single requires exactly one capability with the event's CapabilityId; none or
            // several throws before any update handling runs.
            var def = repository.GetAll<DefinitionResourceCapability>().Where(c => c.Id == e.Model.CapabilityId).Select(c => c.Parent).Single();

            HandleUpdating(sender, new ModelUpdateEventArgs<DefinitionResource>(def, def, e.IsUnified));

        }
        #endregion
    }
}
