using Belrelin.Core.Model;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "Category", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V2")]
    public class CategoryDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CategoryDto() { }

        public CategoryDto(Category model)
        {
            if (model == null)
                return;

            Name = model.Name;
        }
    }
}
