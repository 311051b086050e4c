/*
 * Exposes a Category model's name under the V1 "Category" contract. ExtensionData keeps unknown
 * elements that the DataContractSerializer meets while reading, so they round-trip.
 */
using Belrelin.Core.Model;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "Category", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class ResourceCategoryDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public ResourceCategoryDto() { }

        public ResourceCategoryDto(Category model)
        {
            if (model == null)
                return;

            // This is the same mapping as the V1 discipline DTO, published under a different
            // contract name.
            Name = model.Name;
        }
    }
}
