/*
 * Edits users with a new-password sub-model, external instance/org/role assignments, and local
 * org-role links. The Create and ResetPassword posts pass NewPassword from a UserNewPassword bound
 * under the "Password" prefix. The Edit post saves the user and then replaces all of its external
 * roles with the posted set. The AddOrgRole and RemoveOrgRole pairs manage UserOrgRole rows and
 * redirect back to the user's Edit page. UnauthorizedException is rethrown, and other exceptions
 * become ModelState errors on the redisplayed form.
 */
using Autofac.Integration.Mvc;
using Iris.Core.Model;
using Iris.Core.Infrastructure;
using Miroro.Common.Mvc.Controllers;
using Miroro.Common.Mvc.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Miroro.Common.Core.Model;
using Iris.Hub.Core.Model;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    [InitializeAuthentication]
    public class UserController : ModelEntityController<User>
    {
        private readonly IUserService _userService;

        public UserController(IUserService userService)
            : base(userService)
        {
            this._userService = userService;
        }

        /// <summary>
        /// NonAction keeps this override unroutable, so create posts must go through the
        /// password-taking overload.
        /// </summary>
        [NonAction]
        public override ActionResult Create(User model, string action)
        {
            throw new NotSupportedException();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(User user, [Bind(Prefix = "Password")] UserNewPassword password, string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _userService.Add(user, password.NewPassword);

                    switch (action)
                    {
                        case "save": return RedirectToAction("Edit", new { id = user.Id });
                        default: return ReturnToIndex();
                    }
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return Create();
        }

        public override ActionResult Edit(int id)
        {
            var result = base.Edit(id);

            // Filled after the base Edit, so the POST redisplay at the end of Edit gets these
            // lists too.
            ViewBag.Instances = _userService.GetInstances();
            ViewBag.Orgs = _userService.GetInstanceOrgs();
            ViewBag.ApiRole = _userService.GetExternalApiRole();

            return result;
        }

        [NonAction]
        public override ActionResult Edit(User model, string action)
        {
            throw new NotSupportedException();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(User model, IEnumerable<string> instanceOrgRoleSet, string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _userService.Update(model);

                    //Update UserInstanceOrgRoles: Remove all for model.Id, then add selected instanceOrgRoles
                    if (instanceOrgRoleSet == null)
                    {
                        // When no box is posted, the value is null. An empty set then makes the
                        // replace below clear every external role.
                        instanceOrgRoleSet = Enumerable.Empty<string>();
                    }
                    // Each entry is "instance-org-role". For example, "3-15-2" gives InstanceId 3,
                    // OrgId 15 and RoleId 2. The query is deferred, so a malformed entry throws
                    // during ReplaceExternalOrgRoles, after Update has already run.
                    var roles = instanceOrgRoleSet.
                        Select(uoi => new { uoi, ids = uoi.Split(new []{'-'}) }).
                        Select(b => new UserInstanceOrgRole
                        {
                            UserId = model.Id,
                            InstanceId = int.Parse(b.ids[0]),
                            OrgId = int.Parse(b.ids[1]),
                            RoleId = int.Parse(b.ids[2])
                        });

                    _userService.ReplaceExternalOrgRoles(model.Id, roles);

                    switch (action)
                    {
                        case "save": return RedirectToAction("Edit", new { id = model.Id });
                        default: return ReturnToIndex();
                    }
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }
            // Calls the overridden GET Edit, so the ViewBag lists are repopulated.
            return Edit(model.Id);
        }

        public ActionResult ResetPassword(int id)
        {
            // The reset screen reuses the Edit view.
            return View("Edit", _userService.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ResetPassword(int id, [Bind(Prefix = "Password")] UserNewPassword password)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _userService.ResetPassword(id, password.NewPassword);

                    return ReturnToIndex();
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return ResetPassword(id);
        }

        public ActionResult AddOrgRole(int id)
        {
            // Unlike ApiUserController, this passes true to GetOrgs.
            ViewBag.Orgs = _userService.GetOrgs(true);
            ViewBag.Roles = _userService.GetRoles();
            return View("Create", _userService.OrgRole.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddOrgRole(UserOrgRole model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _userService.OrgRole.Add(model);
                    return RedirectToAction("Edit", new { id = model.UserId });
                }
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            // On failure, the GET action runs again, so the orgs and roles are reloaded.
            return AddOrgRole(model.UserId);
        }

        public ActionResult RemoveOrgRole(UserOrgRole model)
        {
            // The full row is looked up by user, org and role for the Delete view.
            return View("Delete", _userService.OrgRole.Get(model.UserId, model.OrgId, model.RoleId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveOrgRole(UserOrgRole model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The returned entity supplies the UserId used in the redirect.
                    model = _userService.OrgRole.Remove(model);
                    return RedirectToAction("Edit", new { id = model.UserId });
                }
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            return RemoveOrgRole(model);
        }
    }
}
