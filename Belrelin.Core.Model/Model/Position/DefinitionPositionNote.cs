/*
 * Stores ordered free-text notes for a position definition. The key is the pair of DefinitionId
 * and Order, so a definition may hold many notes but each Order value only once. DefinitionId is
 * an unmapped alias of the inherited ParentId.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Position
{
  [Description("Position Note")]
  [DataContract]
  public class DefinitionPositionNote : ModelChild<DefinitionPosition>
  {
    [Key]
    [Column("DefinitionId", Order = 1)]
    public override int ParentId { get; set; }

    [NotMapped]
    [Display(Name = "Definition")]
    [DataMember]
    public int DefinitionId
    {
      get { return ParentId; }
      set { ParentId = value; }
    }

    [NotMapped]
    [JsonIgnore]
    public DefinitionPosition Definition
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

    [Key]
    [Column(Order = 2)]
    [DataMember]
    public int Order { get; set; }

    /// <summary>
    /// Required, so a note with no text fails validation.
    /// </summary>
    [Required]
    [DataType(DataType.MultilineText)]
    [DataMember]
    [ViewOptions(Tooltip = "Enter Notes for this Position Typing Definition.")]
    public string Note { get; set; }
  }
}
