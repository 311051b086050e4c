/*
 * Named entity for a metric or measure, with its name capped at 450 characters and a Copy that
 * returns a new Metric.
 */
using Miroro.Common.Core.Model;
using System.ComponentModel.DataAnnotations;

namespace Belrelin.Core.Model.Resource
{
  public class Metric : ModelEntity
  {
    [StringLength(450)]
    [ViewOptions(Tooltip = "Select a Metric/Measure from the dropdown list or enter new information.  Note:  Maximum length of 450 characters.")]
    public override string Name { get; set; }

    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      var c = new Metric();
      c.Copy(this, deep, keepIds);
      return c;
    }
  }
}
