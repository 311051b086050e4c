/*
 * Defines a named criteria category entity whose name is capped at 100 characters and which can
 * clone itself.
 */
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Miroro.Common.Core.Infrastructure;

namespace Belrelin.Core.Model.Position
{
  [Description("Criteria Category")]
  public class CriteriaCategory : ModelEntity
  {
    [StringLength(100)]
    public override string Name { get; set; }

    /// <summary>
    /// Builds a new CriteriaCategory and fills it through the base Copy from this one, so the clone
    /// keeps the concrete type.
    /// </summary>
    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      var c = new CriteriaCategory();
      c.Copy(this, deep, keepIds);
      return c;
    }
  }
}
