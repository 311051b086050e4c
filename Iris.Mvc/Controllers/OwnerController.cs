/*
 * Authorized CRUD for Owner records, all inherited from ModelEntityController and backed by the
 * injected owner service.
 */
using Iris.Core.Model;
using Miroro.Common.Mvc.Controllers;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class OwnerController : ModelEntityController<Owner>
    {
        #region Initialize Controller
        public OwnerController(IOwnerService ownerService) : base(ownerService)
        {}
        #endregion
    }
}
