/*
 * Binds the generic password service to User and UserPassword, handing every dependency straight
 * to the base constructor.
 */
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
	public class UserPasswordService : Miroro.Common.Core.Model.UserPasswordService<User, UserPassword>
	{
		public UserPasswordService(IRepository repository, ISystemSettingsProvider settings, IPasswordUtility passwordUtility) 
			: base(repository, settings, passwordUtility)
		{
		}
	}
}
