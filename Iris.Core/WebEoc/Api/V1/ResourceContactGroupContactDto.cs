/*
 * Reuses the contact row layout for a contact group. After the inherited constructor, a
 * ResourceContactGroup model overwrites the type and fills in the group name.
 */
using Iris.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.WebEoc.Api.V1
{
    [DataContract(Name = "data")]
    public class ResourceContactGroupContactDto : ResourceContactDto
    {
        #region Properties

        /// <summary>
        /// Reports the external type of ResourceContactDto, so group rows go out under the same
        /// type as plain contact rows.
        /// </summary>
        public override string ExternalTypeName { get { return WebEocTypeInfo.GetType(typeof(ResourceContactDto)).ToString(); } }

        #endregion
        #region Constructors

        public ResourceContactGroupContactDto() : base() { }

        public ResourceContactGroupContactDto(ModelChildJoinDtoArgs args)
            : base(args)
        {
            if (args != null && args.Model != null && args.Model is ResourceContactGroup)
            {
                var model = (ResourceContactGroup)args.Model;

                ResourceContact_Type = model.TypeName;
                ResourceContact_Group = model.GroupName;
            }
        }

        #endregion
    }
}
