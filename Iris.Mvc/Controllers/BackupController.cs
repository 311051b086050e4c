using System;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Mvc.Controllers;

namespace Iris.Mvc.Controllers
{
    /// <summary>
    /// Lists, creates, edits, deletes and restores backups, and removes expired ones. Every action
    /// needs an authenticated user.
    /// </summary>
    [Authorize]
    public class BackupController : BaseController
    {
        private readonly IBackupService _backupService;

        public BackupController(IBackupService backupService)
        {
            _backupService = backupService;
        }

        public ActionResult Index()
        {
            return View(_backupService.GetAll());
        }

        public ActionResult View(string id)
        {
            return View(_backupService.Get(id));
        }

        public ActionResult Create()
        {
            return View(new Backup());
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Create(Backup model)
        {
            return Run(() => _backupService.Create(model.Name, model.Description), () => View(model));
        }

        public ActionResult Edit(string id)
        {
            return View(_backupService.Get(id));
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Edit(string id, Backup model)
        {
            return Run(() => _backupService.Update(id, model.Name, model.Description), () => View(model));
        }

        public ActionResult Delete(string id)
        {
            return View(_backupService.Get(id));
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Delete(string id, FormCollection collection)
        {
            return Run(() => _backupService.Remove(id), () => Delete(id));
        }

        public ActionResult Restore(string id)
        {
            // Restore reuses the Delete view as its confirmation screen.
            return View("Delete", _backupService.Get(id));
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Restore(string id, FormCollection collection)
        {
            return Run(() => _backupService.Restore(id), () => Restore(id));
        }

        public ActionResult Cleanup()
        {
            return View(_backupService.GetAllExpired());
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Cleanup(FormCollection collection)
        {
            // The method group Cleanup binds to the parameterless overload, which matches
            // Func<ActionResult>.
            return Run(_backupService.Cleanup, Cleanup);
        }

        // Does the job and returns to the list, or shows the screen again with the error.
        private ActionResult Run(Action job, Func<ActionResult> screen)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    job();
                    return ReturnToIndex();
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedExceptionBase)
            {
                // Authorization failures go up unchanged instead of showing as form errors.
                throw;
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return screen();
        }
    }
}
