/*
 * Generic MVC controller for definition entities that lists, shows, creates, edits and publishes
 * them through an IDefinitionService. Each GET action loads a definition from the service, fills
 * ViewBag through InitDisplayTemplateData, InitEditorTemplateData or InitActionLinkData, and
 * renders it. Each POST runs inside a try block. A validation failure or any exception other than
 * UnauthorizedException becomes a model-state error and the page is rendered again. Unified saves
 * first store every uploaded file as a temp file and attach it to the definition, then call
 * AddUnified or UpdateUnified. A published definition is never edited in place: GET Edit adds a
 * copy and redirects to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Miroro.Common.Core;
using Miroro.Common.Mvc;
using Belrelin.Core.Model;
using Miroro.Common.Mvc.Controllers;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Mvc.Utility;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Template;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public abstract class DefinitionBaseController<TDef> : ModelEntityController<TDef>
        where TDef : Belrelin.Core.Model.Definition, new()
    {
        /// <summary>
        /// Same instance given to the base constructor, kept with its definition-specific type for
        /// the calls below.
        /// </summary>
        protected readonly IDefinitionService<TDef> _definitionService;
        /// <summary>
        /// Used only by the unified Create and Edit posts, to stage uploaded files.
        /// </summary>
        protected readonly IFileUploadUtility _fileUpload;

        public DefinitionBaseController(IDefinitionService<TDef> definitionService, IFileUploadUtility fileUpload)
            : base(definitionService)
        {
            _definitionService = definitionService;
            _fileUpload = fileUpload;
        }

        public override ViewResult Index(
            [Bind(Prefix = "q")] string query = null,
            [Bind(Prefix = "s")] string orderProperty = null,
            [Bind(Prefix = "a")] bool isAscending = true,
            [Bind(Prefix = "p")] int page = 1)
        {
            // Runs after the base has built the list, so the index view also gets the obsolete
            // status id and the femaId set.
            var viewResult = base.Index(query, orderProperty, isAscending, page);
            InitActionLinkData();
            return viewResult;
        }

        /// <summary>
        /// Hidden from routing so that requests reach the overload below, which also accepts a
        /// femaId.
        /// </summary>
        [NonAction]
        public override ActionResult View(int id)
        {
            return View((int?)id, null);
        }

        public ActionResult View(int? id = null, string femaId = null)
        {
            // A numeric id wins when both values are given. Without an id the femaId lookup runs,
            // even when femaId is null.
            var def = id.HasValue
                ? _definitionService.Get(id.Value)
                : _definitionService.Get(femaId, true);
            InitDisplayTemplateData(def);
            InitActionLinkData();
            SetViewData(DataKey.Logs, _definitionService.GetLogs(def));
            return View(def);
        }

        public ActionResult ViewExternal(int instanceId, int assetId, int definitionId)
        {
            // model.Definition is cast to TDef, so a definition of another type makes the cast
            // throw InvalidCastException.
            var model = _definitionService.GetExternal(instanceId, assetId, definitionId);
            InitDisplayTemplateData((TDef)model.Definition);
            // Only this path sets IsExternal. It renders the shared View template without logs or
            // action-link data.
            this.ViewBag.IsExternal = true;
            return this.View("View", model.Definition);
        }

        /// <summary>
        /// Hidden from routing. Callers of the base signature get the POST flow with non-unified
        /// defaults and no files.
        /// </summary>
        [NonAction]
        public override ActionResult Create(TDef def, string action)
        {
            return Create(def, action, false, null);
        }
        
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(TDef def, string action, bool isUnified = false, ICollection<HttpPostedFileBase> fileUploads = null)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    if (isUnified)
                    {
                        // Each upload is attached before AddUnified runs, so the service gets the
                        // files and the definition together.
                        if (fileUploads != null)
                        {
                            foreach (var fileUpload in fileUploads)
                            {
                                var file = _fileUpload.SaveTempFile(fileUpload);
                                _definitionService.AddFile(def, file);
                            }
                        }
                        // def is replaced by the returned entity so that the redirect below uses
                        // its stored Id.
                        def = _definitionService.AddUnified(def);
                    }
                    else
                    {
                        def = _definitionService.Add(def);
                    }
                    // "save" goes to Edit for the new record. "save-close", a null action or any
                    // other value returns to the index.
                    switch (action)
                    {
                        case "save":
                            return RedirectToAction("Edit", new { id = def.Id });
                        case "save-close":
                        default:
                            return ReturnToIndex();
                    }
                }
                // Reached only when model state is invalid. Control falls through and the form is
                // shown again.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // Editor data is rebuilt here because the posted def is rendered again, not reloaded.
            InitEditorTemplateData(def);
            return View(def);
        }

        public override ActionResult Edit(int id)
        {
            var def = _definitionService.Get(id);
            // GetDefault(id) yields a definition that AddUnified stores as a new record. The
            // browser is then sent to edit that record's id.
            if (def.IsPublished)
            {
                def = _definitionService.GetDefault(id);
                def = _definitionService.AddUnified(def);
                return RedirectToAction("Edit", new { id = def.Id });
            }
            InitEditorTemplateData(def);
            return View(def);
        }

        [NonAction]
        public override ActionResult Edit(TDef model, string action)
        {
            return Edit(model, action, false, null);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(TDef def, string action, bool isUnified = false, ICollection<HttpPostedFileBase> fileUploads = null)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    if (isUnified)
                    {
                        if (fileUploads != null)
                        {
                            foreach (var fileUpload in fileUploads)
                            {
                                var file = _fileUpload.SaveTempFile(fileUpload);
                                _definitionService.AddFile(def, file);
                            }
                        }
                        def = _definitionService.UpdateUnified(def);
                    }
                    else
                    {
                        def = _definitionService.Update(def);
                    }
                    switch (action)
                    {
                        // A plain save leaves the switch and renders the editor again in the same
                        // response. Only a unified save redirects.
                        case "save":
                            if (isUnified)
                            {
                                return RedirectToAction("Edit", new {id = def.Id});
                            }
                            break;
                        case "save-close":
                            return ReturnToIndex();
                        // Sends the user to the GET Publish confirmation page for the saved id.
                        case "publish":
                            return RedirectToAction("Publish", new {id = def.Id});
                        default:
                            return ReturnToIndex();
                    }

                    InitEditorTemplateData(def);
                    return View(def);
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // On failure the stored definition is reloaded by id through GET Edit, and the errors
            // stay in ModelState. If that stored record is published, the copy-and-redirect path
            // runs.
            return Edit(def.Id);
        }

        public override ActionResult Delete(int id)
        {
            var def = _definitionService.Get(id);
            InitDisplayTemplateData(def);
            return View(def);
        }

        /// <summary>
        /// Uses the "Delete" view as the publish confirmation page and fills it with display data.
        /// </summary>
        public ActionResult Publish(int id)
        {
            var def = _definitionService.Get(id);
            InitDisplayTemplateData(def);
            return View("Delete", def);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Publish(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The form collection is not read, and publishing uses the id alone. On
                    // failure GET Publish shows the confirmation page again with the errors.
                    _definitionService.Publish(id);
                    return ReturnToIndex();
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }
            return Publish(id);
        }

        protected override void InitDisplayTemplateData(TDef model)
        {
            base.InitDisplayTemplateData(model);
            // The display path and the editor path both set the same two type-column ViewBag
            // entries from the model.
            var typeColumns = _definitionService.PrepareTypeColumns(model);
            ViewBag.TypeColumns = typeColumns;
            ViewBag.DefaultEmptyCellText = typeColumns.DefaultEmptyCellText;
        }

        protected override void InitEditorTemplateData(TDef model)
        {
            base.InitEditorTemplateData(model);
            var typeColumns = _definitionService.PrepareTypeColumns(model);
            ViewBag.TypeColumns = typeColumns;
            ViewBag.DefaultEmptyCellText = typeColumns.DefaultEmptyCellText;
            // Template, categories and core capabilities are fetched again on every editor render,
            // including renders after a failed post.
            ViewBag.DefinitionTemplate = _definitionService.GetDefault(true);
            ViewBag.Categories = _definitionService.GetCategories();
            ViewBag.CoreCapabilities = _definitionService.GetCoreCapabilities();
        }

        private void InitActionLinkData()
        {
            ViewBag.ObsoleteStatusId = _definitionService.ObsoleteStatusId;
            // The set ignores case, so membership checks on a femaId match however its letters are
            // cased.
            ViewBag.UnpublishedFemaIds = new HashSet<string>(
                _definitionService.GetFemaIds(false),
                StringComparer.OrdinalIgnoreCase);
        }
    }
}
