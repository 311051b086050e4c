/*
 * Builds the error page model and logs errors other than not-found. It picks a user-facing message
 * from the exception, the message argument and the status codes. When the status is not 404, it
 * logs the original exception against the current user, or else against the user named "public". A
 * failure while logging is ignored so the error page still renders.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Mvc.Controllers;

namespace Iris.Mvc.Controllers
{
	public class ErrorController : BaseController
	{
		public ActionResult Index(
			Exception exception = null,
			int statusCode = 0,
			int subStatusCode = 0,
			string message = null
			)
		{
			#region Guess Error

			// An exception that carries only the framework's default message adds no information,
			// so it is treated as if none were given.
			if (exception != null && exception.Message == "Exception of type 'System.Exception' was thrown.")
				exception = null;

			var ex = exception as Exception;
			// UnauthorizedException is shown as it is; any other error is wrapped in a message
			// chosen below, with the original kept as the inner exception.
			if (exception is UnauthorizedException)
			{ }
			else if (!String.IsNullOrEmpty(message))
			{
				ex = new Exception(message, exception);
			}
			else if (statusCode == 404)
			{
				switch (subStatusCode)
				{
					case 13:
						// Sub-status 13 of a 404 is shown as an oversized upload.
						ex = new Exception("File upload too large.", exception);
						break;
					default:
						ex = new Exception("Requested resource not found.", exception);
						break;
				}
			}
			else
			{
				ex = new Exception("An unknown error occurred.", exception);
			}
			#endregion

			#region Log Ex

			if (statusCode != 404)
			{
				try
				{
					var logger = DependencyResolver.Current.GetService<IServiceResolver>().GetService<ILogger>();

					// The user stays 0 if the fallback query finds no user named "public".
					var user = 0;
					try
					{
						user = DependencyResolver.Current.GetService<ICurrentUser>().CurrentUser.Id;
					}
					catch (Exception)
					{
						user = DependencyResolver.Current.GetService<IRepository>().GetAll<User>()
							.Where(m => m.Username.Equals("public", StringComparison.OrdinalIgnoreCase))
							.Select(m => m.Id).SingleOrDefault();
					}

					if (exception == null)
						exception = new Exception("An unknown error occurred.");

					logger.Log(user, 1, 2, exception.Message, exception.StackTrace);
				}
				catch (Exception) { }
			}
			#endregion

			var handleErrorInfo = new HandleErrorInfo(ex, "Error", "Index");
			return View("Error", handleErrorInfo);
		}
	}
}
