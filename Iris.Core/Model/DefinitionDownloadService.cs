/*
 * Downloads definitions from the remote client and installs each one into the local repository,
 * dealing with any existing copy according to the option the caller chose for that definition.
 * Download fetches the DTOs, lets the subclass store support data, then runs one task per
 * definition, each with its own service sub-scope and repository, and each task calls
 * InstallDefinition. InstallDefinition calls the abstract hooks in a fixed order around the
 * handling of the existing definition. Errors from support data and from each install are
 * collected into the results rather than stopping the run, and the last-updated time is recorded
 * only when no error was collected. Static helpers let subclasses upsert related models,
 * categories and definition types.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Api.V2;
using Belrelin.Core.Model;
using Iris.Core.Infrastructure;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Iris.Core.Model
{
	internal abstract class DefinitionDownloadService<TDef, TDefDto> where TDef : Definition, new() where TDefDto : DefinitionDto
	{
		/// <summary>
		/// Status given to an existing definition by ConvertToLocalTier, while _obsoleteStatusId is
		/// given to one set aside by TemporarilyDisable during an overwrite.
		/// </summary>
		private readonly int _initialStatusId;
		private readonly int _obsoleteStatusId;
		protected readonly IRepository _repository;
		protected readonly IDefinitionBelrelinClient _definitionClient;
		protected readonly IServiceResolver _serviceResolver;

		protected abstract void AddSupportData(IEnumerable<TDefDto> defDtos);

		protected abstract TDef ConvertFromDto(IRepository repository, TDefDto defDto);

		/// <summary>
		/// Runs before the existing definition is disabled, removed or converted; whatever it
		/// returns is passed unchanged to PostInstallUpdate.
		/// </summary>
		protected abstract IEnumerable PreInstallUpdate(IRepository repository, TDef def, DefinitionUpdateOption defOption);

		protected abstract TDef AddDefinition(IRepository repository, TDef def);

		protected abstract void PostInstallUpdate(IRepository repository, TDef def, DefinitionUpdateOption defOption, IEnumerable affectedModels);

		public DefinitionDownloadService(IRepository repository, IDefinitionBelrelinClient definitionClient, IServiceResolver serviceResolver, int initialStatusId, int obsoleteStatusId)
		{
			_repository = repository;
			_definitionClient = definitionClient;
			_serviceResolver = serviceResolver;
			_initialStatusId = initialStatusId;
			_obsoleteStatusId = obsoleteStatusId;
		}

		public DefinitionDownloadResults Download(IDictionary<string, DefinitionUpdateOption> defOptions)
		{
			var results = _definitionClient.DownloadDefinitions<TDef, TDefDto>();
			var tasks = new List<Task>();

			try
			{
				// A failure here is recorded, but the downloaded definitions are still installed
				// below.
				AddSupportData(results.Definitions);
			}
			catch (AggregateException x)
			{
				var errors = from e in x.InnerExceptions
							 select e;
				foreach (var err in errors)
					results.Errors.Add(err);
			}
			catch (Exception e)
			{
				results.Errors.Add(e);
			}

			foreach (var defDto in results.Definitions)
			{
				// A definition with no entry in defOptions ends Download with an exception at this
				// point, so every downloaded Id needs a key.
				if (!defOptions.ContainsKey(defDto.Id))
				{
					throw new Exception("Definition update option is required for every definition downloaded.");
				}
				var defOption = defOptions[defDto.Id];
				tasks.Add(Task.Run(() => {
					try
					{
						// Each task resolves its own repository from a new sub-scope, so
						// concurrent installs do not work through the same repository instance.
						using (var newScope = _serviceResolver.GetSubScope())
						{
							var repo = newScope.GetService<IRepository>();
							var def = ConvertFromDto(repo, defDto);
							InstallDefinition(repo, def, defOption);
						}
					}
					catch(AggregateException x)
					{
						var errors = from e in x.InnerExceptions
									 select e;
						foreach (var err in errors)
							results.Errors.Add(err);
					}	
					catch (Exception e)
					{
						results.Errors.Add(e);
					}
				}));
			}

			// Every task catches its own exceptions, so waiting here normally just blocks until
			// all installs finish.
			Task.WhenAll(tasks).Wait();
			if(results.Errors.Count == 0)
				_definitionClient.UpdateLastUpdatedTime<TDef>();
			return results;
		}

		protected void InstallDefinition(IRepository repository, TDef def, DefinitionUpdateOption updateOption)
		{
			// FemaId is matched case-insensitively; no match gives null, which each handler below
			// ignores, while more than one match throws and is recorded by the calling task.
			var existingDef = repository.GetAll<TDef>().Where(d => d.FemaId.Equals(def.FemaId, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();

			var affectedModels = PreInstallUpdate(repository, def, updateOption);

			// Option values without a case leave the existing definition as it is.
			switch (updateOption)
			{
				case DefinitionUpdateOption.Overwrite:
					// The old definition is only moved aside here, by freeing its FemaId and Name;
					// it is deleted after PostInstallUpdate, so it still exists while the new one
					// is added and the post-install hook runs.
					TemporarilyDisable(repository, existingDef);
					break;
				case DefinitionUpdateOption.Remove:
					DeleteDefinition(repository, existingDef);
					break;
				case DefinitionUpdateOption.ConvertToLocalTier:
					ConvertToLocalTier(repository, existingDef);
					break;
			}

			// Any stored definition already holding the incoming name is renamed first, so the new
			// definition can take that name.
			HandleNameCollision(repository, def.Name);
			var newDef = AddDefinition(repository, def);

			PostInstallUpdate(repository, newDef, updateOption, affectedModels);

			if (updateOption == DefinitionUpdateOption.Overwrite)
			{
				DeleteDefinition(repository, existingDef);
			}
		}

		protected static void AddUpdateModel<TModel>(IServiceResolver serviceResolver, IEnumerable<TModel> models) where TModel : ModelEntity
		{
			using (var newScope = serviceResolver.GetSubScope())
			{
				var repository = newScope.GetService<IRepository>();
				// Names are matched case-insensitively; two existing models whose names differ
				// only in case would make ToDictionary throw.
				var existingTypes = repository.GetAll<TModel>().ToDictionary(m => m.Name, m => m.Id, StringComparer.OrdinalIgnoreCase);

				foreach (var model in models)
				{
					if (existingTypes.ContainsKey(model.Name))
					{
						// Taking the existing Id makes the update overwrite the stored row instead
						// of inserting a duplicate.
						model.Id = existingTypes[model.Name];
						repository.Update(model);
					}
					else
						repository.Add(model);
				}

				repository.Save();
			}
		}
		protected static void AddUpdateCategories(IServiceResolver serviceResolver, IEnumerable<Category> categories)
		{
			using (var newScope = serviceResolver.GetSubScope())
			{
				var repository = newScope.GetService<IRepository>();
				var existingCategories = repository.GetAll<Category>();
				var existingCategoryNumbers = existingCategories.ToDictionary(m => m.Number, m => m.Id);
				// Unlike the other lookups here, this one is case-sensitive and keyed by whole
				// Category objects.
				var existingCategoryNames = existingCategories.ToDictionary(m => m.Name);

				foreach (var model in categories)
				{
					// when downloading a definition with a category with the same name as an existing category, but a different id/number,
					// we must change the name of the existing category
					var categoryNameToHandle = existingCategoryNames.ContainsKey(model.Name) ? existingCategoryNames[model.Name] : null;

					// Example: stored #5 is "Alpha" and #7 is "Beta", and the incoming #5 is named
					// "Beta"; it takes #5's Id, #7 differs, so #7 is renamed before #5 is updated
					// to "Beta".
					if (existingCategoryNumbers.ContainsKey(model.Number))
					{
						model.Id = existingCategoryNumbers[model.Number];
						if (categoryNameToHandle != null && model.Id != categoryNameToHandle.Id)
							RenameCategory(repository, categoryNameToHandle);
						repository.Update(model);
					}
					else
					{
						if (categoryNameToHandle != null)
							RenameCategory(repository, categoryNameToHandle);
						repository.Add(model);
					}	
				}

				repository.Save();
			}
		}
		protected static void RenameCategory(IRepository repository, Category model)
		{
			// Only Name is written back, and it is saved at once so later name checks in this loop
			// see it.
			new ModelNameGenerator<Category>(new ModelEntityMatcher<Category>(repository), d => d.Name).SetUniqueName(model);
			repository.UpdatePartial(model)
					  .Set(d => d.Name)
					  .Update();
			repository.Save();
		}
		protected static void AddSupportingTypes(IServiceResolver serviceResolver, IEnumerable<DefinitionType> serverTypes)
		{
			using (var newScope = serviceResolver.GetSubScope())
			{
				var repository = newScope.GetService<IRepository>();
				var existingTypes = repository.GetAll<DefinitionType>().ToDictionary(m => m.Name, StringComparer.OrdinalIgnoreCase);
				var lastLocalOrder = 0;
				var typesToSave = new List<DefinitionType>();

				// Sorting by Order leaves lastLocalOrder at the highest server order once the loop
				// ends.
				serverTypes = serverTypes.OrderBy(m => m.Order);
				foreach (var serverType in serverTypes)
				{
					if (lastLocalOrder < serverType.Order)
						lastLocalOrder = serverType.Order;

					if (existingTypes.ContainsKey(serverType.Name))
					{
						var localType = existingTypes[serverType.Name];

						// This Equals is case-sensitive, while the lookup is not, so a change only
						// in letter case still counts as an update.
						if (!localType.Name.Equals(serverType.Name) || localType.Order != serverType.Order)
						{
							// definition type was updated on the server
							var updatedType = (DefinitionType)localType.Copy(true, true);
							updatedType.Name = serverType.Name;
							updatedType.Order = serverType.Order;
							typesToSave.Add(updatedType);
						}

						// Removing matched types leaves only local types the server does not know.
						existingTypes.Remove(serverType.Name);
					}
					else
						typesToSave.Add(serverType);
				}
				// the remaining local types are new to this server and need to be added
				foreach (var newType in existingTypes.Select(kvp => kvp.Value).OrderBy(dt => dt.Order))
				{
					// Local-only types are appended after the highest server order, keeping their
					// relative order; with server orders 1 to 3 and local-only orders 2 and 5,
					// they become 4 and 5.
					var addingType = (DefinitionType)newType.Copy(true, true);
					addingType.Order = ++lastLocalOrder;
					typesToSave.Add(addingType);
				}

				foreach (var type in typesToSave)
				{
					// Conflicts are cleared before each save, so a type's name and order are free
					// when it is written.
					UpdateConflictingTypes(repository, type);
					
					// An Id of 0 marks a type that came from the server and is not stored yet.
					if (type.Id == 0)
						repository.Add(type);
					else
						repository.Update(type);

					repository.Save();
				}
			}
		}
		private static void UpdateConflictingTypes(IRepository repository, DefinitionType type)
		{
			// any existing type may have the same name or order as the update type
			// if it does, just rename it. we preserve the order of the update definition's type
			foreach (DefinitionType conflictingType in repository.GetAll<DefinitionType>().Where(dt => dt.Id != type.Id && (dt.Name.Equals(type.Name, StringComparison.OrdinalIgnoreCase) || dt.Order == type.Order)).ToList())
			{
				var renamedType = (DefinitionType)conflictingType.Copy(true, true);
				// The maximum is read again for each conflicting type, so each gets a distinct
				// order; on an empty set it starts at 1, and with a maximum of 4 the conflict
				// becomes "Type 5" with order 5.
				var maxOrder = repository.GetAll<DefinitionType>().Select(dt => dt.Order).DefaultIfEmpty().Max() + 1;
				renamedType.Name = "Type " + maxOrder;
				renamedType.Order = maxOrder;
				repository.Update(renamedType);
				repository.Save();
			}
		}
		private void TemporarilyDisable(IRepository repository, TDef existingDef)
		{
			if (existingDef != null)
			{
				existingDef.Tier = Tier.Local;
				// Name is set to the fresh FemaId so neither value can collide with the incoming
				// definition.
				existingDef.FemaId = DefinitionService<TDef>.GetNewFemaId();
				existingDef.Name = existingDef.FemaId;
				existingDef.StatusId = _obsoleteStatusId;
				repository.UpdatePartial(existingDef)
						  .Set(d => d.Tier)
						  .Set(d => d.FemaId)
						  .Set(d => d.Name)
						  .Set(d => d.StatusId)
						  .Update();
				repository.Save();
			}
		}
		private static void DeleteDefinition(IRepository repository, TDef existingDef)
		{
			if (existingDef != null)
			{
				// Children are removed before their parent definition.
				repository.RemoveChildren(existingDef);
				repository.Remove(existingDef);
				repository.Save();
			}
		}
		private void ConvertToLocalTier(IRepository repository, TDef existingDef)
		{
			if (existingDef != null)
			{
				existingDef.Tier = Tier.Local;
				// The name is kept here; if the incoming definition has the same name,
				// HandleNameCollision renames this one afterwards.
				existingDef.FemaId = DefinitionService<TDef>.GetNewFemaId();
				existingDef.StatusId = _initialStatusId;
				repository.UpdatePartial(existingDef)
						  .Set(d => d.Tier)
						  .Set(d => d.FemaId)
						  .Set(d => d.StatusId)
						  .Update();
				repository.Save();
			}
		}

		private static void HandleNameCollision(IRepository repository, string name)
		{
			// Only one stored definition is looked up by name, and it gets a generated unique
			// name.
			var definition = repository.GetByName<TDef>(name);
			if (definition != null)
			{
				new ModelNameGenerator<TDef>(new ModelEntityMatcher<TDef>(repository), m => m.Name).SetUniqueName(definition);
				repository.UpdatePartial(definition)
							.Set(d => d.Name)
							.Update();
				repository.Save();
			}
		}
	}
}
