using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belrelin.Core.Model
{
    /// <summary>
    /// A type of model service which performs basic CRUD operations with the addition of consulting National Tier references
    /// during Update operations.
    /// </summary>
    /// <typeparam name="TLog">
    /// The type of model entity used for logging purposes.  This should be a minimal type (ModelLog or ModelEntity for example)
    /// to limit database resources during logging.  As models are modified, each modified copy is typically serialized for
    /// the purpose of logging.  So, the more minimal the model type, the less additional resources consumed.
    /// </typeparam>
    /// <typeparam name="TModel">
    /// The type of model being managed with this model service.
    /// </typeparam>
    public abstract class NationalTierReferenceService<TModel, TLog> : ModelUniqueNameService<TModel, TLog>, INationalTierReferenceService<TModel> where TModel : ModelBase, IModelEntity, new()
    {
        /// <summary>
        /// Gets any references in the case of a Capability's National Tier Definitions.
        /// </summary>
        /// <param name="id">Id of the model being searched for National Tier References.</param>
        /// <returns></returns>
        public abstract IEnumerable<Definition> GetNationalTierReferences(int id);

        /// <summary>
        /// Initiailzes a new instance of <see cref="NationalTierReferenceService{TModel, TLog}"/> for the specific repository, authorizer, logger, and settings instance.
        /// </summary>
        /// <param name="repository">Holds an instance of the data repository used for storing model entities.</param>
        /// <param name="authorizer">Holds an instance of the authorizer used for determining authorization of users for actions on a model entity or the model service itself.</param>
        /// <param name="logger">Holds an instance of the logger used for logging actions performed on models handled by this service.</param>
        /// <param name="settings">Holds an instance of the user settings used for application-dependent behaviors recognized by a user across multiple site instances.</param>
        public NationalTierReferenceService(IRepository repository, IAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
        {
        }

        /// <summary>
        /// Updates a model and handles any unique name requirements of the model service.  Throws a NationalTierReferenceException
        /// when the model is referenced by a published National Tier definition.
        /// </summary>
        /// <param name="model">Model to update.</param>
        /// <returns></returns>
        /// <exception cref="NationalTierReferenceException">Thrown when this item is the subject of a National Tier reference.</exception>
        public override TModel Update(TModel model)
        {
            // Passing false means the plain Update always runs the National Tier check.
            // GetNationalTierReferences is asked about model.Id, and if it returns any Definition
            // a NationalTierReferenceException is thrown before base.Update is reached, so this
            // service writes nothing for a blocked model. Only a caller of the two-argument
            // overload passing true skips the check, and that caller then takes over handling the
            // references itself.
            return Update(model, false);
        }

        /// <summary>
        /// Updates a model and handles any unique name requirements of the model service.  Throws a NationalTierReferenceException
        /// when the model is referenced by a published National Tier definition.
        /// </summary>
        /// <param name="model">Model to update.</param>
        /// <returns></returns>
        /// <exception cref="NationalTierReferenceException">Thrown when this item is the subject of a National Tier reference.</exception>
        public override TModel UpdateUnified(TModel model)
        {
            // Same rule for the unified path: false keeps the check in front of
            // base.UpdateUnified. The check asks only whether at least one reference exists,
            // through Any(), so the derived query does not have to be read in full. It is keyed on
            // model.Id alone, so the stored references of that Id decide the outcome, not the
            // incoming field values.
            return UpdateUnified(model, false);
        }

        /// <summary>
        /// Updates a model and handles any unique name requirements of the model service.  Throws a NationalTierReferenceException
        /// when the model is referenced by a published National Tier definition.
        /// </summary>
        /// <param name="model">Model to update.</param>
        /// <param name="forceNationalTierUpdate">Indicates whether or not the update will be forced with the concept that any National Tier references will
        /// need to be handled by the calling code outside of this service.</param>
        /// <returns></returns>
        /// <exception cref="NationalTierReferenceException">Thrown when this item is the subject of a National Tier reference.</exception>
        public TModel Update(TModel model, bool forceNationalTierUpdate)
        {
            //  If we find that this Capability already belongs to one of many National Tier Definitions...
            if (!forceNationalTierUpdate && GetNationalTierReferences(model.Id).Any())
            {
                //  ...block the edit because it will affect a published Definition that has already been applied.
                throw new NationalTierReferenceException("Item is referenced by a published National Tier definition.");
            }

            //  We can continue.
            return base.Update(model);
        }

        /// <summary>
        /// Updates a model and handles any unique name requirements of the model service.  Throws a NationalTierReferenceException
        /// when the model is referenced by a published National Tier definition.
        /// </summary>
        /// <param name="model">Model to update.</param>
        /// <param name="forceNationalTierUpdate">Indicates whether or not the update will be forced with the concept that any National Tier references will
        /// need to be handled by the calling code outside of this service.</param>
        /// <returns></returns>
        /// <exception cref="NationalTierReferenceException">Thrown when this item is the subject of a National Tier reference.</exception>
        public TModel UpdateUnified(TModel model, bool forceNationalTierUpdate)
        {
            //  If we find that this Capability already belongs to one of many National Tier Definitions...
            if (!forceNationalTierUpdate && GetNationalTierReferences(model.Id).Any())
            {
                //  ...block the edit because it will affect a published Definition that has already been applied.
                throw new NationalTierReferenceException("Item is referenced by a published National Tier definition.");
            }

            //  We can continue.
            return base.UpdateUnified(model);
        }
    }

    /// <summary>
    /// Exception thrown when a model entity is found within a National Tier definition that is published.  Because this status
    /// cuts off access for modification except for updating recent NIMS sweeps, the definition cannot be updated via intended
    /// means of managing the Model Service (i.e. GUI or data file upload to import).
    /// </summary>
    public class NationalTierReferenceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of <see cref="NationalTierReferenceException"/> with the provided message.
        /// </summary>
        /// <param name="message">Message to use with the exception.</param>
        public NationalTierReferenceException(string message) : base(message)
        {

        }
    }
}
