/*
 * Exposes a position CriteriaCategory model's name as a V2 data contract named "Category". Unknown
 * incoming elements are kept in ExtensionData across a round trip.
 */
using Belrelin.Core.Model.Position;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "Category", Namespace = Namespaces.Api)]
    public class CriteriaCategoryDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CriteriaCategoryDto() { }

        public CriteriaCategoryDto(CriteriaCategory model)
        {
            // A null model leaves Name null.
            if (model == null)
                return;

            Name = model.Name;
        }
    }
}
