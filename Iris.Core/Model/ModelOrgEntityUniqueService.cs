/*
 * Wraps the base org entity service so that adds and updates keep names unique. Add asserts Create
 * permission and then calls AddInternal. AddInternal returns a case-insensitive name match in the
 * same OrgId, or else delegates to the base and logs a Create event. UpdateInternal throws when
 * another model in the organization holds the name, and only then delegates.
 */
using System;
using System.Linq;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Model
{
    /// <summary>
    /// Org entity service whose models have a name unique within their organization (index IX_OrgId_Name):
    /// adding a model whose name exists in the organization returns the existing model.
    /// </summary>
    public class ModelOrgEntityUniqueService<TModel, TLog> : ModelOrgEntityService<TModel, TLog>
        where TModel : ModelOrgEntity, new()
    {
        public ModelOrgEntityUniqueService(IRepository repository, IOrgAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings, IUserOrgSession userSession)
            : base(repository, authorizer, logger, settings, userSession)
        {
        }

        public override TModel Add(TModel model)
        {
            AssertPermission((int)OperationType.Create, model);

            model = AddInternal(model);

            return model;
        }

        protected override TModel AddInternal(TModel model, bool isUnified = false)
        {
            var matchModel = _repository.GetAll<TModel>()
                .Where(m => m.OrgId == model.OrgId && m.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();

            // A match is returned as is, so no Create event is logged and the incoming model's
            // other values are not stored.
            if (matchModel != null)
                return matchModel;

            model = base.AddInternal(model, isUnified);
            Log((int)LogEvent.Create, model);

            return model;
        }

        protected override TModel UpdateInternal(TModel model, TModel modelOrig, bool isUnified = false)
        {
            // Excluding the model's own Id means that saving it with an unchanged name, or with a
            // change only in letter case, is not a clash.
            var exists = _repository.GetAll<TModel>()
                .Where(m => m.Id != model.Id && m.OrgId == model.OrgId && m.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase))
                .Select(m => true);

            if (exists.Any())
                throw new Exception($"Another {typeof(TModel).GetDescription()} with same Name exists in the organization.");

            return base.UpdateInternal(model, modelOrig, isUnified);
        }
    }
}
