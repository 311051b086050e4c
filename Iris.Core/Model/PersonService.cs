/*
 * Manages Person assets on top of AssetService. The constructor wires child sub-services for
 * positions, training, contracts, texts, custom attribute values, files and links. The overrides
 * keep each person's contact record named after the person on add and update, check position
 * definition/type pairs before adding or updating, and build copies with fresh contacts, files and
 * links. PersonPositionSubService subscribes to the person service's Adding, Updating and Removing
 * events. On unified adds and updates, and on every removal, it runs its own per-position hooks,
 * so position files are stored or deleted through the file manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Iris.Core.Infrastructure;
using LinqKit;
using System.Linq.Expressions;
using Belrelin.Core.Model.Position;
using Iris.Hub.Core.Model;
using System.Threading.Tasks;

namespace Iris.Core.Model {
    public class PersonService : AssetService<Person, DefinitionPosition>, IPersonService {
        public IDefinitionPositionService DefinitionPosition {
            // The double cast through object lets the compiler accept the conversion from the
            // base's Definition type. It fails at run time if that object is not an
            // IDefinitionPositionService.
            get { return (IDefinitionPositionService)(object)Definition; }
        }

        public ITrainingService Training { get; private set; }

        #region Sub-services

        public IModelChildService<Person, PersonPosition> PersonPosition { get; private set; }
        public PersonTrainingSubService PersonTraining { get; private set; }
        public IModelChildService<Person, PersonContract> PersonContract { get; private set; }
        public IModelChildService<Person, PersonText> PersonText { get; private set; }
        public AssetCustomAttributeValueSubService<Person, PersonCustomAttributeValue> PersonCustomAttributeValue { get; private set; }
        public IModelChildService<Person, PersonFile> File { get; private set; }
        public IModelChildService<Person, PersonLink> Link { get; private set; }

        #endregion

        public PersonService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IAssetService> logger,
            IUserSettingsProvider settings, IUserOrgSession userSession, IDefinitionPositionService definition, IContactService contact, IContractService contract, ILocationService location,
            ICustomAttributeService customAttribute, IFileManager fileManager, IExternalInstanceService externalInstanceService, IImageManager imageManager, ITrainingService training)
            : base(repository, authorizer, logger, settings, userSession, definition, contact, contract, location, customAttribute, externalInstanceService, imageManager) {
            Training = training;
            // Passing this lets PersonPositionSubService subscribe to this service's Adding,
            // Updating and Removing events, so the subscription exists as soon as the person
            // service is built.
            PersonPosition = new PersonPositionSubService(this, repository, authorizer, logger, settings, fileManager);
            PersonTraining = new PersonTrainingSubService(this, repository, authorizer, logger, settings, fileManager);
            PersonContract = new ModelChildService<Person, PersonContract, IAssetService>(repository, authorizer, logger, settings);
            PersonText = new ModelChildService<Person, PersonText, IAssetService>(repository, authorizer, logger, settings);
            PersonCustomAttributeValue = new AssetCustomAttributeValueSubService<Person, PersonCustomAttributeValue>(
                repository, authorizer, logger, settings, CustomAttribute.Value);
            File = new FileSubService<Person, PersonFile, IAssetService>(this, repository, authorizer, logger, settings, fileManager);
            Link = new LinkSubService<Person, PersonLink, IAssetService>(this, repository, authorizer, logger, settings);
        }

        public override Person GetDefault(bool isTemplate = false) {
            Person model = base.GetDefault(isTemplate);

            // Every default person gets a default contact. AddInternal later saves it as a new
            // contact, because its ContactId is still 0.
            model.Contact = Contact.Contact.GetDefault(isTemplate);
            if (isTemplate) {
                model.Supervisor = Contact.Contact.GetDefault(isTemplate);
                // These assignments replace the existing first entry rather than appending. The
                // Links and Training lists from base.GetDefault therefore need at least one
                // element when isTemplate is true.
                model.Links[0] = Link.GetDefault(0, isTemplate);
                model.Training[0] = PersonTraining.GetDefault(0, isTemplate);
            }
            return model;
        }

        /// <summary>
        /// Gets person model with auto populated position
        /// </summary>
        public override Person GetDefault(int? definitionId, int? typeId) {
            // Starts from the non-template default, so the person already carries a default
            // contact.
            Person person = GetDefault();

            // A position is pre-filled only when both ids are given. If typeId is not among the
            // definition's types, SingleOrDefault leaves Type null. If more than one type matches,
            // it throws.
            if (definitionId.HasValue && typeId.HasValue) {
                person.Positions.Add(new PersonPosition() {
                    DefinitionId = definitionId.Value,
                    Definition = Definition.Get(definitionId.Value),
                    TypeId = typeId,
                    Type = Definition.GetTypes(definitionId.Value).Where(t => t.Id == typeId).SingleOrDefault()
                });
            }

            return person;
        }

        public override void AddFile(Person model, File file) {
            // Creates the list lazily. The join records model.Id as it is at this moment, which is
            // the clone's id when Clone calls this before the copy is saved.
            if (model.Files == null) model.Files = new List<PersonFile>();

            model.Files.Add(new PersonFile {
                PersonId = model.Id,
                File = file
            });
        }

        public void AddFile(PersonTraining model, File file) {
            // Same lazy pattern as the person overload, but it attaches the file to a single
            // training entry through PersonTrainingId.
            if (model.Files == null) model.Files = new List<PersonTrainingFile>();

            model.Files.Add(new PersonTrainingFile {
                PersonTrainingId = model.Id,
                File = file
            });
        }

        public override Miroro.Common.Core.Model.ModelBase Import(Miroro.Common.Core.Infrastructure.ImportModelManager manager,
                Miroro.Common.Core.Infrastructure.ImportModelTypeMetaData modelTypeMeta, Miroro.Common.Core.Model.ModelBase model) {
            // The duplicate handler pairs an org-scoped entity matcher with PersonDistinctor, the
            // same distinctor Clone uses. Name collisions in imports are therefore resolved
            // through the contact name generator.
            var duplicateHandler = new ImportModelOrgEntityReuseOrAddHandler<Person>(_repository, _authorizer,
                new ModelOrgEntityMatcher<Person>(_repository), new PersonDistinctor(_repository));
            return ImportInternal(manager, modelTypeMeta, model, duplicateHandler);
        }

        public override IInstanceAsset GetExternal(int instanceId, int assetId) {
            return _externalInstanceService.GetPerson(instanceId, assetId);
        }

        /// <summary>
        /// A contact is created only when none is selected (ContactId 0) but a contact object is
        /// attached. The saved contact's Id is then written back, so the base add links the person
        /// to it.
        /// </summary>
        protected override Person AddInternal(Person model, bool isUnified = false) {
            // if no contact selected, create new contact
            bool contactCreated = model.ContactId == 0 && model.Contact != null;
            if (contactCreated) {
                model.Contact.Name = model.Name;
                model.Contact = Contact.Contact.AddUnified(model.Contact);
                model.ContactId = model.Contact.Id;
            }

            // create asset
            try {
                // model is reassigned only on success. In the catch block it is still the input
                // object, whose ContactId was set above.
                model = base.AddInternal(model, isUnified);
            }
            catch (Exception) {
                // Only a contact created by this call is removed, so a failed add leaves no orphan
                // contact. The bare throw keeps the original exception and stack trace.
                if (contactCreated && model.ContactId != 0) {
                    // remove contact on error
                    Contact.Contact.Remove(model.ContactId);
                }
                throw;
            }
            return model;
        }

        protected override Person UpdateInternal(Person model, Person modelOrig, bool isUnified = false) {
            // update or add contact
            if (model.Contact != null) {
                model.Contact.Name = model.Name;
                model.Contact = Contact.Contact.UpdateUnified(model.Contact);
            }

            // update asset
            return base.UpdateInternal(model, modelOrig, isUnified);
        }

        protected override void OnAssetAdding(object sender, ModelEventArgs<Person> e) {
            // Validation runs before the base handler, so an invalid position throws before any
            // base adding logic.
            ValidateDefinitionType(e.Model);
            base.OnAssetAdding(sender, e);
        }

        protected override void OnAssetUpdating(object sender, ModelUpdateEventArgs<Person> e) {
            // Same ordering as adding: an invalid definition/type pair aborts the update before
            // the base handler runs.
            ValidateDefinitionType(e.Model);
            base.OnAssetUpdating(sender, e);
        }

        protected override Expression<Func<Person, bool>> GetSearchPredicate(string keyword) {
            // PredicateBuilder.New starts from an empty predicate, and each Or widens it. A
            // keyword "act" matches a person whose status is named "Active", even if the person's
            // name lacks it.
            return PredicateBuilder.New<Person>().
                Or(m => m.Name.Contains(keyword)).
                Or(m => m.Status.Name.Contains(keyword));
        }

        protected override Person UpdateUnifiedReferences(Person model) {
            // update references
            model = base.UpdateUnifiedReferences(model);

            // Add supervisor
            if (model.Supervisor != null) {
                // Supervisor, training, contract and custom attribute references are saved through
                // their own services. Each saved entity's Id is then copied onto the owning item,
                // so the person row points at stored records.
                model.Supervisor = Contact.Contact.Add(model.Supervisor);
                model.SupervisorId = model.Supervisor.Id;
            }

            // Add person training
            if (model.Training != null) {
                foreach (PersonTraining personTraining in model.Training) {
                    if (personTraining.Training != null) {
                        personTraining.Training = Training.Add(personTraining.Training);
                        personTraining.TrainingId = personTraining.Training.Id;
                    }

                    // nothing to do about files
                }
            }

            // Add person contracts
            if (model.Contracts != null) {
                foreach (PersonContract personContract in model.Contracts) {
                    if (personContract.Contract != null) {
                        personContract.Contract = Contract.Add(personContract.Contract);
                        personContract.ContractId = personContract.Contract.Id;
                    }
                }
            }

            // Remove empty text
            if (model.Text != null) {
                // loop backward to delete empty item
                for (int count = model.Text.Count - 1; count >= 0; count--) {
                    // Null and empty texts are both removed. Walking downward keeps RemoveAt from
                    // shifting entries not yet visited. With three texts where 1 and 2 are empty,
                    // index 2 goes, then index 1, and index 0 stays.
                    if (String.IsNullOrEmpty(model.Text[count].Text)) {
                        model.Text.RemoveAt(count);
                    }
                }
            }

            // Process person custom attribute values
            if (model.CustomAttributeValues != null) {
                foreach (PersonCustomAttributeValue personCustomAttributeValue in model.CustomAttributeValues) {
                    if (personCustomAttributeValue.CustomAttributeValue != null) {
                        personCustomAttributeValue.CustomAttributeValue = CustomAttribute.Value.Add(
                            personCustomAttributeValue.CustomAttributeValue);
                        personCustomAttributeValue.CustomAttributeValueId = personCustomAttributeValue.CustomAttributeValue.Id;
                    }
                }
            }

            return model;
        }

        protected override Task SearchExternalAssets(IEnumerable<InstanceAssetQuery> externalQueries) {
            // Both query shapes go to the same personnel search on the external instance service.
            return _externalInstanceService.SearchPersonnel(externalQueries);
        }

        protected override Task SearchExternalAssets(IEnumerable<InstanceAssetQueryOffset> externalQueries) {
            return _externalInstanceService.SearchPersonnel(externalQueries);
        }

        protected override InstanceAssetHeader ConvertToHeader(Instance instance, Person model) {
            return new InstancePersonHeader(instance, model);
        }

        private void ValidateDefinitionType(Person person) {
            // The rules are: a definition needs a non-zero type, and that type must belong to the
            // definition. No definition means the type must be null or 0. DefinitionId 5 with
            // TypeId null fails the first check; DefinitionId 0 with TypeId 3 fails the last.
            if (person.Positions != null)
                foreach (PersonPosition position in person.Positions) {
                    if ((position.DefinitionId != 0) && ((position.TypeId == null) || (position.TypeId == 0)))
                        throw new Exception("Type must be specified if definition is specified.");
                    // A repository query is issued per position. It looks for a category type
                    // whose parent's ParentId is the definition and whose TypeId matches.
                    if ((position.DefinitionId != 0) && 
                        (!_repository.GetAll<DefinitionPositionCategoryType>().Where(d => (d.Parent.ParentId == position.DefinitionId) && (d.TypeId == position.TypeId)).Select(d => true).Any()))
                        throw new Exception("Type is not defined in definition.");
                    if ((position.DefinitionId == 0) && position.TypeId.HasValue && (position.TypeId != 0))
                        throw new Exception("Type must not be specified if definition is not specified.");
                }
        }

        protected override IModelDistinctor<Person> GetCloneDistincter() {
            return new PersonDistinctor(_repository);
        }

        protected override Person Clone(IModelDistinctor<Person> distinctor, Person modelOrig) {
            // modelOrig.Contact must be non-null here, or the Copy call throws a
            // NullReferenceException.
            var model = base.Clone(distinctor, modelOrig);

            // clone contact
            model.Contact = (Contact) modelOrig.Contact.Copy(true, false);
            // Zeroing ContactId while keeping a contact object makes AddInternal treat it as a new
            // contact when the clone is saved. Its name follows the new person name, and its email
            // is dropped.
            model.ContactId = 0;
            model.Contact.Name = model.Name;
            model.Contact.Email = null;

            // clone image/portrait
            model.ImageId = null;

            // clone files on positions
            if (model.Positions != null)
                foreach (PersonPosition position in model.Positions) {
                    // Position files are not duplicated. The copied positions simply lose their
                    // file reference, so they never share a stored file with the source.
                    position.FileId = null;
                }

            // clear training files
            if (model.Training != null)
                foreach (PersonTraining training in model.Training) {
                    // clear associated files
                    if (training.Files != null)
                        training.Files.Clear();
                    // clear number job specific
                    training.Number = null;
                    // clear expires job specific
                    training.Expires = null;
                }

            // clone and preserve files
            if (model.Files != null)
                for (int index = model.Files.Count - 1; index >= 0; index--) {
                    // The loop runs downward from the original count. Each original entry is
                    // removed before its replacement is appended past the indices still to visit,
                    // so every source file is processed once. With [A,B], the result is [B',A'].
                    PersonFile personFile = model.Files[index]; // from source model
                    // Details are read through the file sub-service for the source person, so the
                    // physical path comes from the stored original.
                    File fileDetails = this.File.Get(modelOrig.Id, personFile.FileId).File;
                    model.Files.RemoveAt(index); // clear from clone
                    // copy file on disk
                    string filename = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                    // The file on disk is copied to a random temp name. The new File points at
                    // that copy, so the clone never shares the source's file and the source stays
                    // untouched.
                    System.IO.File.Copy(fileDetails.Path, filename);
                    // add to model
                    AddFile(model, new File() {
                        Name = fileDetails.Name,
                        MimeType = fileDetails.MimeType,
                        Size = fileDetails.Size,
                        Path = filename
                    });
                }

            // clone and preserve links
            if (model.Links != null)
                for (int index = model.Links.Count - 1; index >= 0; index--) {
                    // Same downward remove-then-append walk as for files. Each link is rebuilt
                    // with only its name and address, so no ids from the source carry over.
                    PersonLink personLink = model.Links[index]; // from source model
                    Miroro.Common.Core.Model.Link linkDetails = this.Link.Get(modelOrig.Id, personLink.LinkId).Link;
                    model.Links.RemoveAt(index); // clear from clone
                    // add to model as a new link so no properties need clearing
                    model.Links.Add(new PersonLink() {
                        Link = new Miroro.Common.Core.Model.Link() {
                            Name = linkDetails.Name,
                            Address = linkDetails.Address
                        }
                    });
                }

            return model;
        }

        /// <summary>
        /// Name uniqueness is checked against Contact names, not Person names. The person name is
        /// wrapped in a throwaway Contact, made unique by the generator with its " - Copy " suffix,
        /// and written back to the person.
        /// </summary>
        private class PersonDistinctor : IModelDistinctor<Person> {
            private readonly ModelNameGenerator<Contact> _nameGenerator;

            public PersonDistinctor(IRepository repository) {
                _nameGenerator = new ModelNameGenerator<Contact>(new ModelEntityMatcher<Contact>(repository), model => model.Name, " - Copy ");
            }

            public void MakeDistinct(Person model) {
                var containerModel = new Contact {
                    Name = model.Name
                };
                _nameGenerator.SetUniqueName(containerModel);
                model.Name = containerModel.Name;
            }
        }
    }

    [IgnoreService]
    public class PersonPositionSubService : ModelChildService<Person, PersonPosition, IAssetService> {
        private readonly IFileManager _fileManager;

        public PersonPositionSubService(IPersonService personService, IRepository repository, IOrgAuthorizer authorizer, ILogger<IAssetService> logger,
                IUserSettingsProvider settings, IFileManager fileManager)
                : base(repository, authorizer, logger, settings) {
            _fileManager = fileManager;
            // These subscriptions tie each position hook to the person service's lifecycle events
            // for as long as that service raises them.
            personService.Adding += OnPersonAdding;
            personService.Updating += OnPersonUpdating;
            personService.Removing += OnPersonRemoving;
        }

        public override PersonPosition Get(params object[] keyValues) {
            PersonPosition personLocation = base.Get(keyValues);

            // When a file is attached, its Path is filled in from the file manager. This assumes
            // FileId has a value whenever File is loaded, since .Value would throw otherwise.
            if (personLocation.File != null) {
                personLocation.File.Path = _fileManager.GetFilePath(personLocation.FileId.Value);
            }
            return personLocation;
        }

        protected override void OnAdding(PersonPosition model, bool isUnified = false) {
            // The base hook runs first. An attached file is then stored through the file manager,
            // and the returned Id replaces FileId.
            base.OnAdding(model, isUnified);

            if (model.File != null) {
                var file = _fileManager.AddFile(model.File);
                model.FileId = file.Id;
            }
        }

        protected override void OnUpdating(PersonPosition modelOrig, PersonPosition modelNew, bool isUnified = false) {
            base.OnUpdating(modelOrig, modelNew, isUnified);

            // The old stored file is deleted only when the id actually changes, including when it
            // is cleared. With orig FileId 7 and new FileId null, file 7 is removed.
            if (modelOrig.FileId.HasValue && (modelNew.FileId != modelOrig.FileId)) {
                _fileManager.RemoveFile(modelOrig.FileId.Value);
            }

            // A newly attached file is stored, and its new Id becomes the position's FileId.
            if (modelNew.File != null) {
                var file = _fileManager.AddFile(modelNew.File);
                modelNew.FileId = file.Id;
            }
        }

        protected override void OnRemoving(PersonPosition model) {
            base.OnRemoving(model);

            // Deleting a position also deletes its stored file, if it has one.
            if (model.FileId.HasValue) {
                _fileManager.RemoveFile(model.FileId.Value);
            }
        }

        // Person events

        private void OnPersonAdding(object sender, ModelEventArgs<Person> e) {
            // Runs only for unified adds, where positions arrive embedded in the person. Each
            // position's file is stored through OnAdding.
            IList<PersonPosition> positions = e.Model.Positions;
            if (e.IsUnified && (positions != null))
                foreach (var position in positions) {
                    OnAdding(position, e.IsUnified);
                }
        }

        private void OnPersonUpdating(object sender, ModelUpdateEventArgs<Person> e) {
            IList<PersonPosition> positionsOrig = e.OriginalModel.Positions;
            IList<PersonPosition> positions = e.Model.Positions;
            // Nothing happens unless the save is unified and both lists exist. Except and
            // Intersect use PersonPosition's default equality, and Intersect yields items from the
            // new list.
            if (e.IsUnified && (positionsOrig != null) && (positions != null)) {
                var newRecords = positions.Except(positionsOrig);
                var updatedRecords = positions.Intersect(positionsOrig);
                var removedRecords = positionsOrig.Except(positions);
                foreach (PersonPosition addedRecord in newRecords) {
                    OnAdding(addedRecord, e.IsUnified);
                }
                foreach (PersonPosition position in updatedRecords) {
                    // The original for each kept position is found by person and definition ids. A
                    // kept position with no matching original gets no update hook.
                    var orig = positionsOrig.Where(op => op.ParentId == position.PersonId && op.JoinId == position.DefinitionId).FirstOrDefault();
                    if (orig != null)
                        OnUpdating(orig, position, e.IsUnified);
                }
                foreach (PersonPosition removedRecord in removedRecords) {
                    OnRemoving(removedRecord);
                }
            }
        }

        private void OnPersonRemoving(object sender, ModelEventArgs<Person> e) {
            IList<PersonPosition> positions = e.Model.Positions;
            // Unlike adding and updating, this runs for every person removal, unified or not. Each
            // position's stored file is deleted.
            if (positions != null)
                foreach (var position in positions) {
                    OnRemoving(position);
                }
        }
    }
}
