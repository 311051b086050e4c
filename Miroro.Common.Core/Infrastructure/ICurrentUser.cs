/*
 * Declares a settable current username and a read-only current user; the generic form hides that
 * property to return a specific UserBase subtype.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface ICurrentUser
	{
		#region Properties

		string CurrentUsername { get; set; }
		UserBase CurrentUser { get; }

		#endregion
	}

	public interface ICurrentUser<TUser> : ICurrentUser
		where TUser : UserBase
	{
		#region Properties

		new TUser CurrentUser { get; }

		#endregion
	}
}
