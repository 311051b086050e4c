namespace Iris.Core.BelrelinWebService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [Serializable]
    [DataContract(Name="MissionArea", Namespace="http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    internal class MissionArea : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string NameField;
        [OptionalField]
        private List<MissionAreaCoreCapability> CoreCapabilitiesField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember]
        internal string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                if (!object.ReferenceEquals(this.NameField, value))
                {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [DataMember(Order=1)]
        internal List<MissionAreaCoreCapability> CoreCapabilities
        {
            get
            {
                return this.CoreCapabilitiesField;
            }
            set
            {
                if (!object.ReferenceEquals(this.CoreCapabilitiesField, value))
                {
                    this.CoreCapabilitiesField = value;
                    this.RaisePropertyChanged("CoreCapabilities");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
