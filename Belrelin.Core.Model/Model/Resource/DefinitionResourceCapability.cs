/*
 * Child entity of a resource typing definition that ties a Capability to the definition with an
 * order, notes and a list of per-type attribute rows. Copy copies the scalar fields and, when
 * deep, each type row through its own Copy. PrepareTypeColumns is called from the definition once
 * the column count is known. It indexes the existing type rows by TypeId, adds default rows for
 * any column type this capability lacks, and updates the shared record of which columns are empty.
 */
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Data.Entity;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belrelin.Core.Model.Resource
{
	[Description("Resource Capability")]
	[DataContract]
	public class DefinitionResourceCapability : ModelChildEntity<DefinitionResource>, IDefinitionTypeColumns
	{
		[Column("DefinitionId", Order=2)]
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

		[Required]
		[Column(Order=3)]
		[Display( Name = "Capability" )]
		[DataMember]
		public int CapabilityId { get; set; }
		[ForeignKey( "CapabilityId" )]
		[JsonIgnore]
		public virtual Capability Capability { get; set; }
		[NotMapped]
		[Display(Name = "Capability")]
		public string CapabilityName { get { return (Capability == null) ? string.Empty : Capability.Name; } }

		/// <summary>
		/// Fixed placeholder name, kept out of both the database and the data contract.
		/// </summary>
		[NotMapped]
		[IgnoreDataMember]
		public override string Name { get { return "N/A"; } }

		[Required]
		[Column(Order=4)]
		[DataMember]
		public int Order { get; set; }

		[Required]
		[DataType( DataType.MultilineText )]
		[DataMember]
		[ViewOptions(Tooltip = "Enter Notes for this Resource Typing Definition Capabilities.")]
		public string Notes { get; set; }

		[Display( Name = "Capability Types" )]
		public virtual IList<DefinitionResourceCapabilityType> Types { get; set; }

		/// <summary>
		/// Maps a TypeId to its index in Types; it is built only by PrepareTypeColumns and is null
		/// before the first call.
		/// </summary>
		[NotMapped]
		[IgnoreDataMember]
		public IDictionary<int, int> TypeIndexMap { get; private set; }

		/// <summary>
		/// Creates a copy of this model
		/// </summary>
		/// <param name="deep">True to copy all child collections (default = true)</param>
		/// <param name="keepIds">True to leave model and child ids as-is (default = true)</param>
		/// <returns>Copy of the source model</returns>
		public override ModelChildEntity<DefinitionResource> Copy( bool deep = true, bool keepIds = true )
		{
			var copy = new DefinitionResourceCapability();
			copy.Copy( this, deep, keepIds );
			return copy;
		}

		/// <summary>
		/// Copies a model to the target model
		/// </summary>
		/// <param name="sourceModel">Model to copy</param>
		/// <param name="deep">True to also copy child models</param>
		/// <param name="keepIds">True to leave model and child ids as-is (default = true)</param>
		public override void Copy( ModelChildEntity<DefinitionResource> sourceModel, bool deep = true, bool keepIds = true )
		{
			if( sourceModel == null || !(sourceModel is DefinitionResourceCapability) )
			{
				throw new InvalidCastException( "Model was expected to be non-null and of type: " + typeof( DefinitionResourceCapability ).Name );
			}

			var capability = (DefinitionResourceCapability)sourceModel;

			// copy model properties
			base.Copy( capability, deep, keepIds );
			this.CapabilityId = capability.CapabilityId;
			this.Order = capability.Order;
			this.Notes = capability.Notes;

			// copy child models if deep is true
			if( deep && capability.Types != null && capability.Types.Count > 0 )
			{
				// Type rows are copied through their own Copy, and ParentId is cleared when
				// keepIds is false. A null or empty source list leaves this instance's Types
				// untouched.
				this.Types = new List<DefinitionResourceCapabilityType>( capability.Types.Count );
				foreach( var t in capability.Types )
				{
					var tCopy = (DefinitionResourceCapabilityType)t.Copy(deep, keepIds);
					if( !keepIds ) { tCopy.ParentId = 0; }
					this.Types.Add( tCopy );
				}
			}
		}

		public void PrepareTypeColumns( TypeColumns typeColumns, Func<int, ModelBase> getDefault )
		{
			this.TypeIndexMap = new Dictionary<int, int>( typeColumns.ColumnCount );
			if( Types != null )
			{
				for( int i = 0; i < Types.Count; i++ )
				{
					// TypeIds must be unique within Types, since Add throws ArgumentException on a
					// repeated key.
					TypeIndexMap.Add( Types[i].TypeId, i );
				}
			}
			else
			{
				// With no type rows, an empty list is created so the default rows added below have
				// somewhere to go.
				this.Types = new List<DefinitionResourceCapabilityType>( typeColumns.ColumnCount );
			}
			for( int i = 0; i < typeColumns.ColumnCount; i++ )
			{
				var type = typeColumns.Types[i];
                if ( !TypeIndexMap.ContainsKey(type.Id) )
				{
					// A column type with no row here gets a default row from getDefault, keyed by
					// this capability's Id. The row is bound to the column type and appended, and
					// the map points at its new last index.
					var defaultObject = ((DefinitionResourceCapabilityType)getDefault( this.Id ));
					defaultObject.Type = type;
					defaultObject.TypeId = type.Id;
					Types.Add( defaultObject );
					TypeIndexMap[type.Id] = Types.Count - 1;
				}
				// A column stays marked empty only while every capability seen so far holds
				// DefaultEmptyCellText in it; once one has real text the entry turns false and is
				// not rechecked. For example, A with the default text sets it true, B with "x"
				// sets it false, and a later C with the default leaves it false.
				if( !typeColumns.ColumnIsEmptyMap.ContainsKey( i )
					|| typeColumns.ColumnIsEmptyMap[i] ) // mark the column as empty if the type is empty for this column
				{
					typeColumns.ColumnIsEmptyMap[i] = Types[TypeIndexMap[type.Id]].Attribute == typeColumns.DefaultEmptyCellText;
				}
			}
		}
	}
}
