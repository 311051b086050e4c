/*
 * Serves definition lookups across resource and position definitions, hiding obsolete ones from
 * users without full access. The constructor reads the obsolete status id from system settings
 * once, and the GetContextEntities override compares each entity's StatusId against it. GetFemaIds
 * merges the FemaId values of both definition kinds, optionally limited by published state.
 */
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;

namespace Iris.Core.Model
{
    #region IDefinitionCombinedService

    public partial interface IDefinitionCombinedService : IDefinitionCombinedBaseService
    {
    }
    #endregion IDefinitionCombinedService

    #region DefinitionCombinedBaseService

    public class DefinitionCombinedService : DefinitionCombinedBaseService, IDefinitionCombinedService
    {
        /// <summary>
        /// Read once at construction and compared with each entity's StatusId in
        /// GetContextEntities.
        /// </summary>
        public int ObsoleteStatusId { get; private set; }

        #region DefinitionCombinedService()

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="authorizer"></param>
        public DefinitionCombinedService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionCombinedBaseService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            ObsoleteStatusId = _settings.GetSystemValue<int>(CustomSettings.ObsoleteStatusId);
        }

        #endregion DefinitionCombinedService()

        /// <summary>
        /// A null isPublished returns ids of every definition, and Concat keeps duplicates. Because
        /// both queries call base.GetContextEntities directly, they get the base query without this
        /// class's obsolete filter.
        /// </summary>
        public IEnumerable<string> GetFemaIds(bool? isPublished = null)
        {
            return base.GetContextEntities<DefinitionResource>()
                .Where(d => isPublished == null || d.IsPublished == isPublished)
                .Select(d => d.FemaId)
                .Concat(
                    base.GetContextEntities<DefinitionPosition>()
                    .Where(d => isPublished == null || d.IsPublished == isPublished)
                    .Select(d => d.FemaId)
                );
        }

        #region GetContextEntities()

        /// <summary>
        /// Get a queryable of IDsDefs
        /// Filters out Obsolete definitions if user doesn't have admin access
        /// </summary>
        /// <returns></returns>
        protected override IQueryable<TDef> GetContextEntities<TDef>()
        {
            // Evaluated once before the query is built, so the Where sees a fixed flag: when it is
            // true every row passes, including obsolete ones; otherwise rows with the obsolete
            // status id are dropped.
            var isAuthorized = _authorizer.IsAuthorized<TDef>((int)OperationType.All);
            return base.GetContextEntities<TDef>()
                .Where(d => isAuthorized || d.StatusId != ObsoleteStatusId);
        }

        #endregion GetContextEntities()

    }

    #endregion DefinitionCombinedBaseService
}
