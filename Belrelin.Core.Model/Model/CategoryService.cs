/*
 * Provides the Category reference service. It lists the published national-tier definitions filed
 * under a category, and it refuses to change a category's Number after creation. The constructor
 * subscribes HandleUpdating to the base Updating event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Model
{
    public class CategoryService : NationalTierReferenceService<Category, ICategoryService>, ICategoryService
    {
        public CategoryService(IRepository repository, IAuthorizer authorizer, ILogger<ICategoryService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            // Hooked here so that every Updating event raised for a Category runs the Number check
            // in HandleUpdating.
            this.Updating += this.HandleUpdating;
        }

        /// <summary>
        /// Resources come first and positions second, each sorted by name. Because of yield, the
        /// repository is only queried when the caller enumerates the result.
        /// </summary>
        public override IEnumerable<Definition> GetNationalTierReferences(int id)
        {
            foreach (var r in this._repository.GetAll<DefinitionResource>()
                .Where(dr => dr.CategoryId == id && dr.Tier == Tier.National && dr.IsPublished)
                .OrderBy(dr => dr.Name))
            {
                yield return r;
            }

            foreach (var p in this._repository.GetAll<DefinitionPosition>()
                .Where(dp => dp.CategoryId == id && dp.Tier == Tier.National && dp.IsPublished)
                .OrderBy(dp => dp.Name))
            {
                yield return p;
            }
        }

        protected virtual void HandleUpdating(object sender, ModelUpdateEventArgs<Category> e)
        {
            // Category number can only be set on create
            if (e.Model.Number != e.OriginalModel.Number)
                throw new Exception("Can only set Category Number on create.");
        }
    }
}
