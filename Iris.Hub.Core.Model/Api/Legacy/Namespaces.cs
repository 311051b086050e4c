/*
 * XML namespace that all legacy DTOs share in their data contracts.
 */
namespace Iris.Hub.Core.Api.Legacy
{
    public static class Namespaces
    {
        public const string Api = "http://schemas.datacontract.org/2004/07/Iris.Hub.Core.Model";
    }
}
