/*
 * Turns downloaded definition resource DTOs into stored DefinitionResource rows for the generic
 * download flow. AddSupportData first gathers the distinct lookup values the DTOs name and writes
 * them, with capabilities written last because they need component and metric ids. ConvertFromDto
 * then resolves every name to an id with Single(), so it only succeeds once those lookups exist.
 * AddDefinition saves the bare definition to obtain its Id before inserting the child rows that
 * reference it. PreInstallUpdate and PostInstallUpdate find the Resource rows linked to a
 * definition by FemaId, detach them on Remove and repoint them on Overwrite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Miroro.Common.Core.Infrastructure;
using Iris.Core.Infrastructure;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using Belrelin.Core.Api.V2;

namespace Iris.Core.Model
{
    /// <summary>
    /// Specializes the generic definition download flow for DefinitionResource by supplying lookup
    /// setup, DTO conversion, a parent-then-children insert order, and hooks for Resource rows tied
    /// to a definition.
    /// </summary>
    internal class DefinitionResourceDownloadService : DefinitionDownloadService<DefinitionResource, DefinitionResourceDto>
    {
        public DefinitionResourceDownloadService(IRepository repository, IDefinitionBelrelinClient definitionClient, IServiceResolver serviceResolver, int initialStatusId, int obsoleteStatusId) 
            : base(repository, definitionClient, serviceResolver, initialStatusId, obsoleteStatusId) { }

        /// <summary>
        /// Collects every lookup value the DTOs reference into deduplicating sets, writes them, and
        /// blocks until all writes finish, so that the name lookups in ConvertFromDto can find a
        /// match.
        /// </summary>
        protected override void AddSupportData(IEnumerable<DefinitionResourceDto> defDtos)
        {
            var addTasks = new List<Task>();

            // Each set uses a ModelNameEqualityComparer, so an entry the comparer treats as equal
            // is added once; on a duplicate, HashSet.Add keeps the first instance, so a later
            // DTO's Description or Number for the same entry is ignored.
            var statuses = new HashSet<DefinitionStatus>(new ModelNameEqualityComparer<DefinitionStatus>());
            var categories = new HashSet<Category>(new ModelNameEqualityComparer<Category>());
            var coreCapabilities = new HashSet<CoreCapability>(new ModelNameEqualityComparer<CoreCapability>());
            var kinds = new HashSet<Kind>(new ModelNameEqualityComparer<Kind>());
            var components = new HashSet<Component>(new ModelNameEqualityComparer<Component>());
            var metrics = new HashSet<Metric>(new ModelNameEqualityComparer<Metric>());
            // Capabilities have no single name, so they are keyed by a (component, metric,
            // ability) triple; Tuple's value equality stores a triple shared by many DTOs only
            // once, and that comparison is case-sensitive.
            var capabilities = new HashSet<Tuple<string, string, string>>();
            var types = new HashSet<DefinitionType>(new ModelNameEqualityComparer<DefinitionType>());

            // Empty or null names are skipped throughout this loop, so a DTO field left blank adds
            // no lookup row.
            foreach (var def in defDtos)
            {
                // Build support data entities
                if (!string.IsNullOrEmpty(def.Status))
                    statuses.Add(new DefinitionStatus
                    {
                        Name = def.Status,
                        Description = def.StatusDescription
                    });
                if (!string.IsNullOrEmpty(def.Category))
                    categories.Add(new Category
                    {
                        Name = def.Category,
                        Number = def.CategoryNumber
                    });
                // Primary, secondary and supporting core capabilities all go into the same set, so
                // a capability named in several roles, or by several definitions, is written once.
                if (!string.IsNullOrEmpty(def.PrimaryCoreCapability))
                    coreCapabilities.Add(new CoreCapability
                    {
                        Name = def.PrimaryCoreCapability
                    });
                if (!string.IsNullOrEmpty(def.SecondaryCoreCapability))
                    coreCapabilities.Add(new CoreCapability
                    {
                        Name = def.SecondaryCoreCapability
                    });
                foreach (var supportingCoreCapability in def.SupportingCoreCapabilities)
                {
                    if (!string.IsNullOrEmpty(supportingCoreCapability.Name))
                        coreCapabilities.Add(new CoreCapability
                        {
                            Name = supportingCoreCapability.Name
                        });
                }
                if (!string.IsNullOrEmpty(def.Kind))
                    kinds.Add(new Kind
                    {
                        Name = def.Kind
                    });
                foreach (var capability in def.Capabilities)
                {
                    if (!string.IsNullOrEmpty(capability.Component))
                        components.Add(new Component
                        {
                            Name = capability.Component
                        });
                    if (!string.IsNullOrEmpty(capability.Metric))
                        metrics.Add(new Metric
                        {
                            Name = capability.Metric
                        });
                    // A capability triple is recorded only when both component and metric are
                    // named, because AddCapabilities maps each of them to an id; Ability may still
                    // be null or empty.
                    if (!string.IsNullOrEmpty(capability.Component) && !String.IsNullOrEmpty(capability.Metric))
                        capabilities.Add(new Tuple<string, string, string>(capability.Component, capability.Metric, capability.Ability));
                    // As with the other sets, a type name seen more than once keeps the Order of
                    // its first occurrence.
                    foreach (var type in capability.Types)
                    {
                        if (!string.IsNullOrEmpty(type.Type))
                            types.Add(new DefinitionType
                            {
                                Name = type.Type,
                                Order = type.Order
                            });
                    }
                }
            }

            // Add tasks for each entity
            addTasks.Add(Task.Run(() => AddUpdateModel(_serviceResolver, statuses)));
            // These writes run concurrently on the thread pool; categories and types go through
            // their own helpers instead of the generic AddUpdateModel.
            addTasks.Add(Task.Run(() => AddUpdateCategories(_serviceResolver, categories)));
            addTasks.Add(Task.Run(() => AddUpdateModel(_serviceResolver, coreCapabilities)));
            addTasks.Add(Task.Run(() => AddUpdateModel(_serviceResolver, kinds)));
            addTasks.Add(Task.Run(() => AddUpdateModel(_serviceResolver, components)));
            addTasks.Add(Task.Run(() => AddUpdateModel(_serviceResolver, metrics)));
            addTasks.Add(Task.Run(() => AddSupportingTypes(_serviceResolver, types)));

            // Add all support entities, we have to do this after the above have finished
            Task.WhenAll(addTasks).Wait();
            // AddCapabilities maps component and metric names to ids by reading them back from the
            // repository, so it relies on the parallel writes above having saved; a failure in any
            // task surfaces from a Wait call as an AggregateException.
            Task.Run(() => AddCapabilities(_serviceResolver, capabilities)).Wait();
        }

        /// <summary>
        /// Builds an unsaved DefinitionResource and turns each lookup name into its id with a
        /// case-insensitive query; Single() throws when a name has no match or several matches.
        /// Child collections are filled here but written later by AddDefinition.
        /// </summary>
        protected override DefinitionResource ConvertFromDto(IRepository repository, DefinitionResourceDto defDto)
        {
            // FemaId takes the DTO's Id, and PreInstallUpdate later matches on it to find linked
            // resources; every converted definition has IsPublished set to true.
            var resource = new DefinitionResource
            {
                FemaId = defDto.Id,
                Name = defDto.Name,
                Tier = (Tier)defDto.Tier,
                IsPublished = true,
                Description = defDto.Description,
                StatusId = repository.GetAll<DefinitionStatus>()
                    .Where(m => m.Name.Equals(defDto.Status, StringComparison.OrdinalIgnoreCase))
                    .Select(m => m.Id).Single(),
                Updated = defDto.Updated,
                CategoryId = repository.GetAll<Category>()
                    .Where(m => m.Name.Equals(defDto.Category, StringComparison.OrdinalIgnoreCase))
                    .Select(m => m.Id).Single(),
                CoreCapabilityPrimaryId = repository.GetAll<CoreCapability>()
                    .Where(m => m.Name.Equals(defDto.PrimaryCoreCapability, StringComparison.OrdinalIgnoreCase))
                    .Select(m => m.Id).Single(),
                KindId = repository.GetAll<Kind>()
                    .Where(m => m.Name.Equals(defDto.Kind, StringComparison.OrdinalIgnoreCase))
                    .Select(m => m.Id).Single(),
                OverallFunction = defDto.OverallFunction,
                CompositionOrdering = defDto.CompositionOrdering,
                CoreCapabilities = new List<DefinitionResourceCoreCapability>(),
                Capabilities = new List<DefinitionResourceCapability>(),
                Comments = new List<DefinitionResourceComment>(),
                References = new List<DefinitionResourceReference>(),
                Notes = new List<DefinitionResourceNote>()
            };

            // The secondary core capability is optional, so CoreCapabilitySecondaryId is looked up
            // only when a name is given and otherwise stays unset.
            if (!string.IsNullOrEmpty(defDto.SecondaryCoreCapability))
            {
                resource.CoreCapabilitySecondaryId = repository.GetAll<CoreCapability>()
                    .Where(m => m.Name.Equals(defDto.SecondaryCoreCapability, StringComparison.OrdinalIgnoreCase))
                    .Select(m => m.Id).Single();
            }

            foreach (var coreCapabilityDto in defDto.SupportingCoreCapabilities)
            {
                resource.CoreCapabilities.Add(new DefinitionResourceCoreCapability
                {
                    CoreCapabilityId = repository.GetAll<CoreCapability>()
                        .Where(m => m.Name == coreCapabilityDto.Name)
                        .Select(m => m.Id).Single()
                });
            }

            // Capabilities are added in ascending Order; ToList takes the sorted sequence before
            // the loop begins.
            foreach (var capabilityDto in defDto.Capabilities.OrderBy(c => c.Order).ToList())
            {
                // The id is found by the same component, metric and ability triple that
                // AddCapabilities wrote, with all three compared case-insensitively.
                var capability = new DefinitionResourceCapability
                {
                    CapabilityId = repository.GetAll<Capability>()
                        .Where(m => m.Component.Name.Equals(capabilityDto.Component, StringComparison.OrdinalIgnoreCase) &&
                                    m.Metric.Name.Equals(capabilityDto.Metric, StringComparison.OrdinalIgnoreCase) &&
                                    m.Ability.Equals(capabilityDto.Ability, StringComparison.OrdinalIgnoreCase))
                        .Select(m => m.Id).Single(),
                    Order = capabilityDto.Order,
                    Notes = capabilityDto.Notes,
                    Types = new List<DefinitionResourceCapabilityType>()
                };

                // Each type row keeps its own Attribute but shares a DefinitionType lookup
                // resolved by name.
                foreach (var typeDto in capabilityDto.Types)
                {
                    capability.Types.Add(new DefinitionResourceCapabilityType
                    {
                        TypeId = repository.GetAll<DefinitionType>()
                            .Where(m => m.Name.Equals(typeDto.Type, StringComparison.OrdinalIgnoreCase))
                            .Select(m => m.Id).Single(),
                        Attribute = typeDto.Attribute
                    });
                }

                resource.Capabilities.Add(capability);
            }

            // Comments, references and notes are copied across with their Order values in the
            // order the DTO lists them, without sorting.
            foreach (var commentDto in defDto.Comments)
            {
                resource.Comments.Add(new DefinitionResourceComment
                {
                    Order = commentDto.Order,
                    Comment = commentDto.Comment
                });
            }

            foreach (var referenceDto in defDto.References)
            {
                resource.References.Add(new DefinitionResourceReference
                {
                    Order = referenceDto.Order,
                    Reference = referenceDto.Reference
                });
            }

            foreach (var noteDto in defDto.Notes)
            {
                resource.Notes.Add(new DefinitionResourceNote
                {
                    Order = noteDto.Order,
                    Note = noteDto.Note
                });
            }

            return resource;
        }

        /// <summary>
        /// Finds every Resource whose definition has this FemaId and returns the list as a
        /// non-generic IEnumerable. For Remove, it first clears each one's DefinitionId and TypeId
        /// and saves, which detaches them from the definition.
        /// </summary>
        protected override IEnumerable PreInstallUpdate(IRepository repository, DefinitionResource def, DefinitionUpdateOption defOption)
        {
            // The null check skips resources that have no definition; ToList fixes the set before
            // any of its rows are changed.
            var affectedResources = repository.GetAll<Resource>().Where(r => r.Definition != null && r.Definition.FemaId.Equals(def.FemaId, StringComparison.OrdinalIgnoreCase)).ToList();

            if(defOption == DefinitionUpdateOption.Remove)
            {
                foreach(var res in affectedResources)
                {
                    res.DefinitionId = null;
                    res.TypeId = null;
                    // The partial update names only the DefinitionId and TypeId columns, so the
                    // other fields of the Resource are not written.
                    repository.UpdatePartial(res).Set(m => m.DefinitionId).Set(m => m.TypeId).Update();
                }
                repository.Save();
            }

            return affectedResources;
        }

        /// <summary>
        /// Saves the definition with its child collections emptied, then uses the Id read back
        /// after that Save as the foreign key on each child. Capabilities are saved one at a time
        /// so that their own Ids exist for their types, and a final Save commits the remaining
        /// children.
        /// </summary>
        protected override DefinitionResource AddDefinition(IRepository repository, DefinitionResource def)
        {
            // The children are copied into lists first, because the Clear calls below empty the
            // same collections that the loops need afterward.
            var coreCapabilities = def.CoreCapabilities.ToList();
            var capabilities = def.Capabilities.ToList();
            var comments = def.Comments.ToList();
            var references = def.References.ToList();
            var notes = def.Notes.ToList();

            def.CoreCapabilities.Clear();
            def.Capabilities.Clear();
            def.Comments.Clear();
            def.References.Clear();
            def.Notes.Clear();

            // def is replaced by the object repository.Add returns, and the Id read after this
            // Save is the one given to every child.
            def = repository.Add(def);
            repository.Save();

            foreach (var coreCapability in coreCapabilities)
            {
                coreCapability.DefinitionId = def.Id;
                repository.Add(coreCapability);
            }

            foreach (var cap in capabilities)
            {
                // Each capability's types are set aside in the same way, so the capability can be
                // added and saved on its own and cap2.Id exists before its types point at it; this
                // costs one Save per capability.
                var types = cap.Types.ToList();
                cap.Types.Clear();
                cap.DefinitionId = def.Id;
                var cap2 = repository.Add(cap);
                repository.Save();
                foreach (var type in types)
                {
                    type.CapabilityId = cap2.Id;
                    repository.Add(type);
                }
            }

            foreach (var comment in comments)
            {
                comment.DefinitionId = def.Id;
                repository.Add(comment);
            }

            foreach (var reference in references)
            {
                reference.DefinitionId = def.Id;
                repository.Add(reference);
            }

            foreach (var note in notes)
            {
                note.DefinitionId = def.Id;
                repository.Add(note);
            }

            // Core capabilities, types, comments, references and notes that were added after the
            // last capability save are committed together here.
            repository.Save();

            return def;
        }

        /// <summary>
        /// For Overwrite, points every affected Resource at the newly added definition's Id; other
        /// options change nothing. Only DefinitionId is updated, no Save is called, and an element
        /// of affectedModels that is not a Resource throws InvalidCastException in the cast.
        /// </summary>
        protected override void PostInstallUpdate(IRepository repository, DefinitionResource def, DefinitionUpdateOption defOption, IEnumerable affectedModels)
        {
            if (defOption == DefinitionUpdateOption.Overwrite)
            {
                foreach(Resource r in affectedModels)
                {
                    r.DefinitionId = def.Id;
                    repository.UpdatePartial(r).Set(m => m.DefinitionId).Update();
                }
            }
        }

        /// <summary>
        /// Works in its own sub-scope and repository, which the using block disposes. It adds each
        /// capability triple that is not already stored and saves once at the end.
        /// </summary>
        private static void AddCapabilities(IServiceResolver serviceResolver, IEnumerable<Tuple<string, string, string>> capabilityTuples)
        {
            using (var serviceResolver2 = serviceResolver.GetSubScope())
            {
                var repository = serviceResolver2.GetService<IRepository>();
                // ToDictionary throws if two stored names differ only by case, for example Pump
                // and pump. The indexers below throw KeyNotFoundException for a name that is not
                // stored, which is why the component and metric writes must finish first.
                var componentMap = repository.GetAll<Component>().ToDictionary(m => m.Name, m => m.Id, StringComparer.OrdinalIgnoreCase);
                var metricMap = repository.GetAll<Metric>().ToDictionary(m => m.Name, m => m.Id, StringComparer.OrdinalIgnoreCase);

                foreach (var tuple in capabilityTuples)
                {
                    var componentId = componentMap[tuple.Item1];
                    var metricId = metricMap[tuple.Item2];
                    var ability = tuple.Item3;
                    // The match on Ability is case-insensitive, and SingleOrDefault throws if more
                    // than one stored capability matches.
                    var existingCapability = repository.GetAll<Capability>()
                        .Where(m => m.ComponentId == componentId && m.MetricId == metricId && m.Ability.Equals(ability, StringComparison.OrdinalIgnoreCase))
                        .SingleOrDefault();
                    if (existingCapability != null)
                    {
                        // When the match differs only by case, the stored Ability takes the
                        // incoming casing, so a stored high becomes High; no explicit update call
                        // is made for this change.
                        if (existingCapability.Ability != ability)
                            existingCapability.Ability = ability;
                    }
                    else
                    {
                        repository.Add(new Capability { ComponentId = componentId, MetricId = metricId, Ability = ability });
                    }
                }
                repository.Save();
            }
        }
    }
}
