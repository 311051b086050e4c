/*
 * Bundles what a DTO constructor reads: the instance, the source model and its external id.
 */
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Model;

namespace Iris.Core.WebEoc.Api.V1
{
    public class ModelDtoArgs
    {
        #region Properties

        public Instance Instance { get; set; }

        public ModelBase Model { get; set; }

        public int? ExternalId { get; set; }

        #endregion
    }
}
