/*
 * Serializes a contact group as a join child row. Only a ResourceContactGroup model fills
 * ResourceContactGroup_Type, and any other or null model leaves it null after the base
 * constructor.
 */
using Iris.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.WebEoc.Api.V1
{
    [DataContract(Name = "data")]
    public class ResourceContactGroupDto : ModelChildJoinDto
    {
        #region DataMembers

        [DataMember(Order = 1)]
        public string ResourceContactGroup_Type { get; set; }

        #endregion
        #region Constructors

        public ResourceContactGroupDto() : base() { }

        public ResourceContactGroupDto(ModelChildJoinDtoArgs args)
            : base(args)
        {
            if (args != null && args.Model != null && args.Model is ResourceContactGroup)
            {
                var model = (ResourceContactGroup)args.Model;

                ResourceContactGroup_Type = model.TypeName;
            }
        }

        #endregion
    }
}
