/*
 * Manages resources and their child collections, and builds the child sub-services in the
 * constructor. Adds and updates first check that a type is given exactly when a definition is, and
 * that the model belongs to the manufacturer. Before saving, each referenced entity is passed
 * through its own service, and the returned entity and id are put back on the resource. Cloning
 * copies the image and files to new temporary paths and creates new links.
 * ResourceContactSubService writes the parent's IsMutualAidReady flag only when a contact or group
 * change flips it. ResourceText stores one text per resource per text type.
 */
using Iris.Core.Infrastructure;
using Iris.Hub.Core.Model;
using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using File = Miroro.Common.Core.Model.File;

namespace Iris.Core.Model
{

	/// <summary>
	/// Service for managing <see cref="Resource">Resources</see> and its subordinate <see cref="ModelBase">Children</see>
	/// </summary>
	public class ResourceService
		: AssetService<Resource, DefinitionResource>, IResourceService
	{
		/// <summary>
		/// Returns the base Definition service under its resource-specific interface; the
		/// constructor passes an IDefinitionResourceService to the base.
		/// </summary>
		public IDefinitionResourceService DefinitionResource
		{
			get { return (IDefinitionResourceService)Definition; }
		}
		public ICertificationService Certification { get; private set; }
		public IManufacturerService Manufacturer { get; private set; }
		public IOwnerService Owner { get; private set; }

		public IModelChildService<Resource, ResourceCertification> ResourceCertification { get; private set; }
		public ResourceContactSubService<ResourceContact> ResourceContact { get; private set; }
		public ResourceContactSubService<ResourceContactGroup> ResourceContactGroup { get; private set; }
		public IModelChildService<Resource, ResourceContract> ResourceContract { get; private set; }
		public IModelChildService<Resource, ResourceText> ResourceText { get; private set; }
		public AssetCustomAttributeValueSubService<Resource, ResourceCustomAttributeValue> ResourceCustomAttributeValue { get; private set; }

		/// <summary>
		/// Initializes a new instance of <see cref="ResourceService"/>
		/// </summary>
		/// <param name="repository"><see cref="IRepository"/> for accessing persisted entities.</param>
		/// <param name="authorizer"><see cref="IAuthorizer"/> for authorizing resource access.</param>
		/// <param name="logger"><see cref="ILogger{IAssetService}"/> for logging diagnostic information.</param>
		/// <param name="settings"><see cref="IUserSettingsProvider"/> for retrieving user settings.</param>
		/// <param name="userSession"><see cref="IUserOrgSession"/> user session management service.</param>
		/// <param name="definition"><see cref="IDefinitionResourceService"/> for resource definition access.</param>
		/// <param name="contact"><see cref="IContactService"/> for contact access.</param>
		/// <param name="contract"><see cref="IContractService"/> for contract access.</param>
		/// <param name="location"><see cref="ILocationService"/> for location access.</param>
		/// <param name="customAttribute"><see cref="ICustomAttributeService"/> for accessing custom attribute definitions and their associated values.</param>
		/// <param name="fileManager"><see cref="IFileManager"/> implementation.</param>
		public ResourceService(
			IRepository repository,
			IOrgAuthorizer authorizer,
			ILogger<IAssetService> logger,
			IUserSettingsProvider settings,
			IUserOrgSession userSession,
			IDefinitionResourceService definition,
			IContactService contact,
			IContractService contract,
			ILocationService location,
			ICustomAttributeService customAttribute,
			IFileManager fileManager,
			IExternalInstanceService externalInstanceService,
			IImageManager imageManager,
			ICertificationService certification,
			IManufacturerService manufacturer,
			IOwnerService owner)
			: base(repository, authorizer, logger, settings, userSession, definition, contact, contract, location, customAttribute, externalInstanceService, imageManager)
		{
			this.Certification = certification;
			this.Manufacturer = manufacturer;
			this.Owner = owner;

			// Every child sub-service gets the same repository, authorizer, logger and settings;
			// contacts and contact groups use the mutual-aid-aware sub-service defined below.
			ResourceCertification = new ModelChildService<Resource, ResourceCertification, IAssetService>(repository, authorizer, logger, settings);
			ResourceContact = new ResourceContactSubService<ResourceContact>(repository, authorizer, logger, settings);
			ResourceContactGroup = new ResourceContactSubService<ResourceContactGroup>(repository, authorizer, logger, settings);
			ResourceContract = new ModelChildService<Resource, ResourceContract, IAssetService>(repository, authorizer, logger, settings);
			ResourceText = new ModelChildService<Resource, ResourceText, IAssetService>(repository, authorizer, logger, settings);
			// CustomAttribute.Value is read here, after the base constructor has received the
			// custom attribute service.
			ResourceCustomAttributeValue = new AssetCustomAttributeValueSubService<Resource, ResourceCustomAttributeValue>(repository, authorizer, logger, settings, CustomAttribute.Value);
			// File and Link also receive this service, which the other sub-services do not.
			this.File = new FileSubService<Resource, ResourceFile, IAssetService>(this, repository, authorizer, logger, settings, fileManager);
			this.Link = new LinkSubService<Resource, ResourceLink, IAssetService>(this, repository, authorizer, logger, settings);
		}

		public override Resource GetDefault(bool isTemplate = false)
		{
			var resource = base.GetDefault(isTemplate);

			// Index 0 is written directly, so the base template must already hold at least one
			// contact and one link.
			if (isTemplate)
			{
				resource.Contacts[0].Contact = Contact.Contact.GetDefault(isTemplate);
				resource.Links[0] = Link.GetDefault(0, isTemplate);
			}

			return resource;
		}

		public override Resource GetDefault(int? definitionId, int? typeId)
		{
			// Builds on the non-template default. When typeId is given, Type is looked up among
			// the definition's types by id; SingleOrDefault leaves Type null if none matches,
			// while TypeId keeps the value passed in.
			var resource = GetDefault(false);
			if (definitionId.HasValue)
			{
				resource.DefinitionId = definitionId;
				resource.Definition = Definition.Get(definitionId.Value);
			}
			if (typeId.HasValue)
			{
				resource.TypeId = typeId;
				resource.Type = Definition.GetTypes(definitionId.Value).Where(t => t.Id == typeId).SingleOrDefault<DefinitionType>();
			}

			return resource;
		}


		#region File Support
		public IModelChildService<Resource, ResourceFile> File { get; private set; }
		public override void AddFile(Resource model, File file)
		{
			// Creates the list on demand, so a resource with no Files collection can still take a
			// file.
			if (model.Files == null)
			{
				model.Files = new List<ResourceFile>();
			}

			model.Files.Add(new ResourceFile() { ResourceId = model.Id, File = file });
		}
		#endregion


		#region Link Support
		public IModelChildService<Resource, ResourceLink> Link { get; private set; }
		#endregion
		public override IInstanceAsset GetExternal(int instanceId, int assetId)
		{
			return _externalInstanceService.GetResource(instanceId, assetId);
		}


		protected override void OnAssetAdding(object sender, ModelEventArgs<Resource> e)
		{
			// Both checks run before the base handler, so an invalid definition/type or
			// manufacturer/model pair throws before any base processing.
			ValidateDefinitionType(e.Model);
			ValidateManufacturerModel(e.Model);

			base.OnAssetAdding(sender, e);
		}

		protected override void OnAssetUpdating(object sender, ModelUpdateEventArgs<Resource> e)
		{
			ValidateDefinitionType(e.Model);
			ValidateManufacturerModel(e.Model);

			base.OnAssetUpdating(sender, e);
		}

		protected override Expression<Func<Resource, bool>> GetSearchPredicate(string keyword)
		{
			// Widens the base keyword predicate with an OR on Alias, so a match on either one
			// returns the resource.
			return PredicateBuilder.Or(base.GetSearchPredicate(keyword),
				m => (m.Alias.Contains(keyword)));
		}

		protected override Resource UpdateUnifiedReferences(Resource model)
		{
			// Each reference goes through its service's Add, and the returned entity and its Id
			// replace what was on the model. This keeps the foreign key equal to the stored
			// entity's id.
			model = base.UpdateUnifiedReferences(model);

			if (model.Owner != null)
			{
				model.Owner = Owner.Add(model.Owner);
				model.OwnerId = model.Owner.Id;
			}

			if (model.Manufacturer != null)
			{
				// The manufacturer is resolved before the model, so the model's ManufacturerId is
				// already set when Manufacturer.Model.Add runs.
				model.Manufacturer = Manufacturer.Add(model.Manufacturer);
				model.ManufacturerId = model.Manufacturer.Id;
                // Can't get these to be same instance, make sure ids match.
                if (model.Model != null)
                {
					model.Model.ManufacturerId = model.ManufacturerId.Value;
                }
			}

			if (model.Model != null)
			{
				model.Model = Manufacturer.Model.Add(model.Model);
				model.ModelId = model.Model.Id;
			}

			if (model.Contacts != null)
			{
				foreach (ResourceContact resourceContact in model.Contacts)
				{
					if (resourceContact.Contact != null)
					{
						// Remove empty phone numbers
						if (resourceContact.Contact.Phones != null)
						{
							// Walks backwards so RemoveAt never shifts an item that is still to be
							// checked; for phones ["", "x", ""], index 2 is removed, then index 0,
							// leaving ["x"].
							for (var i = resourceContact.Contact.Phones.Count - 1; i >= 0; --i)
							{
								if (string.IsNullOrEmpty(resourceContact.Contact.Phones[i].Phone))
								{
									resourceContact.Contact.Phones.RemoveAt(i);
								}
							}
						}

						// Phones are pruned before AddUnified, so empty numbers never reach the
						// contact service.
						resourceContact.Contact = Contact.Contact.AddUnified(resourceContact.Contact);
						resourceContact.ContactId = resourceContact.Contact.Id;
					}
				}
			}

			if (model.ContactGroups != null)
			{
				foreach (ResourceContactGroup resourceContactGroup in model.ContactGroups)
				{
					if (resourceContactGroup.Group != null)
					{
						resourceContactGroup.Group = Contact.Group.Add(resourceContactGroup.Group);
						resourceContactGroup.GroupId = resourceContactGroup.Group.Id;
					}
				}
			}

			if (model.Certifications != null)
			{
				foreach (ResourceCertification resourceCertification in model.Certifications)
				{
					if (resourceCertification.Certification != null)
					{
						resourceCertification.Certification = Certification.Add(resourceCertification.Certification);
						resourceCertification.CertificationId = resourceCertification.Certification.Id;
					}
				}
			}

			if (model.Contracts != null)
			{
				foreach (ResourceContract resourceContract in model.Contracts)
				{
					if (resourceContract.Contract != null)
					{
						resourceContract.Contract = Contract.Add(resourceContract.Contract);
						resourceContract.ContractId = resourceContract.Contract.Id;
					}
				}
			}

			if (model.Text != null)
			{
				// Uses the same backward removal to drop text entries whose Text is null or empty.
				for (int i = model.Text.Count - 1; i >= 0; --i)
				{
					if (string.IsNullOrEmpty(model.Text[i].Text))
					{
						model.Text.RemoveAt(i);
					}
				}
			}

			if (model.CustomAttributeValues != null)
			{
				foreach (ResourceCustomAttributeValue entity in model.CustomAttributeValues)
				{
					if (entity.CustomAttributeValue != null)
					{
						entity.CustomAttributeValue = CustomAttribute.Value.Add(entity.CustomAttributeValue);
						entity.CustomAttributeValueId = entity.CustomAttributeValue.Id;
					}
				}
			}

			return model;
		}

		protected async override Task SearchExternalAssets(IEnumerable<InstanceAssetQuery> externalQueries)
		{
			// Both overloads forward the queries to the external instance service's resource
			// search.
			await _externalInstanceService.SearchResources(externalQueries);
		}


		protected async override Task SearchExternalAssets(IEnumerable<InstanceAssetQueryOffset> externalQueries)
		{
			await _externalInstanceService.SearchResources(externalQueries);
		}

		protected override InstanceAssetHeader ConvertToHeader(Instance instance, Resource model)
		{
			// Wraps the resource in a resource-specific header for the given instance.
			return new InstanceResourceHeader(instance, model);
		}

		protected override void UpdatePostImport(Resource model)
		{
			// Clear the type id if a definition was not specified at import.
			if (model.DefinitionId == null && model.TypeId != null)
			{
				// Keeps the resource consistent with ValidateDefinitionType, which rejects a type
				// when no definition is set.
				model.TypeId = null;
			}
			base.UpdatePostImport(model);
		}

		protected override Resource Clone(IModelDistinctor<Resource> distinctor, Resource modelOrig)
		{
			// The clone drops SerialNumber. The image and every file are copied to a random temp
			// path and attached as new File objects, and every link becomes a new Link with the
			// same name and address.
			Resource model = base.Clone(distinctor, modelOrig);
			model.SerialNumber = null;

			if (model.ImageId != null)
			{
				// The original image id is read before it is cleared; AddImage then attaches the
				// copy.
				var imageFile = _imageManager.GetImage((int)model.ImageId).File;
				model.ImageId = null;
				string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				System.IO.File.Copy(imageFile.Path, path);
				AddImage(model, new File() { Name = imageFile.Name, MimeType = imageFile.MimeType, Size = imageFile.Size, Path = path });
			}

			if (model.Files != null)
			{
				// The loop walks backwards while each AddFile appends at the end, so new entries
				// are never revisited. For [A, B]: i=1 removes B and appends B', giving [A, B'];
				// i=0 removes A and appends A', giving [B', A'].
				for (int i = model.Files.Count - 1; i >= 0; --i)
				{
					// Looks up by the original resource id, because the clone's entries still
					// carry the original FileId.
					var file = File.Get(modelOrig.Id, model.Files[i].FileId).File;
					model.Files.RemoveAt(i);
					string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
					System.IO.File.Copy(file.Path, path);
					AddFile(model, new File() { Name = file.Name, MimeType = file.MimeType, Size = file.Size, Path = path });
				}
			}

			if (model.Links != null)
			{
				for (int i = model.Links.Count - 1; i >= 0; --i)
				{
					// Links are rebuilt the same way, backwards, with new Link objects holding
					// only Name and Address.
					var link = Link.Get(modelOrig.Id, model.Links[i].LinkId).Link;
					model.Links.RemoveAt(i);
					model.Links.Add(new ResourceLink() { Link = new Link() { Name = link.Name, Address = link.Address } });
				}
			}

			return model;
		}

		private void ValidateManufacturerModel(Resource resource)
		{
			// We need the parent of the manufacturer model, so we cannot call middle-tier service
			var model = resource.Model ?? (resource.ModelId != 0 ? _repository.Get<ManufacturerModel>(resource.ModelId) : null);

			// The model comes from the resource, or is loaded by ModelId when that is non-zero.
			// Its ParentId must equal ManufacturerId, with a null manufacturer counted as 0; a
			// model whose parent is 5 with no manufacturer set throws.
			if (model != null)
			{
				if (model.ParentId != (resource.ManufacturerId ?? 0))
				{
					throw new Exception("Manufacturer and manufacturer model must be related.");
				}
			}
		}

		private void ValidateDefinitionType(Resource resource)
		{
			// Null and 0 both count as unset for DefinitionId and TypeId. With a definition, the
			// type must appear in a capability-type row whose parent's ParentId is that
			// definition. Without one, any type throws.
			if (resource.DefinitionId != null && resource.DefinitionId != 0)
			{
				if (resource.TypeId == null || resource.TypeId == 0)
				{
					throw new Exception("Type must be specified if definition is specified.");
				}
				if (!(_repository.GetAll<DefinitionResourceCapabilityType>().Where(d => d.Parent.ParentId == resource.DefinitionId && d.TypeId == resource.TypeId).Select(d => true)).Any())
				{
					throw new Exception("Type is not defined in definition.");
				}
			}
			else
			{
				if (resource.TypeId != null && resource.TypeId != 0)
				{
					throw new Exception("Type must not be specified if definition is not specified.");
				}
            }
		}
	}

	/// <summary>
	/// Add recomputes readiness only when the parent is not ready, and writes the flag only if it
	/// turns true. Remove recomputes only when the parent is ready, and writes it only if it turns
	/// false. Only flips are saved, each with a partial update of IsMutualAidReady.
	/// </summary>
	[IgnoreService]
	public class ResourceContactSubService<TChild>
		: ModelChildService<Resource, TChild, IAssetService>, IImportHandler
		where TChild : ModelChild<Resource>, new()
	{
		public ResourceContactSubService(
			IRepository repository,
			IOrgAuthorizer authorizer,
			ILogger<IAssetService> logger,
			IUserSettingsProvider settings)
			: base(repository, authorizer, logger, settings)
		{
		}

		public override TChild Add(TChild model)
		{
			model = base.Add(model);

			// Update Resource's mutual aid readiness
			if (!model.Parent.IsMutualAidReady)
			{
				model.Parent.CalculateMutualAidReadiness();

				if (model.Parent.IsMutualAidReady)
				{
					_repository.UpdatePartial(model.Parent).Set(m => m.IsMutualAidReady).Update();
					_repository.Save();
				}
			}

			return model;
		}

		public override TChild Remove(params object[] keyValues)
		{
			TChild entity = base.Remove(keyValues);

			// Update Resource's mutual aid readiness
			Resource resource = GetParentSafe(entity.ParentId);
			if (resource.IsMutualAidReady)
			{
				resource.CalculateMutualAidReadiness();

				if (!resource.IsMutualAidReady)
				{
					_repository.UpdatePartial(resource).Set(m => m.IsMutualAidReady).Update();
					_repository.Save();
				}
			}

			return entity;
		}

		public ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
		{
			if (model == null || !(model is TChild))
			{
				throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(TChild).Name);
			}

			// Reuse-or-add is delegated to ImportReuseOrAddHandler. Readiness is then recomputed
			// on the loaded resource, and saved only when the manager persists changes.
			TChild entity = (TChild)new ImportReuseOrAddHandler<TChild>(_repository, _authorizer)
				.Import(manager, modelTypeMeta, model);

			if (manager.PersistChanges)
			{
				// Update Resource's mutual aid readiness
				_repository.Get<Resource>(entity.ParentId).CalculateMutualAidReadiness();
				_repository.Save();
			}
			return entity;
		}
	}

	/// <summary>
	/// The key is ResourceId plus Type, so a resource holds at most one text per text type.
	/// ResourceId and Resource are unmapped aliases of ParentId and Parent.
	/// </summary>
	[DataContract]
	[Description("Resource Text")]
	public class ResourceText
		: ModelChild<Resource>
	{
		[Key, Column("ResourceId", Order = 1)]
		public override int ParentId { get; set; }
		[NotMapped, Display(Name = "Resource")]
		[DataMember]
		public int ResourceId
		{
			get { return ParentId; }
			set { ParentId = value; }
		}
		[NotMapped, Newtonsoft.Json.JsonIgnore]
		public Resource Resource
		{
			get { return base.Parent; }
			set { base.Parent = value; }
		}
		[NotMapped, Display(Name = "Resource")]
		public string ResourceName
		{
			// Returns an empty string when the parent is not loaded.
			get { return this.Parent == null ? string.Empty : this.Parent.Name; }
		}

		[Key, Column(Order = 2)]
		[DataMember]
		public ResourceTextType Type { get; set; }

		[NotMapped, Display(Name = "Type")]
		public string TypeName
		{
			// Shows the description text of the enum member named by Type.
			get { return typeof(ResourceTextType).GetDescription(this.Type.ToString()); }
		}

		[Required, StringLength(4000), DataType(DataType.MultilineText)]
		[DataMember, ViewOptions(Tooltip = "Enter information for this Resource.  Note:  4000 character maximum.")]
		public string Text { get; set; }
	}
}
