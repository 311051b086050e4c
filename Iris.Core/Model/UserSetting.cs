/*
 * Produces a copy typed as this UserSetting by creating a new instance and filling it through the
 * inherited Copy(source, deep, keepIds).
 */
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
  [DataContract]
  public class UserSetting : Miroro.Common.Core.Model.UserSetting<User>
  {
    public override ModelChildEntity<User> Copy(bool deep = true, bool keepIds = true)
    {
      var model = new UserSetting();
      model.Copy(this, deep, keepIds);
      return model;
    }
  }
}
