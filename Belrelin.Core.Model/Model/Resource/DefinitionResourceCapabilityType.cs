using Belrelin.Core.Model.Resource;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System;
using System.Runtime.Serialization;
using System.Data.Entity;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belrelin.Core.Model.Resource
{
	/// <summary>
	/// One grid cell, holding the Attribute text for one type under a resource capability.
	/// </summary>
	[Description("Resource Capability Type")]
	[DataContract]
	public class DefinitionResourceCapabilityType : ModelChildEntity<DefinitionResourceCapability>
	{
		/// <summary>
		/// This CapabilityId column holds the parent DefinitionResourceCapability's key. The
		/// CapabilityId property below aliases ParentId.
		/// </summary>
		[Column("CapabilityId", Order=2)]
		public override int ParentId { get; set; }

		[NotMapped]
		[Display( Name = "Resource Capability" )]
		[DataMember]
		public int CapabilityId
		{
			get { return ParentId; }
			set { ParentId = value; }
		}
		[NotMapped]
		[JsonIgnore]
		public DefinitionResourceCapability Capability
		{
			get { return Parent; }
			set { Parent = value; }
		}
		/// <summary>
		/// Reads the parent's capability name. Empty while the parent is not loaded.
		/// </summary>
		[NotMapped]
		[Display(Name = "Resource Capability")]
		public string CapabilityName { get { return (Parent == null) ? string.Empty : Parent.CapabilityName; } }

		[Required]
		[Column(Order=3)]
		[Display( Name = "Type" )]
		[DataMember]
		public int TypeId { get; set; }
		[ForeignKey("TypeId")]
		[JsonIgnore]
		public virtual DefinitionType Type { get; set; }
		[NotMapped]
		[Display(Name = "Type")]
		public string TypeName { get { return (Type == null) ? string.Empty : Type.Name; } }

		[NotMapped]
		[IgnoreDataMember]
		public override string Name { get { return "N/A"; } }

		/// <summary>
		/// PrepareTypeColumns compares this with DefaultEmptyCellText to decide whether a column is
		/// empty.
		/// </summary>
		[Required]
		[DataType( DataType.MultilineText )]
		[DataMember]
		[ViewOptions(Tooltip = "Enter Type Information for this Resource Typing Definition.")]
		public string Attribute { get; set; }

		/// <summary>
		/// Creates a copy of this model
		/// </summary>
		/// <param name="deep">True to copy all child collections (default = true)</param>
		/// <param name="keepIds">True to leave model and child ids as-is (default = true)</param>
		/// <returns>Copy of the source model</returns>
		public override ModelChildEntity<DefinitionResourceCapability> Copy( bool deep = true, bool keepIds = true )
		{
			// There are no child collections, so deep only reaches the base copy.
			var copy = new DefinitionResourceCapabilityType();
			copy.Copy( this, deep, keepIds );
			return copy;
		}

		/// <summary>
		/// Copies a model to the target model
		/// </summary>
		/// <param name="sourceModel">Model to copy</param>
		/// <param name="deep">True to also copy child models</param>
		/// <param name="keepIds">True to leave model and child ids as-is (default = true)</param>
		/// <exception cref="System.InvalidCastException">sourceModel</exception>
		public override void Copy( ModelChildEntity<DefinitionResourceCapability> sourceModel, bool deep = true, bool keepIds = true )
		{
			// A null source, or any other type, throws InvalidCastException.
			if( sourceModel == null || !(sourceModel is DefinitionResourceCapabilityType) )
			{
				throw new InvalidCastException( "Model was expected to be non-null and of type: " + typeof( DefinitionResourceCapabilityType ).Name );
			}

			var type = (DefinitionResourceCapabilityType)sourceModel;

			// copy model properties
			base.Copy( type, deep, keepIds );
			// Keeps the type reference and the cell text. The parent link comes from the base
			// copy.
			this.TypeId = type.TypeId;
			this.Attribute = type.Attribute;
		}
	}
}
