/*
 * Exposes a Category model's name as a V2 data contract in the shared API namespace. Through
 * IExtensibleDataObject, unknown elements met on read are kept for a later write.
 */
using Belrelin.Core.Model;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "Category", Namespace = Namespaces.Api)]
    public class CategoryDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CategoryDto() { }

        public CategoryDto(Category model)
        {
            // A null model leaves Name null.
            if (model == null)
                return;

            Name = model.Name;
        }
    }
}
