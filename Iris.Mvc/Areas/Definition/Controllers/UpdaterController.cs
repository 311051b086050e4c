using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Mvc.Controllers;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class UpdaterController : BaseController
    {
        private readonly ICombinedDefinitionDownloadService _downloadService;
        private readonly IDefinitionBelrelinClient _definitionClient;

        public UpdaterController(ICombinedDefinitionDownloadService downloadService, IDefinitionBelrelinClient definitionClient)
        {
            _downloadService = downloadService;
            _definitionClient = definitionClient;
        }

        // GET: /Definition/Updater: refreshes the pending definitions from the national library
        public ActionResult Index()
        {
            var results = _downloadService.DownloadHeaders();
            ViewBag.ServiceUrl = _downloadService.GetServiceUrl();
            // Case-insensitive set, so the view's FEMA id lookups match regardless of letter case.
            ViewBag.ExistingFemaIds = new HashSet<string>(_downloadService.GetExistingFemaIds(), StringComparer.OrdinalIgnoreCase);
            return View(results);
        }

        // GET: /Definition/Updater/Edit: the library's URL and the refresh interval
        public ActionResult Edit()
        {
            ViewBag.ServiceUrl = _downloadService.GetServiceUrl();
            ViewBag.RefreshInterval = _downloadService.GetRefreshInterval();
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(string serviceUrl, double? refreshInterval)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // A missing refreshInterval makes .Value throw; the general catch below turns
                    // that into a model error.
                    _downloadService.Update(serviceUrl, refreshInterval.Value);
                    return RedirectToAction("Index");
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                // Rethrown so it is never shown as a form error.
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }
            // Redisplays with the stored URL and interval, keeping the model errors added above.
            return Edit();
        }

        // POST: /Definition/Updater/Download: applies the pending definitions with the option chosen for each
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Download(IDictionary<string, DefinitionUpdateOption> options)
        {
            // Created up front so the view still gets results when Download throws; the exception
            // goes into its resource errors.
            var results = new DefinitionFullDownloadResults();
            try
            {
                // With no options posted, an empty dictionary is passed rather than null.
                results = _downloadService.Download(options ?? new Dictionary<string, DefinitionUpdateOption>());
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                results.ResourceResults.Errors.Add(e);
            }
            // Read after the download so the counts include what it applied.
            ViewBag.Counts = _definitionClient.GetCounts();
            return View(results);
        }
    }
}
