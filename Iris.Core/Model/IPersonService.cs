/*
 * Person asset service built on IAssetService<Person, DefinitionPosition> together with the file
 * and link services. It exposes position definitions and training, plus per-person child services
 * for positions, training, contracts, texts and custom attribute values. Its extra AddFile
 * overload attaches a file to a PersonTraining instead of a Person.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model.Position;

namespace Iris.Core.Model
{
    public interface IPersonService : IAssetService<Person, DefinitionPosition>, IFileService<Person, PersonFile>, ILinkService<Person, PersonLink>
    {
        IDefinitionPositionService DefinitionPosition { get; }
        ITrainingService Training { get; }

        IModelChildService<Person, PersonPosition> PersonPosition { get; }
        PersonTrainingSubService PersonTraining { get; }
        IModelChildService<Person, PersonContract> PersonContract { get; }
        IModelChildService<Person, PersonText> PersonText { get; }
        AssetCustomAttributeValueSubService<Person, PersonCustomAttributeValue> PersonCustomAttributeValue { get; }

        void AddFile(PersonTraining model, File file);
    }
}
