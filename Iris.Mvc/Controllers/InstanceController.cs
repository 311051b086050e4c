/*
 * Lets an authorized user view and edit the single Instance record returned by the service's
 * parameterless Get. The POST Edit saves through the service and then redirects. On validation or
 * service errors it records the message in ModelState and re-renders the edit view, letting
 * UnauthorizedException escape. The injected service is disposed along with the controller.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Mvc.Controllers;
using System;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class InstanceController : BaseController
    {
        #region Initialize Controller
        private readonly IInstanceService _instanceService;

        public InstanceController(IInstanceService instanceService)
        {
            _instanceService = instanceService;
        }
        #endregion

        #region Action Methods
        public virtual ViewResult Index()
        {
            return View("View", _instanceService.Get());
        }

        public virtual ActionResult Edit()
        {
            return View(_instanceService.Get());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public virtual ActionResult Edit(Instance model, string returnUrl)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _instanceService.Update(model);

                    // Only a local return URL is followed; anything else, including null or empty,
                    // goes back through ReturnToIndex.
                    if (Url.IsLocalUrl(returnUrl))
                    {
                        return Redirect(returnUrl);
                    }
                    else
                    {
                        return ReturnToIndex();
                    }
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                // Rethrown so authorization failures are not turned into form errors like the
                // other exceptions below.
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The redisplay reloads the stored instance from the service rather than passing back
            // the posted model.
            return Edit();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _instanceService.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
