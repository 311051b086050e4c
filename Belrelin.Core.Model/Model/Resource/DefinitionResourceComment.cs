/*
 * Ordered free-text comment attached to a resource typing definition. DefinitionId and Definition
 * are aliases for the inherited parent id and parent.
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
	[Description("Resource Comment")]
	[DataContract]
	public class DefinitionResourceComment : ModelChild<DefinitionResource>
	{
		[Key]
		[Column("DefinitionId", Order=1)]
		public override int ParentId { get; set; }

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

		/// <summary>
		/// Together with DefinitionId this forms the composite key, so each Order value may appear
		/// only once per definition.
		/// </summary>
		[System.ComponentModel.DataAnnotations.Key]
		[Column(Order=2)]
		[DataMember]
		public int Order { get; set; }

		[Required]
		[DataType( DataType.MultilineText )]
		[DataMember]
		[ViewOptions(Tooltip = "Enter Comments for this Resource Typing Definition.")]
		public string Comment { get; set; }
	}
}
