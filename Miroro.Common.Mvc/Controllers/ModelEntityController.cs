/*
 * Generic CRUD controller for one model entity type, backed by an injected IModelEntityService
 * that does all loading, searching, saving and logging. GET actions fetch models and render views.
 * POST actions validate, call the service, then redirect back to the list or re-render the form
 * with errors in ModelState. CSV import runs in two posts: the upload is saved as a temp file and
 * previewed, then its bare file name is posted back to run the import again and delete the file.
 * Export actions resolve exporters from the container and return the text as a downloaded file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Miroro.Common.Mvc.Template;
using Miroro.Common.Mvc.Utility;

namespace Miroro.Common.Mvc.Controllers
{
    public abstract class ModelEntityController<TModel> : BaseController where TModel : ModelBase, IModelEntity, new()
    {
        /// <summary>
        /// Owned by this controller and disposed in Dispose.
        /// </summary>
        protected readonly IModelEntityService<TModel> _modelEntityService;

        public ModelEntityController(IModelEntityService<TModel> modelEntityService)
        {
            _modelEntityService = modelEntityService;
        }

        // GET: Model
        public virtual ViewResult Index([Bind(Prefix = "q")] string query = null,
            [Bind(Prefix = "s")] string orderProperty = null, [Bind(Prefix = "a")] bool isAscending = true, [Bind(Prefix = "p")] int page = 1)
        {
            // The bound prefixes let short query keys q, s, a and p drive search text, sort
            // property, direction and page number. The OrderedPage is stored in view data so the
            // list view can render paging and sort links.
            var orderedPage = new OrderedPage(typeof(TModel), orderProperty, isAscending, page);
            var models = string.IsNullOrEmpty(query) ? _modelEntityService.GetAll(orderedPage) : _modelEntityService.Search(query, orderedPage);
            SetViewData(DataKey.OrderedPage, orderedPage);
            return View("Index", models);
        }

        // ~/Model/View/1
        public virtual ActionResult View(int id)
        {
            TModel model = _modelEntityService.Get(id);
            InitDisplayTemplateData(model);
            // Logs for the model are placed in view data alongside the display view.
            SetViewData(DataKey.Logs, _modelEntityService.GetLogs(model));
            return View(model);
        }

        // ~/Model/Create
        public virtual ActionResult Create()
        {
            TModel model = _modelEntityService.GetDefault(false);
            InitEditorTemplateData(model);
            return View(model);
        }

        // ~/Model/Create
        [HttpPost, ValidateAntiForgeryToken]
        public virtual ActionResult Create(TModel model, string action) // action is 'save' or 'save-close'
        {
            try
            {
                // On success, "save" redirects to Edit with the id the service returned, and any
                // other value, including null, goes back to the list.
                if (ModelState.IsValid)
                {
                    model = _modelEntityService.Add(model);
                    switch (action)
                    {
                        case "save":
                            return RedirectToAction("Edit", new {id = model.Id});
                        default: // save-close
                            return ReturnToIndex();
                    }
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedExceptionBase)
            {
                // Authorization failures are rethrown so they bypass the form errors. Every other
                // exception's message becomes a form-level error.
                throw; // pass along to exception handling
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Re-rendering through Create() builds a fresh default model, but ModelState still
            // holds the posted values and errors, which the form helpers display.
            return Create();
        }

        // ~/Model/Edit/1
        public virtual ActionResult Edit(int id)
        {
            TModel model = _modelEntityService.Get(id);
            InitEditorTemplateData(model);
            return View(model);
        }

        // ~/Model/Edit/1
        [HttpPost, ValidateAntiForgeryToken]
        public virtual ActionResult Edit(TModel model, string action) // action is 'save' or 'save-close'
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _modelEntityService.Update(model);
                    switch (action)
                    {
                        case "save":
                            // "save" re-renders the editor with the model reloaded by id rather
                            // than redirecting.
                            return Edit(model.Id);
                        default: // save-close
                            return ReturnToIndex();
                    }
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedExceptionBase)
            {
                throw; // pass along to exception handling
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Reloads the stored entity by the posted id. The posted field values and errors in
            // ModelState take precedence when the form is drawn.
            return Edit(model.Id);
        }

        // ~/Model/Delete/1
        public virtual ActionResult Delete(int id)
        {
            TModel model = _modelEntityService.Get(id);
            InitDisplayTemplateData(model);
            return View(model);
        }

        // ~/Model/Delete/1
        [HttpPost, ValidateAntiForgeryToken]
        public virtual ActionResult Delete(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _modelEntityService.Remove(id);
                    // Successful removal returns to the list, honouring "rc"/"ra" from the query
                    // string.
                    return ReturnToIndex();
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedExceptionBase)
            {
                throw; // pass along to exception handling
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // On failure the delete confirmation view is shown again with the errors.
            return Delete(id);
        }

        // ~/Model/ImportCsv
        public ActionResult ImportCsv()
        {
            return View("ImportCsv.Upload");
        }

        // ~/Model/ImportCsvPreview
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ImportCsvPreview(HttpPostedFileBase fileUpload)
        {
            try
            {
                if (fileUpload != null)
                {
                    var dependencyResolver = DependencyResolver.Current;
                    IFileUploadUtility fileUploadUtility = dependencyResolver.GetService<IFileUploadUtility>();
                    ICsvImporter<TModel> csvImporter = dependencyResolver.GetService<ICsvImporter<TModel>>();
                    // The upload is written to a temporary file first so the results step can
                    // import the same content again.
                    Core.Model.File modelFile = fileUploadUtility.SaveTempFile(fileUpload);
                    // The preview imports with false and the results step with true.
                    ImportResults results = csvImporter.Import(modelFile.Path, false);
                    // Only the bare file name is exposed to the view; the results post sends it
                    // back and its path is rebuilt on the server.
                    ViewBag.FileName = Path.GetFileName(modelFile.Path);
                    return View("ImportCsv.Preview", results);
                }
                else
                {
                    ModelState.AddModelError(string.Empty, "File is required.");
                }
            }
            catch (Exception ex)
            {
                // Unlike the CRUD actions, every exception, including authorization ones, is
                // turned into a form error here.
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return View("ImportCsv.Preview");
        }

        // ~/Model/ImportCsvResults
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ImportCsvResults(string fileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    // The name must be validated before it is turned into a path.
                    if (!IsPlainFileName(fileName))
                    {
                        ModelState.AddModelError(string.Empty, "File name is invalid.");
                        return View("ImportCsv.Results");
                    }
                    var dependencyResolver = DependencyResolver.Current;
                    IFileUploadUtility fileUploadUtility = dependencyResolver.GetService<IFileUploadUtility>();
                    ICsvImporter<TModel> csvImporter = dependencyResolver.GetService<ICsvImporter<TModel>>();
                    string filePath = fileUploadUtility.GetTempFilePath(fileName);
                    ImportResults results = csvImporter.Import(filePath, true);
                    // The temp file is deleted only after the import call returns.
                    fileUploadUtility.DeleteTempFile(fileName);
                    return View("ImportCsv.Results", results);
                }
                ModelState.AddModelError(string.Empty, "File name is required.");
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return View("ImportCsv.Results");
        }

        // ~/Model/ExportCsv/1
        public virtual FileResult ExportCsv(int id)
        {
            return ExportCsv(new [] {_modelEntityService.Get(id)});
        }

        // ~/Model/ExportCsvSearch
        public virtual FileResult ExportCsvSearch([Bind(Prefix = "q")] string query = null)
        {
            // A null query is passed straight to the service's Search.
            return ExportCsv(_modelEntityService.Search(query));
        }

        // ~/Model/ExportXml/1
        public virtual FileResult ExportXml(int id)
        {
            return ExportXml(new[] { _modelEntityService.Get(id) });
        }

        // ~/Model/ExportXmlSearch
        public virtual FileResult ExportXmlSearch([Bind(Prefix = "q")] string query = null)
        {
            return ExportXml(_modelEntityService.Search(query));
        }

        private static bool IsPlainFileName(string fileName)
        {
            // Rejects invalid file-name characters, any name that carries a directory part, and
            // the names "." and "..". For example, ".." contains no invalid characters and
            // Path.GetFileName("..") returns "..", so only the explicit comparisons reject it.
            return fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
                fileName == Path.GetFileName(fileName) && fileName != "." && fileName != "..";
        }

        /// <summary>
        /// Hook called before the View and Delete display views render. It does nothing unless
        /// overridden.
        /// </summary>
        protected virtual void InitDisplayTemplateData(TModel model)
        {
        }

        /// <summary>
        /// Hook called before the Create and Edit editor views render. It does nothing unless
        /// overridden.
        /// </summary>
        protected virtual void InitEditorTemplateData(TModel model)
        {
        }

        protected FileResult ExportCsv(IEnumerable<TModel> models, ICsvExportColumnBuilder<TModel> columnBuilder = null)
        {
            var dependencyResolver = DependencyResolver.Current;
            ICsvExporter<TModel> csvExporter = dependencyResolver.GetService<ICsvExporter<TModel>>();
            // Callers may supply their own column builder. Otherwise the one registered in the
            // container is used.
            if (columnBuilder == null)
                columnBuilder = dependencyResolver.GetService<ICsvExportColumnBuilder<TModel>>();
            // Columns are derived from the models before the rows are added.
            csvExporter.AddColumns(columnBuilder.Build(models));
            csvExporter.AddRows(models);
            string csv = csvExporter.Export();
            // The download name is the lower-cased type name, for example type Customer gives
            // "customer-export.csv".
            return File(csv, "text/csv", typeof(TModel).Name.ToLower() + "-export.csv");
        }

        protected FileResult ExportXml(IEnumerable<TModel> models)
        {
            IXmlExporter xmlExporter = DependencyResolver.Current.GetService<IXmlExporter>();
            xmlExporter.Add(models);
            string xmlString = xmlExporter.Export();
            return File(xmlString, "text/xml", typeof(TModel).Name.ToLower() + "-export.xml");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The service is disposed here because this controller received it through its
                // constructor and holds it for its lifetime.
                _modelEntityService.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
