using System.Linq;
using Miroro.Common.Core;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Iris.Core.Infrastructure;

namespace Iris.Core.Model
{
    /// <summary>
    /// Person Training asset model child service implementation
    /// </summary>
    [IgnoreService]
    public class PersonTrainingSubService : ModelChildService<Person, PersonTraining, IAssetService>,
        IFileService<PersonTraining, PersonTrainingFile>
    {
        /// <summary>
        /// File Child Service access, available to application
        /// </summary>
        public IModelChildService<PersonTraining, PersonTrainingFile> File { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="personService">person service used by this instance</param>
        /// <param name="repository">repository for data access</param>
        /// <param name="authorizer">authorizer for user access</param>
        /// <param name="logger">logger for exceptions</param>
        public PersonTrainingSubService(IPersonService personService, IRepository repository, IOrgAuthorizer authorizer, ILogger<IAssetService> logger, IUserSettingsProvider settings, IFileManager fileManager)
            : base(repository, authorizer, logger, settings)
        {
            // The file child service is parented on this instance so that training files hang off
            // training items.
            File = new FileSubService<Person, PersonTraining, PersonTrainingFile, IAssetService>(this, repository, authorizer, logger, settings, fileManager);

            // These subscriptions tie this instance to the person service's events for as long as
            // that service holds them.
            personService.Adding += OnPersonAdding;
            personService.Updating += OnPersonUpdating;
            personService.Updated += OnPersonUpdated;
            personService.Removing += OnPersonRemoving;
            personService.Removed += OnPersonRemoved;
        }

        /// <summary>
        /// Handles adding a unified person
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void OnPersonAdding(object sender, ModelEventArgs<Person> e)
        {
            var items = e.Model.Training;
            // Adding cascades to training items only for unified persons.
            if (e.IsUnified && items != null)
            {
                foreach (var item in items)
                {
                    OnAdding(item, e.IsUnified);
                }
            }
        }

        /// <summary>
        /// Handles updating a unified person
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void OnPersonUpdating(object sender, ModelUpdateEventArgs<Person> e)
        {
            var original = e.OriginalModel.Training;
            var updated = e.Model.Training;
            // If either side's Training is null, the whole child cascade is skipped.
            if (e.IsUnified && original != null && updated != null)
            {
                // first, add any new children
                var childrenToAdd = updated.Except(original);
                foreach (var item in childrenToAdd)
                {
                    OnAdding(item, e.IsUnified);
                }

                // next, update any child items
                var childrenToUpdate = updated.Intersect(original);
                // Set membership follows PersonTraining equality. The matching original is then
                // found by Id, and a missing match is skipped.
                foreach (var training in childrenToUpdate)
                {
                    // If Ids repeat, only the first original with that Id is paired.
                    var otherTraining = original.Where(ot => ot.Id == training.Id).FirstOrDefault();
                    if (otherTraining != null)
                    {
                        OnUpdating(otherTraining, training, e.IsUnified);
                    }
                }

                // last, remove any child items
                var childrenToRemove = original.Except(updated);
                // Removals run last, after additions and updates have been signalled.
                foreach (var item in childrenToRemove)
                {
                    OnRemoving(item);
                }
            }
        }
        
        /// <summary>
        /// Handles updated a unified person
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void OnPersonUpdated(object sender, ModelUpdateEventArgs<Person> e)
        {
            var original = e.OriginalModel.Training;
            var updated = e.Model.Training;
            // Unlike Updating, there is no add step here, so new items receive only OnAdding.
            if (e.IsUnified && original != null && updated != null)
            {
                // first, update any child items
                var childrenToUpdate = updated.Intersect(original);
                foreach (var training in childrenToUpdate)
                {
                    var otherTraining = original.Where(ot => ot.Id == training.Id).FirstOrDefault();
                    if (otherTraining != null)
                    {
                        OnUpdated(otherTraining, training, e.IsUnified);
                    }
                }

                // next, remove any child items
                var childrenToRemove = original.Except(updated);
                foreach (var item in childrenToRemove)
                {
                    OnRemoved(item);
                }
            }
        }

        /// <summary>
        /// Handles removing a unified person
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void OnPersonRemoving(object sender, ModelEventArgs<Person> e)
        {
            var items = e.Model.Training;
            // Removal cascades to every training item whether or not the person is unified.
            if (items != null)
            {
                foreach (var item in items)
                {
                    OnRemoving(item);
                }
            }
        }

        /// <summary>
        /// Handles removed a unified person
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void OnPersonRemoved(object sender, ModelEventArgs<Person> e)
        {
            var items = e.Model.Training;
            // A null Training list means there is nothing to signal.
            if (items != null)
            {
                foreach (var item in items)
                {
                    OnRemoved(item);
                }
            }
        }
    }
}
