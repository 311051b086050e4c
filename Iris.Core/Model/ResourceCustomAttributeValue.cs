/*
 * Links one Resource to one CustomAttributeValue on top of the generic parent/join base, and
 * stores only the two ids, in the ResourceId and CustomAttributeValueId columns. The named
 * properties are unmapped aliases that read and write the base ParentId, JoinId, Parent and Join,
 * so setting either name changes the same value. The attribute itself is reached one level
 * further, through the value's own parent.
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

	/// <summary>
	/// Under DataContract serialization only the two [DataMember] ids are written; the object
	/// properties and display names are left out.
	/// </summary>
	[DataContract]
	[Description("Resource Custom Attribute Value")]
	public class ResourceCustomAttributeValue : ModelChildJoin<Resource, CustomAttributeValue>
	{
		//Join
		[Column("ResourceId", Order = 1)]
		public override int ParentId { get; set; }
		[Column("CustomAttributeValueId", Order = 2)]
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
				// Returns empty text rather than null when Parent is not loaded.
				if (Parent == null) return String.Empty;
				return Parent.Name;
			}
		}

		//CustomAttribute
		[NotMapped]
		[ViewOptions(Tooltip = "Select an Attribute from the dropdown list.")]
		[Display(Name = "Attribute")]
		public int CustomAttributeId
		{
			get
			{
				// Without a loaded value the attribute id reads 0, not the id stored in the
				// database.
				if (Join == null) return 0;
				return Join.ParentId;
			}
		}

		[NotMapped]
		[JsonIgnore]
		public CustomAttribute CustomAttribute
		{
			get
			{
				if (Join == null) return null;
				return Join.Parent;
			}
		}

		[NotMapped]
		[Display(Name = "Attribute")]
		public string CustomAttributeName
		{
			get
			{
				if (Join == null) return String.Empty;
				return Join.CustomAttributeName;
			}
		}

		//CustomAttributeValue
		[NotMapped]
		[Required]
		[ViewOptions(Tooltip = "Select a Custom Attribute Value from the dropdown list.")]
		[Display(Name = "Value")]
		[DataMember]
		public int CustomAttributeValueId { get { return JoinId; } set { JoinId = value; } }

		[NotMapped]
		[JsonIgnore]
		public CustomAttributeValue CustomAttributeValue { get { return Join; } set { Join = value; } }

		[NotMapped]
		[Display(Name = "Value")]
		public string CustomAttributeValueName
		{
			get
			{
				if (Join == null) return String.Empty;
				return Join.Name;
			}
		}
	}

	#endregion

	#region View Models
	#endregion
}
