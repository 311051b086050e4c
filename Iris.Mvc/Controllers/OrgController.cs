/*
 * Authorized CRUD for Org records via the generic entity controller, adding the org's user roles,
 * looked up by its Id, to ViewBag whenever display template data is prepared.
 */
using Iris.Core.Model;
using Miroro.Common.Mvc.Controllers;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class OrgController : ModelEntityController<Org>
    {
        #region Initialize Controller
        private readonly IOrgService _orgService;

        public OrgController(IOrgService orgService) : base(orgService)
        {
            _orgService = orgService;
        }
        #endregion

        protected override void InitDisplayTemplateData(Org model)
        {
            base.InitDisplayTemplateData(model);

            ViewBag.UserOrgRoles = _orgService.GetUserRoles(model.Id);
        }
    }
}
