/*
 * Manages WebEoc entities on top of the generic entity controller, whose create and edit posts
 * also take a list of org ids. Further actions check an entity's connection, and send or purge
 * entities one at a time or by a list of ids. Every POST action follows one pattern: it acts only
 * when the model state is valid and redirects or shows results on success. Otherwise it turns
 * exceptions into model errors and calls its GET counterpart, rethrowing UnauthorizedException
 * untouched. Single-entity reads cast the service to IModelEntityService<WebEoc>, and the editor
 * template data blanks the password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Controllers;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class WebEocController : ModelEntityController<WebEoc>
    {
        private readonly IWebEocService _webEocService;

        public WebEocController(IWebEocService webEocService)
            : base(webEocService)
        {
            _webEocService = webEocService;
        }

        /// <summary>
        /// Hides the inherited two-argument Create from routing and blocks direct calls, so posts
        /// bind to the overload below that also reads org ids.
        /// </summary>
        [NonAction]
        public override ActionResult Create(WebEoc model, string action)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The orgId form values bind to orgIds, and a missing list becomes empty, so Add always
        /// receives a sequence. The action value picks the redirect: save reopens the editor,
        /// save-check runs the connection check, and save-close or any other value returns to the
        /// index.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(WebEoc model, [Bind(Prefix = "orgId")] IEnumerable<int> orgIds, string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    if (orgIds == null)
                    {
                        orgIds = Enumerable.Empty<int>();
                    }

                    model = _webEocService.Add(model, orgIds);

                    switch (action)
                    {
                        case "save":
                            return RedirectToAction("Edit", new { id = model.Id });
                        case "save-check":
                            return RedirectToAction("Check", new { id = model.Id });
                        case "save-close":
                        default:
                            return ReturnToIndex();
                    }
                }

                // Reached only when validation failed; the general error then falls through to the
                // form being shown again.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                // Rethrown so authorization failures propagate instead of becoming form errors.
                throw;
            }
            catch (AggregateException ex)
            {
                // Each inner exception becomes its own model error, so every failure message is
                // shown.
                foreach (var inner in ex.InnerExceptions)
                {
                    ModelState.AddModelError(string.Empty, inner.Message);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            // Calls the parameterless Create on this same request, so the errors added above stay
            // in ModelState.
            return Create();
        }

        /// <summary>
        /// Blocked like Create, so edit posts reach the org-aware overload.
        /// </summary>
        [NonAction]
        public override ActionResult Edit(WebEoc model, string action)
        {
            throw new NotSupportedException();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(WebEoc model, [Bind(Prefix = "orgId")] IEnumerable<int> orgIds, string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // A password equal to the eight-asterisk mask is cleared before Update, so the
                    // mask text itself is not passed on as the password.
                    if (model.Password == "********")
                    {
                        model.Password = String.Empty;
                    }

                    if (orgIds == null)
                    {
                        orgIds = Enumerable.Empty<int>();
                    }

                    model = _webEocService.Update(model, orgIds);

                    switch (action)
                    {
                        case "save":
                            return RedirectToAction("Edit", new { id = model.Id });
                        case "save-check":
                            return RedirectToAction("Check", new { id = model.Id });
                        case "save-close":
                        default:
                            return ReturnToIndex();
                    }
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (AggregateException ex)
            {
                foreach (var inner in ex.InnerExceptions)
                {
                    ModelState.AddModelError(string.Empty, inner.Message);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            // Uses the posted model's Id, because model is reassigned only when Update succeeds,
            // and calls the GET Edit for that id with the errors kept in ModelState.
            return Edit(model.Id);
        }

        public ActionResult Check(int id)
        {
            try
            {
                // Check is called with true, and its result drives the view; any exception is
                // shown as unavailable, with the exception passed along for display.
                ViewBag.IsConnectionAvailable = _webEocService.Check(id, true);
            }
            catch (Exception ex)
            {
                ViewBag.IsConnectionAvailable = false;
                ViewBag.Exception = ex;
            }

            // The entity read goes through IModelEntityService<WebEoc>, which the service must
            // also implement for this cast to succeed.
            var service = (IModelEntityService<WebEoc>)_webEocService;

            return View("View", service.Get(id));
        }

        /// <summary>
        /// The GET step of sending shows the entity in the Delete view before the POST sends it.
        /// </summary>
        public ActionResult Send(int id)
        {
            var service = (IModelEntityService<WebEoc>)_webEocService;

            return View("Delete", service.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Send(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    var results = _webEocService.Send(id);

                    // A single result is wrapped in an array so that SendResults gets the same
                    // sequence shape that SendAll produces.
                    return View("SendResults", new[]{ results });
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (AggregateException ex)
            {
                foreach (var inner in ex.InnerExceptions)
                {
                    ModelState.AddModelError(string.Empty, inner.Message);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            return Send(id);
        }

        /// <summary>
        /// Lists the entities matching q in the Delete view, whose ids the POST then receives;
        /// PurgeAll uses the same lookup.
        /// </summary>
        public ActionResult SendAll([Bind(Prefix = "q")] string query = null)
        {
            var service = (IModelEntityService<WebEoc>)_webEocService;

            return View("Delete", service.Search(query));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SendAll([Bind(Prefix = "id")] IEnumerable<int> ids, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // With no ids posted, nothing is sent and the user returns to the index.
                    if (ids != null)
                    {
                        var results = _webEocService.Send(ids);

                        return View("SendResults", results);
                    }

                    return ReturnToIndex();
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (AggregateException ex)
            {
                foreach (var inner in ex.InnerExceptions)
                {
                    ModelState.AddModelError(string.Empty, inner.Message);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            // Shows the list again with a null query rather than the query used for the GET.
            return SendAll();
        }

        /// <summary>
        /// Purge mirrors Send: the GET shows the entity in the Delete view, and the POST purges it
        /// and returns to the index.
        /// </summary>
        public ActionResult Purge(int id)
        {
            var service = (IModelEntityService<WebEoc>)_webEocService;

            return View("Delete", service.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Purge(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _webEocService.Purge(id);

                    return ReturnToIndex();
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (AggregateException ex)
            {
                foreach (var inner in ex.InnerExceptions)
                {
                    ModelState.AddModelError(string.Empty, inner.Message);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            return Purge(id);
        }

        public ActionResult PurgeAll([Bind(Prefix = "q")] string query = null)
        {
            var service = (IModelEntityService<WebEoc>)_webEocService;

            return View("Delete", service.Search(query));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult PurgeAll([Bind(Prefix = "id")] IEnumerable<int> ids, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // A missing id list purges nothing but still counts as success.
                    if (ids != null)
                    {
                        _webEocService.Purge(ids);
                    }

                    return ReturnToIndex();
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (AggregateException ex)
            {
                foreach (var inner in ex.InnerExceptions)
                {
                    ModelState.AddModelError(string.Empty, inner.Message);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            return PurgeAll();
        }

        /// <summary>
        /// Blanks any stored password before the base builds the editor data, then adds the
        /// service's orgs for the form as ViewBag.Orgs.
        /// </summary>
        protected override void InitEditorTemplateData(WebEoc model)
        {
            if (!string.IsNullOrEmpty(model.Password))
            {
                model.Password = string.Empty;
            }

            base.InitEditorTemplateData(model);

            ViewBag.Orgs = _webEocService.GetOrgs();
        }
    }
}
