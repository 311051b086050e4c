/*
 * Serializes a resource link as a child row. After the ModelChildDto constructor, a ResourceLink
 * model supplies the name and address of its Link.
 */
using Iris.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.WebEoc.Api.V1
{
    [DataContract(Name = "data")]
    public class ResourceLinkDto : ModelChildDto
    {
        #region DataMembers

        [DataMember(Order = 1)]
        public string ResourceLink_LinkName { get; set; }

        [DataMember(Order = 2)]
        public string ResourceLink_LinkAddress { get; set; }

        #endregion
        #region Constructors

        public ResourceLinkDto() : base() { }

        public ResourceLinkDto(ModelChildDtoArgs args)
            : base(args)
        {
            if (args != null && args.Model != null && args.Model is ResourceLink)
            {
                var model = (ResourceLink)args.Model;

                // Reads through model.Link, so a ResourceLink passed here needs its Link loaded; a
                // null Link raises NullReferenceException.
                ResourceLink_LinkName = model.Link.Name;
                ResourceLink_LinkAddress = model.Link.Address;
            }
        }

        #endregion
    }
}
