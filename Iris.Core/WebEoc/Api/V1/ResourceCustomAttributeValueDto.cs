/*
 * Adds no fields of its own; both constructors defer to ModelChildJoinDto, so the row holds only
 * what that base sets.
 */
using Iris.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.WebEoc.Api.V1
{
    [DataContract(Name = "data")]
    public class ResourceCustomAttributeValueDto : ModelChildJoinDto
    {
        #region Constructors

        public ResourceCustomAttributeValueDto() : base() { }

        public ResourceCustomAttributeValueDto(ModelChildJoinDtoArgs args)
            : base(args)
        {

        }

        #endregion
    }
}
