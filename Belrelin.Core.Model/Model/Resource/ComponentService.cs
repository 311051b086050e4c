using Miroro.Common.Core.Infrastructure;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Belrelin.Core.Model.Resource
{
    /// <summary>
    /// Supports the overall Component management system.
    /// </summary>
    public class ComponentService : NationalTierReferenceService<Component, IComponentService>, IComponentService, INationalTierReferenceService<Component>
    {

        /// <summary>
        /// Initializes a new instance of <see cref="ComponentService"/> for the specific repository, authorizer, logger, and settings instance.
        /// </summary>
        /// <param name="repository">Holds an instance of the data repository used for storing model entities.</param>
        /// <param name="authorizer">Holds an instance of the authorizer used for determining authorization of users for actions on a model entity or the model service itself.</param>
        /// <param name="logger">Holds an instance of the logger used for logging actions performed on models handled by this service.</param>
        /// <param name="settings">Holds an instance of the user settings used for application-dependent behaviors recognized by a user across multiple site instances.</param>
        public ComponentService(IRepository repository, IAuthorizer authorizer, ILogger<IComponentService> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
        {
        }


        /// <summary>
        /// Gets any instance of a <see cref="Definition"/> that references the provided <see cref="Component"/> identifier.
        /// </summary>
        /// <param name="id">Identifier of a <see cref="Component"/> to search for.</param>
        /// <returns></returns>
        public override IEnumerable<Definition> GetNationalTierReferences(int id)
        {
            // A Component counts as referenced when any Capability using it is linked through
            // DefinitionResourceCapability to a Definition that is both National tier and
            // published. Drafts and other tiers never block. A Definition linked through several
            // such capabilities appears once per link, so duplicates are possible.
            var results = from drc in _repository.GetAll<DefinitionResourceCapability>()
                          let dr = drc.Parent
                          where drc.Capability.ComponentId == id && dr.Tier == Tier.National && dr.IsPublished
                          orderby dr.Name
                          select dr;

            // The query is deferred. Nothing runs until it is enumerated, and each enumeration,
            // such as the Any() check during Update, runs it again.
            return results;
        }
    }
}
