/*
 * Extends the organization-scoped entity service so that updating a location keeps the mutual aid
 * readiness of the resources that use it in step with its coordinates.
 */
using System.Linq;
using System.Linq.Expressions;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
    /// <summary>
    /// Location specific model entity service.
    /// </summary>
    public class LocationService : ModelOrgEntityService<Location, ILocationService>, ILocationService
    {
        #region Constructors

        public LocationService(IRepository repository, IOrgAuthorizer authorizer, ILogger<ILocationService> logger, IUserSettingsProvider settings, IUserOrgSession userSession)
            : base(repository, authorizer, logger, settings, userSession)
        {
        }

        #endregion

        protected override Location UpdateInternal(Location model, Location modelOrig, bool isUnified = false)
        {
            // Read before the base update, because the original model still holds the pre-update
            // address and coordinates.
            bool wasMutualAidReady = modelOrig.HasCoordinates;

            model = base.UpdateInternal(model, modelOrig, isUnified);

            // Only a flip of HasCoordinates can change readiness, for example a postal code added
            // to a location that had none. Other updates skip the query.
            if (model.HasCoordinates != wasMutualAidReady)
            {
                foreach (var resource in _repository.GetAll<Resource>()
                    .Where(r => (r.HomeLocationId == model.Id || r.PresentLocationId == model.Id) && r.IsMutualAidReady != model.HasCoordinates))
                {
                    bool isMutualAidReady = resource.IsMutualAidReady;

                    resource.CalculateMutualAidReadiness();

                    // Writes back only the readiness column, and only for resources whose
                    // recalculated value actually changed.
                    if (resource.IsMutualAidReady != isMutualAidReady)
                    {
                        _repository.UpdatePartial(resource)
                            .Set(m => m.IsMutualAidReady)
                            .Update();
                    }
                }

                // One save commits all the partial updates together.
                _repository.Save();
            }

            return model;
        }
    }
}
