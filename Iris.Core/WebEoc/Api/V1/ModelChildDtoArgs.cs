/*
 * Adds to the DTO arguments the parent record's external id.
 */
namespace Iris.Core.WebEoc.Api.V1
{
    public class ModelChildDtoArgs : ModelDtoArgs
    {
        #region Properties

        public int? ParentExternalId { get; set; }

        #endregion
    }
}
