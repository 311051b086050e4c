/*
 * Serializes a resource contact as a join child row. After the base join constructor runs, a
 * ResourceContact model supplies the type name, and any other model leaves both fields null.
 */
using Iris.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.WebEoc.Api.V1
{
    [DataContract(Name = "data")]
    public class ResourceContactDto : ModelChildJoinDto
    {
        #region DataMembers

        [DataMember(Order = 1)]
        public string ResourceContact_Type { get; set; }

        [DataMember(Order = 2)]
        public string ResourceContact_Group { get; set; }

        #endregion
        #region Constructors

        public ResourceContactDto() : base() { }

        public ResourceContactDto(ModelChildJoinDtoArgs args)
            : base(args)
        {
            if (args != null && args.Model != null && args.Model is ResourceContact)
            {
                var model = (ResourceContact)args.Model;

                ResourceContact_Type = model.TypeName;
                // Always null here; ResourceContactGroupContactDto fills it afterwards when the
                // model is a group.
                ResourceContact_Group = null;
            }
        }

        #endregion
    }
}
