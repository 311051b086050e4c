/*
 * Exposes the shared national-tier reference MVC actions for Metric models to authenticated users
 * only.
 */
using System.Web.Mvc;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class MetricController : NationalTierReferenceController<Metric>
    {
        public MetricController(IMetricService service) : base(service) { }
    }
}
