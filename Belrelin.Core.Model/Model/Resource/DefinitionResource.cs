/*
 * Entity model for a resource typing definition: a kind, descriptive text fields and child
 * collections of core capabilities, types, capabilities, comments, references, notes, files and
 * links, with attributes steering Entity Framework mapping, validation, JSON and data-contract
 * serialization. Copy builds a new instance and fills it from a source. It rebuilds each non-empty
 * child collection and hands capabilities to their own Copy, so their type rows are copied too.
 * PrepareTypeColumns readies the capability grid for a table or spreadsheet: it works out the
 * column count from the highest type order, then has every capability fill its cells into the
 * shared TypeColumns.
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
	[Description("Resource Typing Definition")]
	[DataContract]
	public class DefinitionResource : Definition, IFiles<DefinitionResourceFile>, ILinks<DefinitionResourceLink>
	{
		/// <summary>
		/// The ID must be digits, then "-508", then one or more hyphen-led alphanumeric segments:
		/// "12-508-abc" and "12-508-a-b2" pass, while "12-508" and "508-abc" fail.
		/// </summary>
		[Display( Name = "ID" )]
		[DataMember]
		[RegularExpression(@"^[0-9]+-508(-[a-zA-Z0-9]+)+$", ErrorMessage = "Improperly formatted Resource Typing Definition ID")]
		public override string FemaId { get; set; }

		[DataType(DataType.MultilineText)]
		[DataMember]
		[ViewOptions(Tooltip = "Enter Description information for this Resource Typing Definition.")]
		public string Description { get; set; }

		[Required]
		[Display(Name = "Resource Kind")]
		[DataMember]
		[ViewOptions(Tooltip = "Select a Resource Kind from the dropdown list or enter new information.")]
		public int KindId { get; set; }
		[ForeignKey("KindId")]
		[JsonIgnore]
		[IgnoreDataMember]
		public virtual Kind Kind { get; set; }
		/// <summary>
		/// Read-only name of the loaded Kind, or an empty string when Kind has not been loaded. It
		/// is not stored, is kept out of the data contract, and reaches JSON only through
		/// JsonProperty.
		/// </summary>
		[NotMapped]
		[IgnoreDataMember]
		[Display(Name = "Resource Kind")]
		[JsonProperty]
		public string KindName { get { return (Kind == null) ? string.Empty : Kind.Name; } }

		[Display( Name = "Overall Function" )]
		[DataType( DataType.MultilineText )]
		[DataMember]
		[ViewOptions(Tooltip = "Enter Overall Function information for this Resource Typing Definition.")]
		public string OverallFunction { get; set; }

		[Display( Name = "Composition and Ordering Specifications" )]
		[DataType( DataType.MultilineText )]
		[DataMember]
		[ViewOptions(Tooltip = "Enter Composition and Ordering Specifications information for this Resource Typing Definition.")]
		public string CompositionOrdering { get; set; }

		/// <summary>
		/// The child collections below are excluded from data-contract serialization, so a
		/// serialized definition carries none of them.
		/// </summary>
		[Display( Name = "Supporting Core Capabilities" )]
		[IgnoreDataMember]
		public virtual IList<DefinitionResourceCoreCapability> CoreCapabilities { get; set; }
		[IgnoreDataMember]
		public virtual IList<DefinitionResourceType> Types { get; set; }
		[IgnoreDataMember]
		public virtual IList<DefinitionResourceCapability> Capabilities { get; set; }
		[IgnoreDataMember]
		public virtual IList<DefinitionResourceComment> Comments { get; set; }
		[IgnoreDataMember]
		public virtual IList<DefinitionResourceReference> References { get; set; }
		[IgnoreDataMember]
		public virtual IList<DefinitionResourceNote> Notes { get; set; }
		[IgnoreDataMember]
		public virtual IList<DefinitionResourceFile> Files { get; set; }
		[IgnoreDataMember]
		ICollection<DefinitionResourceFile> IFiles<DefinitionResourceFile>.Files { get { return Files; } set { Files = (List<DefinitionResourceFile>)value; } }
		[IgnoreDataMember]
		public virtual IList<DefinitionResourceLink> Links { get; set; }
		/// <summary>
		/// Same arrangement as the Files mapping: a value that is not a List, passed to the ILinks
		/// setter, throws InvalidCastException.
		/// </summary>
		[IgnoreDataMember]
		ICollection<DefinitionResourceLink> ILinks<DefinitionResourceLink>.Links { get { return Links; } set { Links = (List<DefinitionResourceLink>)value;  } }

		#region Model Copying
		/// <summary>
		/// Creates a copy of this model
		/// </summary>
		/// <param name="deep">True to copy all child collections (default = true)</param>
		/// <param name="keepIds">True to leave model and child ids as-is (default = true)</param>
		/// <returns>Copy of the source model</returns>
		public override ModelEntity Copy( bool deep = true, bool keepIds = true )
		{
			// This overload only allocates the target; all field and child copying happens in
			// Copy(sourceModel, ...) below.
			var copy = new DefinitionResource();
			copy.Copy( this, deep, keepIds );
			return copy;
		}

		/// <summary>
		/// Copies a model to the target model
		/// </summary>
		/// <param name="sourceModel">Model to copy</param>
		/// <param name="deep">True to also copy child models</param>
		/// <param name="keepIds">True to leave model and child ids as-is (default = true)</param>
		public override void Copy( ModelEntity sourceModel, bool deep = true, bool keepIds = true )
		{
			// Null, or a model of another type, is rejected with InvalidCastException before
			// anything on this instance changes.
			if( sourceModel == null || !(sourceModel is DefinitionResource) )
			{
				throw new InvalidCastException( "Model was expected to be non-null and of type: " + typeof( DefinitionResource ).Name );
			}

			var resource = (DefinitionResource)sourceModel;

			// copy model properties
			base.Copy( resource, deep, keepIds );
			this.Description = resource.Description;
			this.KindId = resource.KindId;
			this.OverallFunction = resource.OverallFunction;
			this.CompositionOrdering = resource.CompositionOrdering;

			// copy child models if deep is true
			if( deep )
			{
				// Each child collection is replaced only when the source list is non-null and
				// non-empty. Otherwise this instance keeps the collection it already had, so
				// copying onto an existing definition does not clear its children.
				if( resource.CoreCapabilities != null && resource.CoreCapabilities.Count > 0 )
				{
					this.CoreCapabilities = new List<DefinitionResourceCoreCapability>( resource.CoreCapabilities.Count );
					foreach( var cc in resource.CoreCapabilities )
					{
						// Join rows are rebuilt as new objects carrying only their ids (plus
						// ImageId for types), with navigation properties left unset. With keepIds
						// false, ParentId becomes 0 so the copy no longer points at the source
						// definition, while JoinId still names the same referenced row.
						this.CoreCapabilities.Add( new DefinitionResourceCoreCapability
						{
							ParentId = keepIds ? cc.ParentId : 0,
							JoinId = cc.JoinId
						} );
					}
				}
				if( resource.Types != null && resource.Types.Count > 0 )
				{
					this.Types = new List<DefinitionResourceType>( resource.Types.Count );
					foreach( var t in resource.Types )
					{
						this.Types.Add( new DefinitionResourceType
						{
							ParentId = keepIds ? t.ParentId : 0,
							JoinId = t.JoinId,
							ImageId = t.ImageId
						} );
					}
				}
				if( resource.Capabilities != null && resource.Capabilities.Count > 0 )
				{
					this.Capabilities = new List<DefinitionResourceCapability>( resource.Capabilities.Count );
					foreach( var c in resource.Capabilities )
					{
						// Capabilities go through their own Copy, which also copies their type
						// rows when deep is true. ParentId is zeroed here too when keepIds is
						// false.
						var copy = (DefinitionResourceCapability)c.Copy( deep, keepIds );
						if( !keepIds )
						{
							copy.ParentId = 0;
						}
						this.Capabilities.Add( copy );
					}
				}
				if( resource.Comments != null && resource.Comments.Count > 0 )
				{
					this.Comments = new List<DefinitionResourceComment>( resource.Comments.Count );
					foreach( var comment in resource.Comments )
					{
						// Comments, references and notes keep their Order and text; only the
						// parent id is reset.
						this.Comments.Add( new DefinitionResourceComment { ParentId = keepIds ? comment.ParentId : 0, Order = comment.Order, Comment = comment.Comment } );
					}
				}
				if( resource.References != null && resource.References.Count > 0 )
				{
					this.References = new List<DefinitionResourceReference>( resource.References.Count );
					foreach( var reference in resource.References )
					{
						this.References.Add( new DefinitionResourceReference { ParentId = keepIds ? reference.ParentId : 0, Order = reference.Order, Reference = reference.Reference } );
					}
				}
				if( resource.Notes != null && resource.Notes.Count > 0 )
				{
					this.Notes = new List<DefinitionResourceNote>( resource.Notes.Count );
					foreach( var note in resource.Notes )
					{
						this.Notes.Add( new DefinitionResourceNote { ParentId = keepIds ? note.ParentId : 0, Order = note.Order, Note = note.Note } );
					}
				}
				if( resource.Files != null && resource.Files.Count > 0 )
				{
					this.Files = new List<DefinitionResourceFile>( resource.Files.Count );
					foreach( var f in resource.Files )
					{
						this.Files.Add( new DefinitionResourceFile
						{
							ParentId = keepIds ? f.ParentId : 0,
							JoinId = f.JoinId
						} );
					}
				}
				if( resource.Links != null && resource.Links.Count > 0 )
				{
					this.Links = new List<DefinitionResourceLink>( resource.Links.Count );
					foreach( var l in resource.Links )
					{
						this.Links.Add( new DefinitionResourceLink
						{
							ParentId = keepIds ? l.ParentId : 0,
							JoinId = l.JoinId
						} );
					}
				}
			}
		}

		#endregion Model Copying

		#region Type Prep Methods

		/// <summary>
		/// Preps the model for a Types table/spreadsheet
		/// </summary>
		/// <param name="typeColumns">Type columns and counts that need to be added to all capabilities</param>
		/// <param name="getDefaultMap">Getters for default entities keyed by type</param>
		public override void PrepareTypeColumns( TypeColumns typeColumns, IDictionary<Type, Func<int, ModelBase>> getDefaultMap )
		{
			// ensure collections are set
			if( Capabilities == null )
			{
				// A null list becomes an empty one, so the required count below comes out as 0 and
				// no capability is prepared.
				Capabilities = new List<DefinitionResourceCapability>();
			}

			// calculate the highest number of columns required
			var requiredColumnCount =
				Capabilities.SelectMany( c => c.Types, ( c, ct ) => new { c, ct } )
					.Where( c => c.ct.Type != null )
					.Select( c => c.ct.Type.Order )
					.DefaultIfEmpty().Max();
			// requiredColumnCount is the highest Order among the loaded Type of every capability
			// type row. Rows without a loaded Type are ignored, and an empty result gives 0
			// through DefaultIfEmpty; for orders 1, 3 and 2 across two capabilities it is 3. Each
			// capability needs a non-null Types list here, since SelectMany reads it directly.
			CalculateColumnCount( typeColumns, requiredColumnCount );

			// The map must hold an entry for DefinitionResourceCapabilityType; its getter is what
			// capabilities use to create default cells for missing types.
			var childGetDefault = getDefaultMap[typeof( DefinitionResourceCapabilityType )];

			foreach( var capability in Capabilities )
			{
				// Capabilities run in list order against the same TypeColumns, so ColumnIsEmptyMap
				// accumulates across all of them.
				capability.PrepareTypeColumns( typeColumns, childGetDefault );
			}
		}

		#endregion Type Prep Methods
	}
}
