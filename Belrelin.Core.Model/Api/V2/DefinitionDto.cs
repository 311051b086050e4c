/*
 * Holds the fields common to every V2 definition contract: identity, tier, status, timestamps,
 * category and its number, and the primary and secondary core capability names. Derived contracts
 * call the model constructor as their base, then append their own members starting at DataMember
 * order 11. GetDto picks the derived contract from the model's runtime type.
 */
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using System;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "Definition", Namespace = Namespaces.Api)]
    public class DefinitionDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Id { get; set; }

        [DataMember(Order = 1)]
        public int Tier { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        [DataMember(Order = 3)]
        public string Status { get; set; }

        [DataMember(Order = 4)]
        public string StatusDescription { get; set; }

        [DataMember(Order = 5)]
        public DateTime Updated { get; set; }

        [DataMember(Order = 6)]
        public DateTime? Released { get; set; }

        [DataMember(Order = 7)]
        public string Category { get; set; }

        [DataMember(Order = 8)]
        public int CategoryNumber { get; set; }

        [DataMember(Order = 9)]
        public string PrimaryCoreCapability { get; set; }

        [DataMember(Order = 10)]
        public string SecondaryCoreCapability { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DefinitionDto() { }

        public DefinitionDto(Definition model)
        {
            // A null model returns an instance with default values: Tier 0, an Updated of
            // DateTime.MinValue, and null strings.
            if (model == null)
                return;

            Id = model.FemaId;
            // The cast gives Tier's underlying integer value.
            Tier = (int)model.Tier;
            Name = model.Name;
            // Status, Category and CoreCapabilityPrimary are dereferenced unconditionally, so a
            // non-null model must have all three set.
            Status = model.Status.Name;
            StatusDescription = model.Status.Description;
            Updated = model.Updated;
            Released = model.Released;
            Category = model.Category.Name;
            CategoryNumber = model.Category.Number;
            PrimaryCoreCapability = model.CoreCapabilityPrimary.Name;
            // The secondary capability is optional. When it is absent, SecondaryCoreCapability
            // stays null.
            if (model.CoreCapabilitySecondary != null)
                SecondaryCoreCapability = model.CoreCapabilitySecondary.Name;
        }

        /// <summary>
        /// The type test goes resource first, then position. Any other Definition subtype, or a
        /// null model, reaches the throw, because "is" is false for null.
        /// </summary>
        public static DefinitionDto GetDto<TDef>(TDef model) where TDef : Definition
        {
            if (model is DefinitionResource)
                return new DefinitionResourceDto(model as DefinitionResource);
            if (model is DefinitionPosition)
                return new DefinitionPositionDto(model as DefinitionPosition);
            throw new System.Exception("Invalid definition type");
        }
    }
}
