/*
 * Typed service for one definition kind TDef, with the same constraints as IAssetService's TDef.
 * Definitions are fetched by id or by femaId with a published flag and published through
 * Publish(id). GetExternal reads a definition from another instance using instance, asset and
 * definition ids.
 */
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface IDefinitionService<TDef> : IModelEntityService<TDef>, IDisposable, IDefinitionBaseService where TDef : Definition, new()
    {
        int ObsoleteStatusId { get; }

        IEnumerable<string> GetFemaIds(bool? isPublished = null);
        IEnumerable<TDef> GetAll(bool isPublished);
        TDef Get(string femaId, bool isPublished);
        TDef GetDefault(int publishedId);
        TDef Publish(int id);

        void AddFile(TDef def, File file);

        IInstanceAssetDefinition GetExternal(int instanceId, int assetId, int definitionId);

        IEnumerable<DefinitionType> GetTypes(int id);
    }
}
