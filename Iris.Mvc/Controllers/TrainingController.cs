/*
 * Serves the screens for files and links attached to a training, on top of the generic training
 * actions that the base controller provides. GET actions load an item through the training
 * service's File or Link member and render the shared Create, Edit or Delete view. Their POST
 * counterparts change the item and redirect to the parent training's Edit page. After a failure,
 * the message is kept in the model state and the matching GET is called directly to render the
 * view again.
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
	public class TrainingController : ModelEntityController<Training>
	{
		#region IoC

		/// <summary>
		/// The same service instance that is given to the base constructor, kept here for access to
		/// the File and Link child members.
		/// </summary>
		readonly ITrainingService _trainingService;
		/// <summary>
		/// Saves the posted upload as a temporary file and returns the file object that the new
		/// TrainingFile stores.
		/// </summary>
		readonly IFileUploadUtility _fileUpload;

		public TrainingController(
				ITrainingService trainingService,
				IFileUploadUtility fileUpload
			)
				:
				base(trainingService)
		{
			this._trainingService = trainingService;
			this._fileUpload = fileUpload;
		}

		#endregion

		#region Child/File

		public ViewResult AddFile(int parentId)
		{
			// Builds an unsaved file item for the given training and shows it on the shared Create
			// view.
			var trainingFile = _trainingService.File.GetDefault(parentId, false);

			return View("Create", trainingFile);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult AddFile(int parentId, HttpPostedFileBase fileUpload)
		{
			try
			{
				// A null upload is handled like invalid input: control reaches the throw below,
				// which turns it into a model error.
				if (ModelState.IsValid && fileUpload != null)
				{
					var file = _fileUpload.SaveTempFile(fileUpload);

					_trainingService.File.Add(new TrainingFile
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
				// Authorization failures are rethrown so they leave the action rather than
				// becoming a form message.
				throw;
			}
			catch (Exception ex)
			{
				ModelState.AddModelError(String.Empty, ex.Message);
			}

			// Runs only after an error. It renders Create again with a fresh default, and the
			// error message from the model state is shown.
			return AddFile(parentId);
		}

		public FilePathResult GetFile(int parentId, int fileId)
		{
			var trainingFile = _trainingService.File.Get(parentId, fileId);

			// Sends the stored file from its path, with the mime type name as the content type and
			// the stored file name for the download.
			return File(trainingFile.File.Path, trainingFile.File.MimeType.Name, trainingFile.File.Name);
		}

		public ActionResult RemoveFile(int parentId, int fileId)
		{
			var trainingFile = _trainingService.File.Get(parentId, fileId);

			return View("Delete", trainingFile);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult RemoveFile(int parentId, int fileId, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_trainingService.File.Remove(parentId, fileId);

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

			// Renders the Delete confirmation again for the same training file after a failure.
			return RemoveFile(parentId, fileId);
		}

		#endregion

		#region Child/Link

		public ViewResult AddLink(int parentId)
		{
			var trainingLink = _trainingService.Link.GetDefault(parentId, false);

			return View("Create", trainingLink);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult AddLink(TrainingLink model, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_trainingService.Link.Add(model);

					// ParentId from the posted link decides which training's Edit page the user
					// returns to.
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

			// Renders a new blank Create form for the same training, so the values that were
			// posted are not shown again.
			return AddLink(model.ParentId);
		}

		public ViewResult UpdateLink(TrainingLink model)
		{
			// Only ParentId and LinkId are used from the bound model; the link is loaded again
			// from the service before it is shown.
			var trainingLink = _trainingService.Link.Get(model.ParentId, model.LinkId);

			return View("Edit", trainingLink);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult UpdateLink(TrainingLink model, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_trainingService.Link.Update(model);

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

			// The GET overload loads the saved link, so the values that were edited are replaced
			// by the stored ones when the view renders again.
			return UpdateLink(model);
		}

		public ViewResult RemoveLink(int parentId, int linkId)
		{
			var trainingLink = _trainingService.Link.Get(parentId, linkId);

			return View("Delete", trainingLink);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult RemoveLink(int parentId, int linkId, FormCollection collection)
		{
			try
			{
				if (ModelState.IsValid)
				{
					_trainingService.Link.Remove(parentId, linkId);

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

			// Renders the Delete confirmation again for the same training link, with the error in
			// the model state.
			return RemoveLink(parentId, linkId);
		}

		#endregion
	}
}
