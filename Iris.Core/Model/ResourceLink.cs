/*
 * Links one Resource to one Link in the same way: ParentId is stored as ResourceId and JoinId as
 * LinkId, with column Order 1 and 2, and the named properties just forward to the base members.
 * Only the two ids carry DataMember, so serialized copies hold ids but no objects or names.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
	#region Main Model

	[DataContract]
	[Description("Resource Link")]

	public class ResourceLink : ModelChildJoin<Resource, Link>
	{
		//Join
		[Column("ResourceId", Order = 1)]
		public override int ParentId { get; set; }
		[Column("LinkId", Order = 2)]
		public override int JoinId { get; set; }

		//Resource
		[NotMapped]
		[Display(Name = "Resource")]
		[DataMember]
		public int ResourceId { get { return ParentId; } set { ParentId = value; } }

		[NotMapped]
		[JsonIgnore]
		public Resource Resource { get { return Parent; } set { Parent = value; } }

		[NotMapped]
		[Display(Name = "Resource")]
		public string ResourceName
		{
			get
			{
				if (Parent == null) return String.Empty;
				return Parent.Name;
			}
		}

		//Link
		[NotMapped]
		[Required]
		[Display(Name = "Link")]
		[DataMember]
		public int LinkId { get { return JoinId; } set { JoinId = value; } }

		[NotMapped]
		[JsonIgnore]
		public Link Link { get { return Join; } set { Join = value; } }

		[NotMapped]
		[Display(Name = "Link")]
		public string LinkName
		{
			get
			{
				// Empty text, not null, when Join is not loaded, so LinkName can be shown
				// directly.
				if (Join == null) return String.Empty;
				return Join.Name;
			}
		}
	}

	#endregion

	#region View Models
	#endregion
}
