/*
 * User-specific password entity; Copy builds a new UserPassword, fills it from this one, and
 * returns it as ModelChildEntity<User>.
 */
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    public class UserPassword : Miroro.Common.Core.Model.UserPassword<User>
    {
        public override ModelChildEntity<User> Copy(bool deep = true, bool keepIds = true)
        {
            var userPassword = new UserPassword();
            userPassword.Copy(this, deep, keepIds);
            return userPassword;
        }
    }
}
