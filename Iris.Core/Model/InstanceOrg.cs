/*
 * Links a parent Instance to an external organization identifier. It adds ExternalId to the
 * inherited child-entity fields and extends the copy logic so the identifier survives cloning.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Model
{
    [Description( "External Organization" )]
    public class InstanceOrg : ModelChildEntity<Hub.Core.Model.Instance>
    {
        /// <summary>
        /// Maps the parent id to the InstanceId column; unlike in InstanceApiUser, it carries no
        /// Key attribute here.
        /// </summary>
        [Column( "InstanceId", Order = 2 )]
        public override int ParentId { get; set; }

        [NotMapped]
        [Display( Name = "Instance" )]
        [DataMember]
        public int InstanceId
        {
            get => ParentId;
            set => ParentId = value;
        }

        [NotMapped]
        [JsonIgnore]
        public Hub.Core.Model.Instance Instance
        {
            get => Parent;
            set => Parent = value;
        }

        [NotMapped]
        [Display( Name = "Instance" )]
        public string InstanceName => Parent == null ? string.Empty : Parent.Name;

        [Display(Name = "External ID")]
        public int ExternalId { get; set; }

        /// <summary>
        /// Creates an empty InstanceOrg and fills it from this object. The call dispatches to the
        /// override below, so ExternalId is copied along with the base fields.
        /// </summary>
        public override ModelChildEntity<Hub.Core.Model.Instance> Copy( bool deep = true, bool keepIds = true )
        {
            var copy = new InstanceOrg();
            ((ModelChildEntity<Hub.Core.Model.Instance>)copy).Copy( this, deep, keepIds );
            return copy;
        }

        /// <summary>
        /// Rejects a null source, or one of another type, with InvalidCastException. It then copies
        /// the base fields with the same deep and keepIds flags before copying ExternalId.
        /// </summary>
        public override void Copy( ModelChildEntity<Hub.Core.Model.Instance> sourceModel, bool deep = true, bool keepIds = true )
        {
            if ( sourceModel == null || !( sourceModel is InstanceOrg ) )
            {
                throw new InvalidCastException( "Model was expected to be non-null and of type: " + typeof( InstanceOrg ).Name );
            }

            var source = (InstanceOrg)sourceModel;
            base.Copy( source, deep, keepIds );
            ExternalId = source.ExternalId;
        }
    }
}
