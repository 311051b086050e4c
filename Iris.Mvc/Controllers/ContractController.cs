/*
 * Serves the screens for files and links attached to a contract, on top of the generic contract
 * actions that the base controller provides. Each child action is a pair. A GET loads an item
 * through the contract service's File or Link member and renders the shared Create, Edit or Delete
 * view. A matching POST changes the item and then redirects to the parent contract's Edit page.
 * When a POST fails, its message is added to the model state and the matching GET is called
 * directly, so the same view renders again with the error shown.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Mvc.Controllers;
using Miroro.Common.Mvc.Utility;


namespace Iris.Mvc.Controllers
{
	[Authorize]
	public class ContractController : ModelEntityController<Contract>
	{
		#region IoC

		/// <summary>
		/// The same service instance that is handed to the base constructor, kept here so the File
		/// and Link child members can be reached.
		/// </summary>
		readonly IContractService _contractService;
		/// <summary>
		/// Saves the posted upload as a temporary file and returns the file object that the new
		/// ContractFile stores.
		/// </summary>
		readonly IFileUploadUtility _fileUpload;

		public ContractController(
				IContractService contractService,
				IFileUploadUtility fileUpload
			)
				:
				base(contractService)
		{
			this._contractService = contractService;
			this._fileUpload = fileUpload;
		}

		#endregion

		#region Child/File

		public ViewResult AddFile(int parentId)
		{
			// Builds an unsaved file item for the parent contract and shows it on the shared
			// Create view.
			var contractFile = _contractService.File.GetDefault(parentId, false);

			return View("Create", contractFile);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult AddFile(int parentId, HttpPostedFileBase fileUpload)
		{
			try
			{
				// A missing upload is treated like invalid input: both fall through to the throw
				// below and become a model error.
				if (ModelState.IsValid && fileUpload != null)
				{
					var file = _fileUpload.SaveTempFile(fileUpload);

					_contractService.File.Add(new ContractFile
					{
						ParentId = parentId,
						File = file
					});

					return RedirectToAction("Edit", new { id = parentId });
				}

				throw new Exception("Upload failed");
			}
			catch (UnauthorizedException)
			{
				// Authorization failures are rethrown so they escape the action instead of showing
				// up as a form error.
				throw;
			}
			catch (Exception ex)
			{
				ModelState.AddModelError(String.Empty, ex.Message);
			}

			// Reached only after an error. It renders Create again with a fresh default item,
			// while the model state still holds the message.
			return AddFile(parentId);
		}

		public FilePathResult GetFile(int parentId, int fileId)
		{
			var contractFile = _contractService.File.Get(parentId, fileId);

			// Sends the stored file from its path, using the mime type name as the content type
			// and the stored name as the download name.
			return File(contractFile.File.Path, contractFile.File.MimeType.Name, contractFile.File.Name);
		}

		public ActionResult RemoveFile(int parentId, int fileId)
		{
			var contractFile = _contractService.File.Get(parentId, fileId);

			return View("Delete", contractFile);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult RemoveFile(int parentId, int fileId, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_contractService.File.Remove(parentId, fileId);

					return RedirectToAction("Edit", new { id = parentId });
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

			// Renders the Delete confirmation again for the same file, with the error in the model
			// state.
			return RemoveFile(parentId, fileId);
		}

		#endregion

		#region Child/Link

		public ViewResult AddLink(int parentId)
		{
			var contractLink = _contractService.Link.GetDefault(parentId, false);

			return View("Create", contractLink);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult AddLink(ContractLink model, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_contractService.Link.Add(model);

					// The redirect target comes from the posted model's ParentId, so the user
					// returns to the contract the link belongs to.
					return RedirectToAction("Edit", new { id = model.ParentId });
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

			// Renders a new blank Create form for the same contract, so the values that were typed
			// in are not shown again.
			return AddLink(model.ParentId);
		}

		public ViewResult UpdateLink(ContractLink model)
		{
			// Only ParentId and LinkId are read from the bound model; the item is loaded again
			// from the service before it is shown.
			var contractLink = _contractService.Link.Get(model.ParentId, model.LinkId);

			return View("Edit", contractLink);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult UpdateLink(ContractLink model, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_contractService.Link.Update(model);

					return RedirectToAction("Edit", new { id = model.ParentId });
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

			// Calls the GET overload, which loads the stored link again, so the edited values are
			// replaced by the saved ones.
			return UpdateLink(model);
		}

		public ViewResult RemoveLink(int parentId, int linkId)
		{
			var contractLink = _contractService.Link.Get(parentId, linkId);

			return View("Delete", contractLink);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult RemoveLink(int parentId, int linkId, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_contractService.Link.Remove(parentId, linkId);

					return RedirectToAction("Edit", new { id = parentId });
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

			// Renders the Delete confirmation again for the same link after a failure.
			return RemoveLink(parentId, linkId);
		}

		#endregion
	}
}
