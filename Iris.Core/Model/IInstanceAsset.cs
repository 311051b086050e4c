/*
 * Pairs an asset or a definition with the instance it came from. Instance has a setter, while
 * InstanceId and InstanceName have only getters.
 */
using Iris.Hub.Core.Model;
using Belrelin.Core.Model;

namespace Iris.Core.Model
{
    public interface IInstanceAsset
    {
        Instance Instance { get; set; }
        int InstanceId { get; }
        string InstanceName { get; }

        Asset Asset { get; }
    }

    public interface IInstanceAssetDefinition
    {
        Instance Instance { get; set; }
        int InstanceId { get; }
        string InstanceName { get; }
        int AssetId { get; set; }

        Definition Definition { get; }

        System.Collections.Generic.IList<DefinitionType> GetTypes();
    }
}
