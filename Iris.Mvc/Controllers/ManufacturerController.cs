/*
 * Extends the generic manufacturer CRUD controller with actions for the models a manufacturer
 * owns, reached through the service's Model member. Each GET action loads a model, or a default
 * for a manufacturer id, into the View, Create, Edit or Delete view. Each POST action changes the
 * model and then redirects to the owning manufacturer's Edit page. On invalid input or a failing
 * service call, the message goes into ModelState and the matching GET action is called to
 * redisplay the form, while UnauthorizedException is rethrown.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Mvc.Controllers;
using System;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class ManufacturerController : ModelEntityController<Manufacturer>
    {
        #region Initialize Controller
        /// <summary>
        /// Same object passed to the base constructor, kept here as IManufacturerService so its
        /// Model member can be reached.
        /// </summary>
        private readonly IManufacturerService _manufacturerService;

        public ManufacturerController(IManufacturerService manufacturerService) : base(manufacturerService)
        {
            _manufacturerService = manufacturerService;
        }
        #endregion

        #region Action Methods

        public ViewResult ViewModel(int id)
        {
            return View("View", _manufacturerService.Model.Get(id));
        }

        public ViewResult AddModel(int id)
        {
            // The id is a manufacturer id, as the POST fallback passes ManufacturerId; GetDefault
            // supplies the blank model for the Create form.
            return View("Create", _manufacturerService.Model.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddModel(ManufacturerModel manufacturerModel, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _manufacturerService.Model.Add(manufacturerModel);

                    return RedirectToAction("Edit", new
                    {
                        id = manufacturerModel.ManufacturerId
                    });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch(UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }
            // Falls back to the GET action, whose model is a new default for the same
            // manufacturer; the errors added above stay in ModelState.
            return AddModel(manufacturerModel.ManufacturerId);
        }

        public ViewResult UpdateModel(int id)
        {
            return View("Edit", _manufacturerService.Model.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateModel(ManufacturerModel manufacturerModel, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _manufacturerService.Model.Update(manufacturerModel);

                    return RedirectToAction("Edit", new
                    {
                        id = manufacturerModel.ManufacturerId
                    });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch(UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }
            // Unlike the add path, this fallback reloads by the model's own Id.
            return UpdateModel(manufacturerModel.Id);
        }

        public ViewResult RemoveModel(int id)
        {
            return View("Delete", _manufacturerService.Model.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveModel(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Remove returns the deleted model, which supplies the manufacturer id for the
                    // redirect.
                    var manufacturerModel = _manufacturerService.Model.Remove(id);

                    return RedirectToAction("Edit", new
                    {
                        id = manufacturerModel.ManufacturerId
                    });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }
            return RemoveModel(id);
        }

        #endregion
    }
}
