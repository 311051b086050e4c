/*
 * Plain named entity whose Copy returns a new Kind filled from this one by the base Copy.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model.Resource
{
  public class Kind : ModelEntity
  {
    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      var c = new Kind();
      c.Copy(this, deep, keepIds);
      return c;
    }
  }
}
