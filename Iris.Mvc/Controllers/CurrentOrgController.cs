/*
 * Switches the signed-in user's current organization and then decides where to send them. If the
 * return URL is local, its route gives an access token made of area, controller and action. The
 * user is sent back to that URL when the token is allowed, or else to that controller's Index when
 * that is allowed. In every other case, including a failure, the user goes to the site root.
 */
using System;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Miroro.Common.Mvc.Controllers;
using Miroro.Common.Mvc.Extensions;


namespace Iris.Mvc.Controllers
{
	[Authorize]
	public class CurrentOrgController : BaseController
	{
		#region IoC

		readonly IUserOrgSession _userSession;
		public CurrentOrgController(
				IUserOrgSession userSession
			)
		{
			this._userSession = userSession;
		}

		#endregion


		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Update(int orgId, string returnUrl)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_userSession.UpdateCurrentOrg(orgId);

					// Url.IsLocalUrl keeps the redirect inside this site.
					if (!String.IsNullOrEmpty(returnUrl) && Url.IsLocalUrl(returnUrl))
					{
						var routeData = Url.GetRouteData(returnUrl);
						var area = routeData.Values["area"] as string ?? routeData.DataTokens["area"] as string ?? String.Empty;
						var ctrl = routeData.Values["controller"] as string;
						var action = routeData.Values["action"] as string;

						// With no area, the empty first part leaves a leading slash. For example,
						// "/Contract/Edit/5" gives the token "/Contract/Edit".
						var accessToken = String.Join("/", area, ctrl, action);

						if (_userSession.HasAccess(accessToken))
						{
							return Redirect(returnUrl);
						}

						accessToken = String.Join("/", area, ctrl, "Index");

						if (_userSession.HasAccess(accessToken))
						{
							// For the example, the token becomes "/Contract/Index", the slash is
							// trimmed, and the user is redirected to "~/Contract/Index".
							return Redirect("~/" + accessToken.TrimStart('/'));
						}
					}
				}
				else
				{
					ModelState.AddModelError(String.Empty, "Validation failed");
				}
			}
			catch (UnauthorizedException)
			{
				throw;
			}
			catch (Exception ex)
			{
				ModelState.AddModelError(String.Empty, ex.Message);
			}

			// Reached when the return URL is empty, not local or not allowed, when validation
			// fails, or after a caught error.
			return Redirect("~");
		}
	}
}
