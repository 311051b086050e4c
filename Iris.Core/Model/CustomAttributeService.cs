/*
 * Loads and prepares CustomAttribute records limited by organization. The constructor also builds
 * a Value sub-service from the same repository, authorizer, logger, settings and session, so value
 * operations run under the same authorization and user context. GetDefault starts from the base
 * default and switches on ValuesShared. GetContextEntities builds the query that picks which
 * attributes are visible.
 */
using Miroro.Common.Core.Infrastructure ;
using Miroro.Common.Core.Model ;
using Iris.Core.Infrastructure ;
using System ;
using System.Collections.Generic ;
using System.Linq ;

namespace Iris.Core.Model
{
    public class CustomAttributeService : ModelOrgEntityUniqueService<CustomAttribute, ICustomAttributeService>, ICustomAttributeService
    {
        // sub services
        public CustomAttributeValueSubService Value { get; protected set; }


        public CustomAttributeService(
            IRepository repository,
            IOrgAuthorizer authorizer,
            ILogger<ICustomAttributeService> logger,
            IUserSettingsProvider settings,
            IUserOrgSession userSession
            ) : base(
                repository,
                authorizer,
                logger,
                settings,
                userSession
                )
        {
            // Value is built from the same five dependencies passed to the base, so it sees the
            // same session and authorizer.
            Value = new CustomAttributeValueSubService(
                    repository,
                    authorizer,
                    logger,
                    settings,
                    userSession
                    );
        }
        public override CustomAttribute GetDefault(bool isTemplate = false)
        {
            var model = base.GetDefault(isTemplate);
            // ValuesShared is set whether or not isTemplate is true.
            model.ValuesShared = true;
            return model;
        }

        protected override IQueryable<CustomAttribute> GetContextEntities()
        {
            // When a current org is set, read permission is asserted for that org before the query
            // is built.
            if (_userSession.CurrentOrg != null)
            {
                _authorizer.AssertPermission(_targetId, (int)OperationType.Read, _userSession.CurrentOrg);
                // Shared-org rows are included alongside the current org's own rows.
                return _repository.GetAll<CustomAttribute>(m => m.OrgId == ModelOrg.SharedOrgId || m.OrgId == _userSession.CurrentOrg.Id);
            }
            else
            {
                // With no current org, visibility widens to every org the authorizer returns for
                // read access, plus the shared org. For example, if orgs 3 and 7 are returned,
                // rows with OrgId SharedOrgId, 3 or 7 match.
                var orgs = ((IOrgAuthorizer)_authorizer).GetOrgs(_targetId, (int)OperationType.Read).Select(o => o.Id);
                return _repository.GetAll<CustomAttribute>(m => m.OrgId == ModelOrg.SharedOrgId || orgs.Contains(m.OrgId));
            }
        }
    }

}
