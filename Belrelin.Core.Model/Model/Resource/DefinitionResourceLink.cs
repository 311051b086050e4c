/*
 * Join row linking a resource typing definition to a Link, stored as the DefinitionId and LinkId
 * columns. DefinitionId/Definition and LinkId/Link are aliases over the inherited parent and join
 * members, so setting either name changes the same value.
 */
using Belrelin.Core.Model.Resource;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belrelin.Core.Model.Resource
{
	[Description("Resource Link")]
	[DataContract]
	public class DefinitionResourceLink : ModelChildJoin<DefinitionResource, Link>
	{
		[Column("DefinitionId", Order=1)]
		public override int ParentId { get; set; }

		[Column("LinkId", Order=2)]
		public override int JoinId { get; set; }

		[NotMapped]
		[Display( Name = "Definition" )]
		[DataMember]
		public int DefinitionId
		{
			get { return ParentId; }
			set { ParentId = value; }
		}
		[NotMapped]
		[JsonIgnore]
		public DefinitionResource Definition
		{
			get { return Parent; }
			set { Parent = value; }
		}
		[NotMapped]
		[Display(Name = "Definition")]
		public string DefinitionName { get { return (Parent == null) ? string.Empty : Parent.Name; } }

		[NotMapped]
		[Display( Name = "Link" )]
		[DataMember]
		public int LinkId
		{
			get { return JoinId; }
			set { JoinId = value; }
		}
		[NotMapped]
		[JsonIgnore]
		public Link Link
		{
			get { return Join; }
			set { Join = value; }
		}
		/// <summary>
		/// Empty string when the Link has not been loaded, so display code needs no null check.
		/// </summary>
		[NotMapped]
		[Display(Name = "Link")]
		public string LinkName { get { return (Join == null) ? string.Empty : Join.Name; } }
	}
}
