/*
 * Links a resource definition to a definition type and attaches a required image to that link. The
 * inherited ParentId and JoinId map to the DefinitionId and TypeId columns. The named wrappers
 * read and write straight through to the inherited ids and navigations, so setting either name
 * changes the other.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Resource
{
  [Description("Resource Type")]
  [DataContract]
  public class DefinitionResourceType : ModelChildJoin<DefinitionResource, DefinitionType>
  {
    [Column("DefinitionId", Order = 1)]
    public override int ParentId { get; set; }

    [NotMapped]
    [Display(Name = "Definition")]
    [DataMember]
    public int DefinitionId
    {
      get { return base.ParentId; }
      set { base.ParentId = value; }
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
    public string DefinitionName
    {
      get { return Parent == null ? String.Empty : Parent.Name; }
    }

    [Column("TypeId", Order = 2)]
    public override int JoinId { get; set; }

    [NotMapped]
    [Display(Name = "Type")]
    [DataMember]
    public int TypeId
    {
      get { return JoinId; }
      set { JoinId = value; }
    }

    [NotMapped]
    [JsonIgnore]
    public DefinitionType Type
    {
      get { return Join; }
      set { Join = value; }
    }

    [NotMapped]
    [Display(Name = "Type")]
    public string TypeName
    {
      // Empty string, not null, when the type is not loaded.
      get { return Join == null ? String.Empty : Join.Name; }
    }


    /// <summary>
    /// Required image id. The Image navigation below is loaded through this foreign key and kept
    /// out of JSON.
    /// </summary>
    [Required]
    [Display(Name = "Image")]
    [DataMember]
    public int ImageId { get; set; }

    [ForeignKey("ImageId")]
    [JsonIgnore]
    public virtual Image Image { get; set; }
  }
}
