namespace Belrelin.Core.Api.V2
{
    /// <summary>
    /// Differs from V1 only in the suffix; clients bind to this exact string.
    /// </summary>
    public static class Namespaces
    {
        /// <summary>
        /// Base namespace where service interfaces and implementations are defined.
        /// </summary>
        public const string Api = "http://www.ptaccenter.org/Belrelin.Core.Api.V2";
    }
}
