/*
 * Lets an authenticated user register, edit and test connections to external application
 * instances; each step goes through the injected external instance service. The Create and Edit
 * posts take raw form fields and not a bound Instance, so the base class's model-bound versions
 * are blocked. The action field picks the redirect after a save, and errors other than
 * UnauthorizedException are shown as model errors on the same form. The view helpers fill ViewBag
 * in layers: basic connection data always, user/org role data only once the instance reports
 * itself initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Controllers;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Hub.Core.Model;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class ExternalInstanceController : ModelEntityController<Instance>
    {
        /// <summary>
        /// Held apart from the base class's service reference so the external-only operations are
        /// reachable without casting.
        /// </summary>
        private readonly IExternalInstanceService _externalInstanceService;
        
        public ExternalInstanceController(IExternalInstanceService externalInstanceService)
            : base(externalInstanceService)
        {
            _externalInstanceService = externalInstanceService;
        }
        
        /// <summary>
        /// Hidden from routing, and throws if called, because this controller creates instances
        /// only from raw URL and credential fields.
        /// </summary>
        [NonAction]
        public override ActionResult Create(Instance model, string action)
        {
            throw new NotSupportedException();
        }
        
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(
            string applicationApiUrl,
            string username,
            string password,
            string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    Instance model = _externalInstanceService.Add(
                        applicationApiUrl,
                        username,
                        password);
                    
                    // "save" reopens the new record for editing, "save-check" runs a connection
                    // test, and any other value, including null, returns to the index.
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
                
                // Reached only when model binding reported errors; no service call has been made
                // in that case.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            
            // Redisplays through the base parameterless Create action with the errors added above.
            return Create();
        }
        
        /// <summary>
        /// Blocked for the same reason as the model-bound Create.
        /// </summary>
        [NonAction]
        public override ActionResult Edit(Instance model, string action)
        {
            throw new NotSupportedException();
        }
        
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(
            int id,
            string applicationApiUrl,
            string username,
            string password,
            IEnumerable<string> userOrgRoleSet,
            string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The edit form shows a mask in place of the stored password; an unchanged
                    // mask is sent to Update as empty.
                    if (password == "********")
                    {
                        password = string.Empty; //do NOT want to overwrite current password
                    }
                    Instance model = _externalInstanceService.Update(
                        id,
                        applicationApiUrl,
                        username,
                        password);
                    // No role checkboxes ticked arrives as null, which here becomes an empty set.
                    if (userOrgRoleSet == null) { userOrgRoleSet = Enumerable.Empty<string>(); }
                    // Each entry is "userId-orgId-roleId", e.g. "5-2-3" gives UserId 5, OrgId 2,
                    // RoleId 3, tied to this instance. The query is deferred, so a malformed entry
                    // throws only when ReplaceUserRoles enumerates it, after Update has run, and
                    // its message lands in the model errors.
                    var userInstanceOrgRoles = userOrgRoleSet.Select(uoi => new { uoi, ids = uoi.Split('-') })
                        .Select(b => new UserInstanceOrgRole
                        {
                            UserId = int.Parse(b.ids[0]),
                            InstanceId = model.Id,
                            OrgId = int.Parse(b.ids[1]),
                            RoleId = int.Parse(b.ids[2]),
                        });
                    _externalInstanceService.ReplaceUserRoles(model.Id, userInstanceOrgRoles);
                    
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
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            
            // Redisplays the edit page for the same id, carrying the collected errors.
            return Edit(id);
        }
        
        public ActionResult Check(int id)
        {
            Instance model = _externalInstanceService.Get(id);
            
            // Fills ViewBag before the test so the page still has basic data if the test throws.
            AddBasicViewData(model);
            try
            {
                ViewBag.IsConnectionAvailable = _externalInstanceService.Check(id, true);
            }
            catch (Exception ex)
            {
                ViewBag.IsConnectionAvailable = false;
                ViewBag.Exception = ex;
            }
            
            // Loads the instance again after the test to render the shared "View" view.
            return View("View", _externalInstanceService.Get(id));
        }
        
        protected override void InitDisplayTemplateData(Instance model)
        {
            base.InitDisplayTemplateData(model);
            AddFullViewData(model);
        }
        
        protected override void InitEditorTemplateData(Instance model)
        {
            base.InitEditorTemplateData(model);
            AddFullViewData(model);
            // Comparing the dynamic value to true also handles an unset value, which counts as
            // false; the pick lists are fetched only for initialized instances.
            if (ViewBag.IsInitialized == true)
            {
                ViewBag.Users = _externalInstanceService.GetUsers();
                ViewBag.Orgs = _externalInstanceService.GetOrgs(model.Id);
                ViewBag.ApiRole = _externalInstanceService.GetApiRole();
            }
        }
        
        private void AddBasicViewData(Instance model)
        {
            bool isInitialized = _externalInstanceService.IsInitialized(model);
            ViewBag.IsInitialized = isInitialized;
            ViewBag.InstanceApiUser = _externalInstanceService.GetApiUser(model.Id);
        }
        
        private void AddFullViewData(Instance model)
        {
            AddBasicViewData(model);
            // Role assignments are only fetched for an initialized instance.
            if (ViewBag.IsInitialized == true)
            {
                ViewBag.UserOrgRoles = _externalInstanceService.GetUserOrgRoles(model.Id);
            }
        }
    }
}
