/*
 * Manages API-type users: the constructor sets the injected user service's UserType to Api, so
 * every service call in this controller works in that mode. The GET create form gets a generated
 * password in ViewBag. The POST Create and Edit actions validate the model, save the user, then
 * link it to the API role for each selected org. Other exceptions are shown as form errors and the
 * form is redisplayed, while UnauthorizedException is rethrown. The base single-model Create/Edit
 * posts are hidden with NonAction and throw, so posts reach only the overloads that take passwords
 * and org ids.
 */
using Autofac.Integration.Mvc;
using Miroro.Common.Mvc.Security;
using Miroro.Common.Mvc.Controllers;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Belrelin.Core.Model;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    [InitializeAuthentication]
    public class ApiUserController : ModelEntityController<User>
    {
        private readonly IUserService _userService;

        public ApiUserController(IUserService userService)
            : base(userService)
        {
            // This changes the injected service itself, before it is stored, so every later call
            // through _userService depends on this line having run.
            userService.UserType = UserType.Api;

            this._userService = userService;
        }

        public override ActionResult Create()
        {
            var result = base.Create();
            // The base result is built first, and the view reads the generated password from
            // ViewBag.
            ViewBag.Password = _userService.GeneratePassword();
            return result;
        }

        /// <summary>
        /// NonAction stops MVC from routing to this override, so a create post cannot skip the
        /// password and org links.
        /// </summary>
        [NonAction]
        public override ActionResult Create(User model, string action)
        {
            throw new NotSupportedException();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(User model, string password, [Bind(Prefix = "orgId")] IEnumerable<int> orgIds, string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The role is fetched before Add, so if this lookup fails no user is created.
                    var role = _userService.GetApiRole();

                    _userService.Add(model, password);
                    // Runs after Add, so a failure here leaves the user created and only reports
                    // the error on the redisplayed form.
                    _userService.OrgRole.Replace(model.Id, orgIds, role.Id);

                    // "save" goes to the new user's Edit page, and any other value, including
                    // null, returns to the index.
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
                // Any exception other than UnauthorizedException becomes a form-level error rather
                // than propagating.
                ModelState.AddModelError(string.Empty, e.Message);
            }
            // Redisplaying through GET Create generates a new password, while the recorded
            // ModelState errors stay visible.
            return Create();
        }

        [NonAction]
        public override ActionResult Edit(User model, string action)
        {
            throw new NotSupportedException();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(User model, [Bind(Prefix = "orgId")] IEnumerable<int> orgIds, string action)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    var role = _userService.GetApiRole();

                    // Reassigned so model.Id and the redirect use the entity that Update returns.
                    model = _userService.Update(model);
                    _userService.OrgRole.Replace(model.Id, orgIds, role.Id);

                    switch (action)
                    {
                        // Re-renders the Edit view directly instead of redirecting.
                        case "save": return Edit(model.Id);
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
            return Edit(model.Id);
        }

        public ActionResult ResetPassword(int id)
        {
            // The reset screen reuses the Edit view, with a freshly generated password in ViewBag.
            ViewBag.Password = _userService.GeneratePassword();
            return View("Edit", _userService.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ResetPassword(int id, string password)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _userService.ResetPassword(id, password);

                    return ReturnToIndex();
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // On failure, the GET action runs again, so a new password is generated.
            return ResetPassword(id);
        }

        protected override void InitEditorTemplateData(User model)
        {
            base.InitEditorTemplateData(model);
            // Adds the org list to the editor data after the base setup.
            ViewBag.Orgs = _userService.GetOrgs(false);
        }
    }
}
