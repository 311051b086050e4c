/*
 * Displays and exports directory instances that are identified by string ids, so the base
 * controller's integer View action is turned off and replaced by one that takes a string.
 */
using System.Web;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Mvc.Controllers;

namespace Iris.Mvc.Controllers
{
	[Authorize]
	public class DirectoryController : ModelEntityController<Instance>
	{
		#region IoC

		public DirectoryController(
				IDirectoryService directoryService
			)
				:
				base(directoryService)
		{
		}

		#endregion

		/// <summary>
		/// NonAction keeps MVC from routing to this override, and it throws if code calls it
		/// directly.
		/// </summary>
		[NonAction]
		public override ActionResult View(int id)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Exposed under the action name View, so existing View links reach this string-id version.
		/// </summary>
		[ActionName("View")]
		public ActionResult ViewInstance(string id)
		{
			var instance = _modelEntityService.Get(id);

			InitDisplayTemplateData(instance);

			return View(instance);
		}

		public FileResult ExportCsvInstance(string id)
		{
			// Wraps the single instance in an array so the collection-based CSV export can be
			// reused; the second argument is null.
			var instances = new[] { _modelEntityService.Get(id) };

			return ExportCsv(instances, null);
		}
	}
}
