/*
 * Serves as the base MVC controller for national-tier reference types. The Edit GET puts the
 * service's national tier references for the item into ViewBag and then returns the base edit
 * view. The Edit POST saves through the service's Update, maps failures to ModelState messages and
 * redisplays the edit page.
 */
using System;
using System.Web.Mvc;
using Belrelin.Core.Model;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Controllers;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public abstract class NationalTierReferenceController<TModel> : ModelEntityController<TModel>
        where TModel : ModelBase, IModelEntity, new()
    {
        private readonly INationalTierReferenceService<TModel> _nationalTierReferenceService;

        public NationalTierReferenceController(INationalTierReferenceService<TModel> nationalTierReferenceService)
            : base(nationalTierReferenceService)
        {
            _nationalTierReferenceService = nationalTierReferenceService;
        }

        public override ActionResult Edit(int id)
        {
            ViewBag.NationalTierReferences = _nationalTierReferenceService.GetNationalTierReferences(id);
            return base.Edit(id);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public override ActionResult Edit(TModel model, string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _nationalTierReferenceService.Update(model);
                    // The posted action value picks the outcome: "save" reloads the edit page, and
                    // any other value, including null, returns to the index.
                    switch (action)
                    {
                        case "save":
                            return Edit(model.Id);
                        default: // save-close
                            return ReturnToIndex();
                    }
                }
                // Reached only when model binding or validation failed, so Update is never called
                // in that case.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (NationalTierReferenceException)
            {
                // A NationalTierReferenceException from Update becomes this fixed message instead
                // of the exception text.
                ModelState.AddModelError(string.Empty, "Updating National Tier definitions is prohibited.");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Redisplays through the GET Edit by Id, which reloads the ViewBag references, while
            // ModelState still carries the error.
            return Edit(model.Id);
        }
    }
}
