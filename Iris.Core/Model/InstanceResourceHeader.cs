/*
 * Header for a resource attached to an instance: it adds the resource's alias to the base asset
 * header and relabels the asset name as "Resource" for display.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Iris.Hub.Core.Model;

namespace Iris.Core.Model
{
  [DataContract]
  [System.ComponentModel.Description("Resource")]
  public class InstanceResourceHeader : InstanceAssetHeader
  {
    [Display(Name = "Resource")]
    public override string AssetName { get; set; }

    [DataMember]
    public string Alias { get; set; }

    public InstanceResourceHeader()
    {

    }

    public InstanceResourceHeader(Instance instance, Resource resource) : base(instance, resource)
    {
      // A null resource leaves Alias null; the base constructor still receives it.
      if (resource != null)
        Alias = resource.Alias;
    }

  }
}
