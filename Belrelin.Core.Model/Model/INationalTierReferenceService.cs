/*
 * Defines an entity service for referenced models, which returns the Definitions tied to an id and
 * offers plain and unified updates that both take a forceNationalTierUpdate flag.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model
{
    public interface INationalTierReferenceService<TModel> : IModelEntityService<TModel> where TModel : ModelBase, IModelEntity, new()
    {
        IEnumerable<Definition> GetNationalTierReferences(int id);

        TModel Update(TModel model, bool forceNationalTierUpdate);

        TModel UpdateUnified(TModel model, bool forceNationalTierUpdate);
    }
}
