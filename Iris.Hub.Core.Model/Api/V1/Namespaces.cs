/*
 * XML namespace that all V1 DTOs share in their data contracts.
 */
namespace Iris.Hub.Core.Api.V1
{
    public static class Namespaces
    {
        public const string Api = "http://www.hubvendor.example/Iris.Hub.Core.Api.V1";
    }
}
