/*
 * User kinds; the Api Description "API" equals CustomSettingDefaults.ApiRoleName.
 */
using System.ComponentModel;

namespace Iris.Core.Model
{
    public enum UserType
    {
        Standard = 1,
        [Description("API")]
        Api = 2
    }
}
