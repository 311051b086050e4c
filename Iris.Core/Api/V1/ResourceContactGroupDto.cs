/*
 * Links a contact group to a resource under a named type, copying the type's name and wrapping the
 * group for the API.
 */
namespace Iris.Core.Api.V1
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "ResourceContactGroup", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ResourceContactGroupDto : ModelBaseDto
    {
        [DataMember(Order = 0)]
        public string Type { get; set; }

        [Display(Name = "Type")]
        public string TypeName => this.Type;
        
        [DataMember(Order = 1)]
        public ContactGroupDto Group { get; set; }

        /// <summary>
        /// GroupName is not serialized; it returns an empty string rather than null when Group is
        /// missing, so display code can bind to it directly.
        /// </summary>
        [Display(Name = "Group")]
        public string GroupName => this.Group == null ? string.Empty : this.Group.Name;

        /// <summary>
        /// Constructes a <see cref="ResourceContactGroupDto"/> object
        /// </summary>
        public ResourceContactGroupDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="ResourceContactGroup"/> object
        /// </summary>
        public ResourceContactGroupDto(ResourceContactGroup model)
        {
            if (model == null) return;

            this.Type = model.TypeName;
            // Group is always wrapped, with no null check on model.Group, so GroupName's null
            // branch applies only to instances built another way.
            this.Group = new ContactGroupDto(model.Group);
        }
    }
}
