/*
 * Handles authorized creation and editing of Capability entities, choosing between the service's
 * unified and standard add or update calls by an isUnified flag. The inherited two-argument Create
 * and Edit posts are marked NonAction and throw, so posts only reach the overloads that take the
 * flag. Unauthorized exceptions are rethrown. Other failures become model-state errors, and the
 * form is rendered again. Edit views also get national tier references, and editor templates get
 * component and metric lists.
 */
using Iris.Core.Infrastructure;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Controllers;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using System;
using System.Web;
using System.Web.Mvc;
using System.Xml.XPath;
using Belrelin.Core;
using System.ServiceModel;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class CapabilityController : ModelEntityController<Capability>
    {
        private readonly ICapabilityService _capabilityService;

        public CapabilityController(ICapabilityService capabilityService) : base(capabilityService)
        {
            _capabilityService = capabilityService;
        }
        /// <summary>
        /// NonAction keeps MVC from routing posts to this inherited signature, and any direct call
        /// throws.
        /// </summary>
        [NonAction]
        public override ActionResult Create(Capability model, string action)
        {
            throw new NotSupportedException();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public virtual ActionResult Create(Capability model, string action, bool isUnified = false)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    if (isUnified) {
                        model = _capabilityService.AddUnified(model);
                    } else {
                        model = _capabilityService.Add(model);
                    }

                    // "save" redirects to Edit using the Id on the model the service returned.
                    // "save-close", any other value and null all return to the index.
                    switch (action)
                    {
                        case "save":
                            return RedirectToAction("Edit", new { id = model.Id });

                        case "save-close":
                        default:
                            return ReturnToIndex();
                    }
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                // Rethrown so authorization failures escape the general catch below instead of
                // showing as a form message.
                throw;
            }
            catch(Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Reached on invalid model state or a caught exception, so the added model errors are
            // shown with the create form.
            return Create();
        }

        public override ActionResult Edit(int id)
        {

            // The references for this id are set before base.Edit builds the view.
            ViewBag.NationalTierReferences = _capabilityService.GetNationalTierReferences(id);
            return base.Edit(id);
        }

        [NonAction]
        public override ActionResult Edit(Capability model, string action)
        {
            throw new NotSupportedException();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(Capability model, string action, bool isUnified = false)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    if (isUnified) {
                        model = _capabilityService.UpdateUnified(model);
                    }
                    else
                    {
                        model = _capabilityService.Update(model);
                    }
                    

                    return ReturnToIndex();
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (NationalTierReferenceException)
            {
                // This catch comes before the general one, so this exception gets a fixed message
                // instead of its own text.
                ModelState.AddModelError(string.Empty, "Updating National Tier definitions is prohibited.");
            }
            catch(UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            // Goes back through the GET Edit so the national tier references are loaded again.
            // Because the assignment never happened on failure, model.Id is the posted Id.
            return Edit(model.Id);
        }

        protected override void InitEditorTemplateData(Capability model)
        {
            // The base service field is cast to reach the component and metric lookups.
            var service = (ICapabilityService)_modelEntityService;
            base.InitEditorTemplateData(model);

            ViewBag.Components = service.GetComponents();
            ViewBag.Metrics = service.GetMetrics();
        }
    }
}
