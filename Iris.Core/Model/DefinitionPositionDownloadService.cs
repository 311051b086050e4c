/*
 * Imports position definitions delivered as Belrelin API DTOs into the local repository.
 * AddSupportData first gathers the distinct lookup records (statuses, categories, core
 * capabilities, criteria categories and types) from a batch of DTOs and stores them concurrently.
 * ConvertFromDto then builds a DefinitionPosition by resolving each DTO name to one of those
 * stored rows, so the lookups must already be present. Around installation, PreInstallUpdate
 * collects PersonPosition rows tied to the definition's FemaId and deletes them on Remove.
 * AddDefinition saves the definition and its children in stages to obtain generated Ids, and
 * PostInstallUpdate re-points the collected rows to the new definition on Overwrite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Miroro.Common.Core.Infrastructure;
using Iris.Core.Infrastructure;
using Belrelin.Core.Model.Position;

namespace Iris.Core.Model
{
    /// <summary>
    /// Fills in the position-specific steps of the generic download service: lookup seeding, DTO
    /// conversion, staged saving and handling of linked PersonPosition rows.
    /// </summary>
    internal class DefinitionPositionDownloadService : DefinitionDownloadService<DefinitionPosition, Belrelin.Core.Api.V2.DefinitionPositionDto>
    {
        public DefinitionPositionDownloadService(IRepository repository, IDefinitionBelrelinClient definitionClient, IServiceResolver serviceResolver, int initialStatusId, int obsoleteStatusId)
            : base(repository, definitionClient, serviceResolver, initialStatusId, obsoleteStatusId)
        {
        }

        /// <summary>
        /// Builds one set per lookup kind across all DTOs, skipping null or empty names, so a value
        /// named by many DTOs is stored once. HashSet.Add ignores an item the comparer treats as
        /// equal, so the first occurrence wins. For example, if two DTOs carry Status "Active" with
        /// different descriptions, the first DTO's description is kept.
        /// </summary>
        protected override void AddSupportData(IEnumerable<Belrelin.Core.Api.V2.DefinitionPositionDto> defDtos)
        {
            var adders = new List<Task>();

            // Dedup data
            var statuses = new HashSet<Belrelin.Core.Model.DefinitionStatus>(new ModelNameEqualityComparer<Belrelin.Core.Model.DefinitionStatus>());
            var categories = new HashSet<Belrelin.Core.Model.Category>(new ModelNameEqualityComparer<Belrelin.Core.Model.Category>());
            var coreCapabilities = new HashSet<Belrelin.Core.Model.CoreCapability>(new ModelNameEqualityComparer<Belrelin.Core.Model.CoreCapability>());
            var types = new HashSet<Belrelin.Core.Model.DefinitionType>(new ModelNameEqualityComparer<Belrelin.Core.Model.DefinitionType>());
            var criteriaCategories = new HashSet<CriteriaCategory>(new ModelNameEqualityComparer<CriteriaCategory>());

            foreach (var defDto in defDtos)
            {
                if (!string.IsNullOrEmpty(defDto.Status))
                {
                    statuses.Add(new Belrelin.Core.Model.DefinitionStatus { Name = defDto.Status, Description = defDto.StatusDescription});
                }
                if (!string.IsNullOrEmpty(defDto.Category))
                {
                    categories.Add(new Belrelin.Core.Model.Category { Name = defDto.Category, Number = defDto.CategoryNumber});
                }
                if (!string.IsNullOrEmpty(defDto.PrimaryCoreCapability))
                {
                    coreCapabilities.Add(new Belrelin.Core.Model.CoreCapability { Name = defDto.PrimaryCoreCapability});
                }
                if (!string.IsNullOrEmpty(defDto.SecondaryCoreCapability))
                {
                    coreCapabilities.Add(new Belrelin.Core.Model.CoreCapability { Name = defDto.SecondaryCoreCapability });
                }
                // Supporting capabilities go into the same set as primary and secondary ones, so a
                // name used in several roles yields one CoreCapability.
                foreach (var ccDto in defDto.SupportingCoreCapabilities)
                {
                    if (!string.IsNullOrEmpty(ccDto.Name))
                    {
                        coreCapabilities.Add(new Belrelin.Core.Model.CoreCapability { Name = ccDto.Name});
                    }
                }
                // Types come from both the DTO's own list and each criteria category's list, and
                // share one set, so the first Order seen for a name is the one kept.
                foreach (var typeDto in defDto.Types)
                {
                    if (!string.IsNullOrEmpty(typeDto.Type))
                    {
                        types.Add(new Belrelin.Core.Model.DefinitionType { Name = typeDto.Type, Order = typeDto.Order});
                    }
                }
                foreach (var categoryDto in defDto.Categories)
                {
                    if (!string.IsNullOrEmpty(categoryDto.Category))
                    {
                        criteriaCategories.Add(new CriteriaCategory { Name = categoryDto.Category});
                    }
                    foreach (var typeDto in categoryDto.Types)
                    {
                        if (!string.IsNullOrEmpty(typeDto.Type))
                        {
                            types.Add(new Belrelin.Core.Model.DefinitionType { Name = typeDto.Type, Order = typeDto.Order});
                        }
                    }
                }
            }

            // Add new data
            adders.Add(Task.Run(() => AddUpdateModel(_serviceResolver, statuses)));
            adders.Add(Task.Run(() => AddUpdateCategories(_serviceResolver, categories)));
            adders.Add(Task.Run(() => AddUpdateModel(_serviceResolver, coreCapabilities)));
            adders.Add(Task.Run(() => AddUpdateModel(_serviceResolver, criteriaCategories)));
            adders.Add(Task.Run(() => AddSupportingTypes(_serviceResolver, types)));

            // Blocks until all five store tasks finish. A failure in any of them surfaces from
            // Wait as an AggregateException.
            Task.WhenAll(adders).Wait();
        }

        /// <summary>
        /// Every name is turned into an Id with a repository query ending in Single, so exactly one
        /// stored row must match. No match, or several matches, throws InvalidOperationException.
        /// Most lookups compare case-insensitively. Tier is a direct cast of the DTO value, and
        /// IsPublished is always set to true.
        /// </summary>
        protected override DefinitionPosition ConvertFromDto(IRepository repository, Belrelin.Core.Api.V2.DefinitionPositionDto defDto)
        {
            var def = new DefinitionPosition
            {
                FemaId = defDto.Id,
                Name = defDto.Name,
                Tier = (Belrelin.Core.Model.Tier)defDto.Tier,
                IsPublished = true,
                StatusId = repository.GetAll<Belrelin.Core.Model.DefinitionStatus>().Where(m => m.Name.Equals(defDto.Status, StringComparison.OrdinalIgnoreCase)).Select(m => m.Id).Single(),
                Updated = defDto.Updated,
                CategoryId = repository.GetAll<Belrelin.Core.Model.Category>().Where(m => m.Name.Equals(defDto.Category, StringComparison.OrdinalIgnoreCase)).Select(m => m.Id).Single(),
                CoreCapabilityPrimaryId = repository.GetAll<Belrelin.Core.Model.CoreCapability>().Where(m => m.Name.Equals(defDto.PrimaryCoreCapability, StringComparison.OrdinalIgnoreCase)).Select(m => m.Id).Single(),
                IsIndividual = defDto.IsIndividual,
                IsWithTeam = defDto.IsWithTeam,
                Team = defDto.Team,
                IsWithUnit = defDto.IsWithUnit,
                Unit = defDto.Unit,
                CoreCapabilities = new List<DefinitionPositionCoreCapability>(),
                Types = new List<DefinitionPositionType>(),
                Categories = new List<DefinitionPositionCategory>(),
                OrderingSpecifications = new List<DefinitionPositionOrdering>(),
                References = new List<DefinitionPositionReference>(),
                Notes = new List<DefinitionPositionNote>()
            };

            // The secondary capability is optional: when the name is null or empty the Id is left
            // unset rather than looked up.
            if (!string.IsNullOrEmpty(defDto.SecondaryCoreCapability))
            {
                def.CoreCapabilitySecondaryId = repository.GetAll<Belrelin.Core.Model.CoreCapability>().Where(m => m.Name.Equals(defDto.SecondaryCoreCapability, StringComparison.OrdinalIgnoreCase)).Select(m => m.Id).Single();
            }
            // Supporting capabilities are matched by exact, case-sensitive name, unlike the other
            // lookups in this method.
            foreach (var coreCapabilityDto in defDto.SupportingCoreCapabilities)
            {
                def.CoreCapabilities.Add(new DefinitionPositionCoreCapability
                {
                    CoreCapabilityId = repository.GetAll<Belrelin.Core.Model.CoreCapability>().Where(m => m.Name == coreCapabilityDto.Name).Select(m => m.Id).Single()
                });
            }
            foreach (var typeDto in defDto.Types)
            {
                def.Types.Add(new DefinitionPositionType
                {
                    TypeId = repository.GetAll<Belrelin.Core.Model.DefinitionType>().Where(m => m.Name.Equals(typeDto.Type, StringComparison.OrdinalIgnoreCase)).Select(m => m.Id).Single(),
                    Description = typeDto.Description
                });
            }
            // Categories are added in ascending Order. OrderBy is stable, so entries with equal
            // Order keep their DTO sequence.
            foreach (var defCatDto in defDto.Categories.OrderBy(c => c.Order).ToList())
            {
                var defCat = new DefinitionPositionCategory
                {
                    CategoryId = repository.GetAll<CriteriaCategory>().Where(m => m.Name.Equals(defCatDto.Category, StringComparison.OrdinalIgnoreCase)).Select(m => m.Id).Single(),
                    Order = defCatDto.Order,
                    Notes = defCatDto.Notes,
                    Types = new List<DefinitionPositionCategoryType>()
                };
                // Category-level types resolve against the same DefinitionType table as the
                // top-level types, which AddSupportData filled from both sources.
                foreach (var typeDto in defCatDto.Types)
                {
                    defCat.Types.Add(new DefinitionPositionCategoryType
                    {
                        TypeId = repository.GetAll<Belrelin.Core.Model.DefinitionType>().Where(m => m.Name.Equals(typeDto.Type, StringComparison.OrdinalIgnoreCase)).Select(m => m.Id).Single(),
                        Criteria = typeDto.Criteria
                    });
                }
                def.Categories.Add(defCat);
            }
            // Ordering specifications, references and notes need no lookup and are copied field
            // for field with their Order values.
            foreach (var orderingDto in defDto.OrderingSpecifications)
            {
                def.OrderingSpecifications.Add(new DefinitionPositionOrdering
                {
                    Order = orderingDto.Order,
                    Specification = orderingDto.Specification
                });
            }
            foreach (var referenceDto in defDto.References)
            {
                def.References.Add(new DefinitionPositionReference
                {
                    Order = referenceDto.Order,
                    Reference = referenceDto.Reference
                });
            }
            foreach (var noteDto in defDto.Notes)
            {
                def.Notes.Add(new DefinitionPositionNote
                {
                    Order = noteDto.Order,
                    Note = noteDto.Note
                });
            }

            return def;
        }

        /// <summary>
        /// Collects the PersonPosition rows whose Join has a FemaId equal, ignoring case, to this
        /// definition's; rows with a null Join are skipped. The list is returned for every option,
        /// so PostInstallUpdate receives it as affectedModels.
        /// </summary>
        protected override IEnumerable PreInstallUpdate(IRepository repository, DefinitionPosition def, DefinitionUpdateOption defOption)
        {
            // ToList fixes the result before any Remove below, so deleting rows does not disturb
            // the enumeration.
            var personPositions = repository.GetAll<PersonPosition>().Where(pp => pp.Join != null && pp.Join.FemaId.Equals(def.FemaId, StringComparison.OrdinalIgnoreCase)).ToList();
            if (defOption == DefinitionUpdateOption.Remove)
            {
                foreach (var pp in personPositions)
                {
                    // An attached file is first re-recorded as a PersonFile for the same person,
                    // so removing the position does not drop the person's link to that file.
                    if (pp.FileId.HasValue)
                    {
                        repository.Add(new PersonFile
                        {
                            PersonId = pp.PersonId,
                            FileId = pp.FileId.Value
                        });
                    }
                    repository.Remove(pp);
                }
                // One Save commits all PersonFile additions and PersonPosition removals together.
                repository.Save();
            }
            return personPositions;
        }

        /// <summary>
        /// Children are detached, the bare definition is saved to obtain its Id, and then each
        /// child is given that Id and added. Categories are saved one at a time because their types
        /// need each saved category's Id.
        /// </summary>
        protected override DefinitionPosition AddDefinition(IRepository repository, DefinitionPosition def)
        {
            // The copies are taken before the Clear calls below; without them the child objects
            // would be lost.
            var coreCapabilities = def.CoreCapabilities.ToList();
            var types = def.Types.ToList();
            var categories = def.Categories.ToList();
            var orderings = def.OrderingSpecifications.ToList();
            var references = def.References.ToList();
            var notes = def.Notes.ToList();

            def.CoreCapabilities.Clear();
            def.Types.Clear();
            def.Categories.Clear();
            def.OrderingSpecifications.Clear();
            def.References.Clear();
            def.Notes.Clear();

            // Must save here to generate Id for Primary key
            def = repository.Add(def);
            repository.Save();

            foreach (var coreCapability in coreCapabilities)
            {
                coreCapability.DefinitionId = def.Id;
                repository.Add(coreCapability);
            }
            foreach (var type in types)
            {
                type.DefinitionId = def.Id;
                repository.Add(type);
            }
            foreach (var cat in categories)
            {
                // The same detach-then-save pattern applies one level down, because category types
                // cannot be keyed until the category row exists.
                var catTypes = cat.Types.ToList();
                cat.Types.Clear();

                cat.DefinitionId = def.Id;
                var savedCat = repository.Add(cat);
                // Must save here to generate Id for Primary key
                repository.Save();

                foreach (var catType in catTypes)
                {
                    // Here CategoryId points to the saved DefinitionPositionCategory row, not to
                    // the CriteriaCategory Id that the category itself holds.
                    catType.CategoryId = savedCat.Id;
                    repository.Add(catType);
                }
            }
            foreach (var ordering in orderings)
            {
                ordering.DefinitionId = def.Id;
                repository.Add(ordering);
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

            // A final Save persists the capability, type, category-type, ordering, reference and
            // note rows added since the last save.
            repository.Save();

            return def;
        }

        /// <summary>
        /// Only Overwrite acts here. Each collected PersonPosition is replaced by a new row with
        /// the same person, type and file but the new definition's Id. No Save is issued in this
        /// method.
        /// </summary>
        protected override void PostInstallUpdate(IRepository repository, DefinitionPosition def, DefinitionUpdateOption defOption, IEnumerable affectedModels)
        {
            if (defOption == DefinitionUpdateOption.Overwrite)
            {
                // The foreach cast needs every item to be a PersonPosition, which holds for the
                // list PreInstallUpdate returns; any other item type would throw
                // InvalidCastException.
                foreach (PersonPosition pp in affectedModels)
                {
                    repository.Add(new PersonPosition
                    {
                        PersonId = pp.PersonId,
                        DefinitionId = def.Id,
                        TypeId = pp.TypeId,
                        FileId = pp.FileId
                    });
                    repository.Remove(pp);
                }
            }
        }
    }
}
