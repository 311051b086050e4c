namespace Iris.Core.BelrelinWebService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [Serializable]
    [DataContract(Name="ResourceDefinitionSet", Namespace="http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    internal class ResourceDefinitionSet : PagedResult
    {
        [OptionalField]
        private List<ResourceDefinition> DefinitionsField;

        [DataMember]
        internal List<ResourceDefinition> Definitions
        {
            get
            {
                return this.DefinitionsField;
            }
            set
            {
                if (!object.ReferenceEquals(this.DefinitionsField, value))
                {
                    this.DefinitionsField = value;
                    this.RaisePropertyChanged("Definitions");
                }
            }
        }
    }
}
