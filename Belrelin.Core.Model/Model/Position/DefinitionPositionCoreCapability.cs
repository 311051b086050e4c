/*
 * Joins a position definition to a core capability, mapping the inherited ParentId and JoinId to
 * the DefinitionId and CoreCapabilityId columns. Each friendly-named property reads and writes
 * straight through to the inherited ids or to Parent/Join, so the two names can never disagree.
 * The id wrappers carry DataMember, while the navigation wrappers are kept out of JSON.
 */
using Miroro.Common.Core.Model;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Position
{
  [Description("Position Core Capability")]
  [DataContract]
  public class DefinitionPositionCoreCapability : ModelChildJoin<DefinitionPosition, CoreCapability>
  {
    [Column("DefinitionId", Order = 1)]
    public override int ParentId { get; set; }

    [NotMapped]
    [Display(Name = "Position Qualification")]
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
      get { return this.Parent; }
      set { this.Parent = value; }
    }

    [NotMapped]
    [Display(Name = "Position Qualification")]
    public string DefinitionName
    {
      // Gives an empty string rather than null when the definition is not loaded, so display code
      // needs no null check.
      get { return Parent == null ? String.Empty : Parent.Name; }
    }

    [Column("CoreCapabilityId", Order = 2)]
    public override int JoinId { get; set; }

    [NotMapped]
    [Display(Name = "Core Capability")]
    [DataMember]
    public int CoreCapabilityId
    {
      get { return JoinId; }
      set { JoinId = value; }
    }

    [NotMapped]
    [JsonIgnore]
    public CoreCapability CoreCapability
    {
      get { return Join; }
      set { Join = value; }
    }

    [NotMapped]
    [Display(Name = "Core Capability")]
    public string CoreCapabilityName
    {
      get { return Join == null ? String.Empty : Join.Name; }
    }
  }
}
