/*
 * Extends child DTO arguments with a joined record's external id and field name.
 */
namespace Iris.Core.WebEoc.Api.V1
{
    public class ModelChildJoinDtoArgs : ModelChildDtoArgs
    {
        #region Properties

        public int? JoinExternalId { get; set; }

        public string JoinExternalFieldName { get; set; }

        #endregion
    }
}
