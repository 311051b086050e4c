/*
 * Abstract per-user setting that reuses the child-entity parent link as its user. ParentId is
 * stored in a column named UserId, and UserId and User are unmapped aliases for ParentId and
 * Parent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Miroro.Common.Core.Model
{
    [DataContract]
    public abstract class UserSetting<TUser> : ModelChildEntity<TUser> where TUser : UserBase
    {
        [Column("UserId", Order = 2)]
        public override int ParentId { get; set; }

        [NotMapped]
        [DataMember]
        public int UserId { get { return this.ParentId; } set { this.ParentId = value; } }

        [NotMapped, JsonIgnore]
        public TUser User { get { return this.Parent; } set { this.Parent = value; } }

        [NotMapped]
        [Display(Name = "User")]
        public string UserName { get { return this.Parent != null ? this.Parent.Name : string.Empty; } }


        [StringLength(200)]
        [DataMember]
        public string Value { get; set; }


        public override void Copy(ModelChildEntity<TUser> sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is UserSetting<TUser>))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(UserSetting<TUser>).Name);
            var model = (UserSetting<TUser>)sourceModel;
            base.Copy(model, deep, keepIds);
            // UserId writes ParentId, which the base copy may have set to 0. The copy therefore
            // stays attached to the same user even when keepIds is false, and only Id is reset.
            UserId = model.UserId;
            Value = model.Value;
        }
    }
}
