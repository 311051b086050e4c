namespace Iris.Core.BelrelinWebService
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [DebuggerStepThrough]
    [KnownType(typeof(ResourceDefinitionSet))]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name="PagedResult", Namespace="http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    [KnownType(typeof(PositionDefinitionSet))]
    [KnownType(typeof(DefinitionHeaderSet))]
    [Serializable]
    internal class PagedResult : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private int ItemCountField;
        [OptionalField]
        private int PageCountField;
        [OptionalField]
        private int PageField;
        [OptionalField]
        private int PageItemCountField;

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
        internal int ItemCount
        {
            get
            {
                return this.ItemCountField;
            }
            set
            {
                if (!this.ItemCountField.Equals(value))
                {
                    this.ItemCountField = value;
                    this.RaisePropertyChanged("ItemCount");
                }
            }
        }

        [DataMember]
        internal int PageCount
        {
            get
            {
                return this.PageCountField;
            }
            set
            {
                if (!this.PageCountField.Equals(value))
                {
                    this.PageCountField = value;
                    this.RaisePropertyChanged("PageCount");
                }
            }
        }

        [DataMember(Order=2)]
        internal int Page
        {
            get
            {
                return this.PageField;
            }
            set
            {
                if (!this.PageField.Equals(value))
                {
                    this.PageField = value;
                    this.RaisePropertyChanged("Page");
                }
            }
        }

        [DataMember(Order=3)]
        internal int PageItemCount
        {
            get
            {
                return this.PageItemCountField;
            }
            set
            {
                if (!this.PageItemCountField.Equals(value))
                {
                    this.PageItemCountField = value;
                    this.RaisePropertyChanged("PageItemCount");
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
