/*
 * Extends the national-tier reference controller with pages that link core capabilities to a
 * mission area through the service's CoreCapability child service. Each GET action builds a form.
 * Each POST action tries the change and, on success, redirects to the mission area's Edit page. On
 * a failure other than UnauthorizedException, it records the error in ModelState and re-renders
 * its GET view.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Belrelin.Core.Model;
using Iris.Core.Infrastructure;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class MissionAreaController : NationalTierReferenceController<MissionArea>
    {
        /// <summary>
        /// Kept as a typed reference because the mission-area members, such as CoreCapability and
        /// GetCoreCapabilities, are not on the generic reference service.
        /// </summary>
        private readonly IMissionAreaService _missionAreaService;

        public MissionAreaController(IMissionAreaService missionAreaService) : base(missionAreaService)
        {
            _missionAreaService = missionAreaService;
        }

        public ActionResult AddCoreCapability(int id)
        {
            MissionArea missionArea = _missionAreaService.Get(id);
            // Offers only capabilities not yet linked to this mission area; Except compares them
            // with the capability objects' default equality.
            ViewBag.CoreCapabilities = _missionAreaService.GetCoreCapabilities().Except(missionArea.CoreCapabilities.Select(m => m.CoreCapability));
            // The form starts from the child service's default link for this mission area Id.
            return View("Create", _missionAreaService.CoreCapability.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCoreCapability(MissionAreaCoreCapability model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _missionAreaService.CoreCapability.Add(model);
                    return RedirectToAction("Edit", new { id = model.MissionAreaId });
                }
            }
            catch (UnauthorizedException)
            {
                // Rethrown so that an authorization failure propagates instead of showing as a
                // form error.
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // The failure path rebuilds the candidate list for the posted mission area and shows
            // Create again; ModelState keeps the recorded error for that view.
            return AddCoreCapability(model.MissionAreaId);
        }

        public ActionResult RemoveCoreCapability(int missionAreaId, int coreCapabilityId)
        {
            return View("Delete", _missionAreaService.CoreCapability.Get(missionAreaId, coreCapabilityId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCoreCapability(int missionAreaId, int coreCapabilityId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The link is addressed by the pair of mission area Id and core capability Id.
                    _missionAreaService.CoreCapability.Remove(missionAreaId, coreCapabilityId);
                    return RedirectToAction("Edit", new { id = missionAreaId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // The failure path re-renders the Delete confirmation for the same pair, with the
            // error in ModelState.
            return RemoveCoreCapability(missionAreaId, coreCapabilityId);
        }
    }
}
