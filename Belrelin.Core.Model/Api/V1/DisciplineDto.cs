/*
 * Exposes a Category model's name under the V1 "Discipline" contract. Through
 * IExtensibleDataObject, the DataContractSerializer keeps unknown incoming elements and writes
 * them back when the object is serialized again.
 */
using Belrelin.Core.Model;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "Discipline", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DisciplineDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DisciplineDto() { }

        public DisciplineDto(Category model)
        {
            if (model == null)
                return;

            // Only the name is carried; nothing else from the category is sent.
            Name = model.Name;
        }
    }
}
