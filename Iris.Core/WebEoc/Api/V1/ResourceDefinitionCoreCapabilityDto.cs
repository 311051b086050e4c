/*
 * Serializes a core capability as a child row. It is filled by the ModelChildDto constructor and,
 * when the model is a CoreCapability, by that capability's Name.
 */
using Iris.Core.Model;
using Belrelin.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.WebEoc.Api.V1
{
    [DataContract(Name = "data")]
    public class ResourceDefinitionCoreCapabilityDto : ModelChildDto
    {
        #region DataMembers

        [DataMember(Order = 0)]
        public string ResourceDefinitionCoreCapability_CoreCapability { get; set; }

        #endregion
        #region Constructors

        public ResourceDefinitionCoreCapabilityDto() : base() { }

        public ResourceDefinitionCoreCapabilityDto(ModelChildDtoArgs args)
            : base(args)
        {
            // Any other model type leaves the capability field null.
            if (args != null && args.Model != null && args.Model is CoreCapability)
            {
                var model = (CoreCapability)args.Model;

                ResourceDefinitionCoreCapability_CoreCapability = model.Name;
            }
        }

        #endregion
    }
}
