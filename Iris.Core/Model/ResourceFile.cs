/*
 * Links one Resource to one File through the generic parent/join base, mapping ParentId to the
 * ResourceId column and JoinId to the FileId column. ResourceId, FileId, Resource and File are
 * unmapped aliases over those base members, and the two name properties read from whichever object
 * is loaded.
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
	[Description("Resource File")]
	public class ResourceFile : ModelChildJoin<Resource, File>
	{
		//Join
		[Column("ResourceId", Order = 1)]
		public override int ParentId { get; set; }
		[Column("FileId", Order = 2)]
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

		//File
		[NotMapped]
		[Required]
		[Display(Name = "File")]
		[DataMember]
		public int FileId { get { return JoinId; } set { JoinId = value; } }

		/// <summary>
		/// Kept out of JSON so only FileId travels with the join, not the whole File.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public File File { get { return Join; } set { Join = value; } }

		[NotMapped]
		[Display(Name = "File")]
		public string FileName
		{
			get
			{
				// Gives empty text when the File has not been loaded.
				if (Join == null) return String.Empty;
				return Join.Name;
			}
		}
	}

	#endregion

	#region View Models
	#endregion
}
