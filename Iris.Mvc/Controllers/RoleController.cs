/*
 * Extends the generic role controller with permission management. AddPermission GET fills ViewBag
 * with targets and shows the Create view with a default permission for the role. The POST adds a
 * permission from role, target and operation set. RemovePermission GET shows the Delete view for
 * the permission found by role, target and operation, and the POST removes it. Successful posts
 * redirect to the role's Edit page. An invalid ModelState adds no message and just redisplays the
 * form.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Controllers;
using System;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class RoleController : ModelEntityController<Role>
    {
        private readonly IRoleService _roleService;

        public RoleController(IRoleService roleService)
            : base(roleService)
        {
            this._roleService = roleService;
        }

        public ActionResult AddPermission(int id)
        {
            ViewBag.Targets = _roleService.GetTargets();
            return View("Create", _roleService.Permission.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddPermission(int roleId, int targetId, OperationSetType operationSet, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The permission is built from the three posted values rather than from a
                    // bound model.
                    _roleService.Permission.Add(roleId, targetId, operationSet);
                    return RedirectToAction("Edit", new { id = roleId });
                }
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            // On failure, the GET action runs again, so the targets list is reloaded.
            return AddPermission(roleId);
        }

        public ActionResult RemovePermission(RolePermission rolePermission)
        {
            // The full permission is looked up from the key fields so that the Delete view can
            // show it.
            return View("Delete", _roleService.Permission.Get(rolePermission.RoleId, rolePermission.TargetId, rolePermission.OperationId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemovePermission(RolePermission rolePermission, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _roleService.Permission.Remove(rolePermission);
                    return RedirectToAction("Edit", new { id = rolePermission.RoleId });
                }
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // On failure, the GET action runs again, which reloads the permission from its key
            // fields.
            return RemovePermission(rolePermission);
        }
    }
}
