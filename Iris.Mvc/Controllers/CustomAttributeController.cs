/*
 * Manages the values that belong to a custom attribute, on top of the generic attribute actions of
 * the base controller. A GET loads a new or stored value and renders the shared Create, Edit or
 * Delete view. The matching POST saves it and redirects to the parent attribute's Edit page. On
 * failure, the message goes into the model state and the GET overload is called again so the same
 * view renders with the error.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Mvc.Controllers;

namespace Iris.Mvc.Controllers
{
	[Authorize]
	public class CustomAttributeController : ModelEntityController<CustomAttribute>
	{
		#region IoC
		#pragma warning disable 1591

		/// <summary>
		/// The same service instance that is passed to the base constructor, kept here to reach its
		/// Value member.
		/// </summary>
		readonly ICustomAttributeService _customAttributeService;

		#pragma warning restore 1591

		public CustomAttributeController(
				ICustomAttributeService customAttributeService
			)
				:
				base(customAttributeService)
		{
			this._customAttributeService = customAttributeService;
		}

		#endregion

		#region Child/Value

		public ViewResult AddValue(int id)
		{
			// Here id is the parent attribute's id, and it is used to build an unsaved default
			// value.
			var cav = _customAttributeService.Value.GetDefault(id);

			return View("Create", cav);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult AddValue(CustomAttributeValue customAttrValue, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_customAttributeService.Value.Add(customAttrValue);

					// CustomAttributeId links the value to its parent attribute, so the redirect
					// lands on that attribute's Edit page.
					return RedirectToAction("Edit", new { id = customAttrValue.CustomAttributeId });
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

			// Renders a blank default value for the same attribute, so the values that were posted
			// are not shown again.
			return AddValue(customAttrValue.CustomAttributeId);
		}

		public ViewResult UpdateValue(int id)
		{
			// Here id is the value's own id, unlike AddValue, where it is the parent attribute's
			// id.
			var cav = _customAttributeService.Value.Get(id);
			return View("Edit", cav);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult UpdateValue(CustomAttributeValue customAttrValue, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_customAttributeService.Value.Update(customAttrValue);

					return RedirectToAction("Edit", new { id = customAttrValue.CustomAttributeId });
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

			// Loads the stored value again by its own Id, so the edits that were posted are
			// replaced by the saved values.
			return UpdateValue(customAttrValue.Id);
		}

		public ViewResult RemoveValue(int id)
		{
			var dcav = _customAttributeService.Value.Get(id);
			return View("Delete", dcav);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult RemoveValue(int id, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					// Remove returns the deleted value, and its CustomAttributeId is needed
					// because only the value's own id was posted.
					var dcav = _customAttributeService.Value.Remove(id);

					return RedirectToAction("Edit", new { id = dcav.CustomAttributeId });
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

			// Renders the Delete confirmation again for the same value, with the error in the
			// model state.
			return RemoveValue(id);
		}

		#endregion
	}
}
