/*
 * Serves the signed-in landing page and a few static pages. Index first checks a system setting
 * and, while directory info is not yet updated, sends the user to the instance editor with its
 * setup actions and a return to the site root. Otherwise it passes the update-available flag and
 * definition counts to the view. The release check runs only when asked for and renders with a
 * null model if the release hub call fails.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Mvc.Controllers;
using Iris.Core.Infrastructure;
using Iris.Core.Model;

namespace Iris.Mvc.Controllers
{
    public class HomeController : BaseController
    {
        private readonly ISystemSettingsProvider _settings;
        private readonly IReleaseHubClient _releaseService;
        private readonly IDefinitionBelrelinClient _definitionClient;
        
        public HomeController(
            ISystemSettingsProvider settings,
            IReleaseHubClient releaseService,
            IDefinitionBelrelinClient definitionClient)
        {
            _settings = settings;
            _releaseService = releaseService;
            _definitionClient = definitionClient;
        }
        
        [Authorize]
        public ActionResult Index()
        {
            // Blocks the dashboard until directory setup has been marked done.
            if (!_settings.GetValue<bool>(CustomSettings.IsDirectoryInfoUpdated))
            {
                return RedirectToAction("Edit", "Instance", new { showInitActions = true, returnUrl = Url.Content("~") });
            }
            ViewBag.IsUpdateAvailable = _settings.GetValue<bool>(CustomSettings.IsUpdateAvailable);
            InitializeDefinitionData();
            return View();
        }
        
        [Authorize]
        public ActionResult SupportData()
        {
            return View();
        }
        
        [Authorize]
        public ActionResult Administration()
        {
            return View();
        }
        
        [Authorize]
        public ActionResult NewReleaseAvailable()
        {
            Iris.Hub.Core.Api.V1.ReleaseDto result = null;
            
            try
            {
                result = _releaseService.CheckForUpdates();
            }
            catch (Exception)
            {
                // Handle error, return null
            }
            
            return View(result);
        }
        
        /// <summary>
        /// Carries no [Authorize] of its own, unlike the other actions here.
        /// </summary>
        public ActionResult PrivacyPolicy()
        {
            return View();
        }
        
        private void InitializeDefinitionData()
        {
            // Both values are read on every Index request that passes the setup check.
            ViewBag.DefinitionCounts = _definitionClient.GetCounts();
            ViewBag.IsDefinitionServiceAvailable = _definitionClient.IsServiceAvailable;
        }
    }
}
