/*
 * Entity service that keeps Name unique regardless of case. Adding a name that already exists
 * returns the stored entity instead of inserting another. Renaming an entity to a name held by a
 * different one throws.
 */
using System;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
    public class ModelUniqueNameService<TModel, TLog> : ModelEntityService<TModel, TLog>
        where TModel : ModelBase, IModelEntity, new()
    {
        public ModelUniqueNameService(
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings
        ) : base(repository, authorizer, logger, settings)
        {
        }

        public override TModel Add(TModel model)
        {
            // The Create permission is checked here, before the duplicate lookup, so even an add
            // that resolves to an existing entity requires it.
            AssertPermission((int)OperationType.Create, model);

            model = AddInternal(model);

            return model;
        }

        protected override TModel AddInternal(TModel model, bool isUnified = false)
        {
            var matchModel = _repository.GetAll<TModel>()
                .Where(m => m.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();

            // Example: with "Books" stored, adding "books" returns the stored entity; nothing is
            // inserted or logged.
            if (matchModel != null)
                return matchModel;

            model = base.AddInternal(model, isUnified);
            Log((int)LogEvent.Create, model);

            return model;
        }

        protected override TModel UpdateInternal(TModel model, TModel modelOrig, bool isUnified = false)
        {
            var exists = _repository.GetAll<TModel>()
                .Where(m => m.Id != model.Id && m.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase))
                .Select(m => true);

            // Example: renaming id 5 to "BOOKS" throws while id 3 is named "Books".
            if (exists.Any())
                throw new Exception($"Another {typeof(TModel).GetDescription()} with same Name exists.");

            return base.UpdateInternal(model, modelOrig, isUnified);
        }
    }
}
