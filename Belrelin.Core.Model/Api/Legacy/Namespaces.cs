namespace Belrelin.Core.Api.Legacy
{
    /// <summary>
    /// These are const, so their values are compiled into every referencing assembly; changing one
    /// means rebuilding consumers and breaks existing clients. Each data namespace follows the
    /// serializer's default form, the schemas.datacontract.org prefix plus a CLR namespace.
    /// </summary>
    public static class Namespaces
    {
        /// <summary>
        /// Base namespace.
        /// Get from: [DataContract(Namespace = Namespaces.Api)]
        /// </summary>
        public const string Api = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model";

        /// <summary>
        /// [Base].Resource namespace.
        /// Get from: [DataContract(Name = "ResourceCoreCapability", Namespace = Namespaces.ApiResource)]
        /// </summary>
        public const string ApiResource = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Resource";

        /// <summary>
        /// [Base].Position namespace.
        /// Get from: [DataContract(Name = "PositionCoreCapability", Namespace = Namespaces.ApiPosition)]
        /// </summary>
        public const string ApiPosition = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position";

        /// <summary>
        /// Base namespace where service interfaces are defined.
        /// Usually services are attributed with [ServiceContract]
        /// </summary>
        public const string Service = "http://schemas.datacontract.org/2004/07/Belrelin.Service";

        /// <summary>
        /// Base namespace where service implementations are defined.
        /// </summary>
        public const string ServiceImplementation = "http://tempuri.org/";
    }
}
