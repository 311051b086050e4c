#pragma warning disable 1591

namespace Iris.Core.BelrelinWebService {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class WebServiceClient : System.ServiceModel.ClientBase<WebService>, WebService {
        
        private BeginOperationDelegate onBeginGetCategoriesDelegate;
        
        private EndOperationDelegate onEndGetCategoriesDelegate;
        
        private SendOrPostCallback onGetCategoriesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetMissionAreasDelegate;
        
        private EndOperationDelegate onEndGetMissionAreasDelegate;
        
        private SendOrPostCallback onGetMissionAreasCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetCoreCapabilitiesDelegate;
        
        private EndOperationDelegate onEndGetCoreCapabilitiesDelegate;
        
        private SendOrPostCallback onGetCoreCapabilitiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetResourceKindsDelegate;
        
        private EndOperationDelegate onEndGetResourceKindsDelegate;
        
        private SendOrPostCallback onGetResourceKindsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetResourceHeadersDelegate;
        
        private EndOperationDelegate onEndGetResourceHeadersDelegate;
        
        private SendOrPostCallback onGetResourceHeadersCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetResourcesDelegate;
        
        private EndOperationDelegate onEndGetResourcesDelegate;
        
        private SendOrPostCallback onGetResourcesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetResourceDelegate;
        
        private EndOperationDelegate onEndGetResourceDelegate;
        
        private SendOrPostCallback onGetResourceCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPositionHeadersDelegate;
        
        private EndOperationDelegate onEndGetPositionHeadersDelegate;
        
        private SendOrPostCallback onGetPositionHeadersCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPositionsDelegate;
        
        private EndOperationDelegate onEndGetPositionsDelegate;
        
        private SendOrPostCallback onGetPositionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPositionDelegate;
        
        private EndOperationDelegate onEndGetPositionDelegate;
        
        private SendOrPostCallback onGetPositionCompletedDelegate;
        
        public WebServiceClient() {
        }
        
        public WebServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetCategoriesCompletedEventArgs> GetCategoriesCompleted;
        
        public event System.EventHandler<GetMissionAreasCompletedEventArgs> GetMissionAreasCompleted;
        
        public event System.EventHandler<GetCoreCapabilitiesCompletedEventArgs> GetCoreCapabilitiesCompleted;
        
        public event System.EventHandler<GetResourceKindsCompletedEventArgs> GetResourceKindsCompleted;
        
        public event System.EventHandler<GetResourceHeadersCompletedEventArgs> GetResourceHeadersCompleted;
        
        public event System.EventHandler<GetResourcesCompletedEventArgs> GetResourcesCompleted;
        
        public event System.EventHandler<GetResourceCompletedEventArgs> GetResourceCompleted;
        
        public event System.EventHandler<GetPositionHeadersCompletedEventArgs> GetPositionHeadersCompleted;
        
        public event System.EventHandler<GetPositionsCompletedEventArgs> GetPositionsCompleted;
        
        public event System.EventHandler<GetPositionCompletedEventArgs> GetPositionCompleted;
        
        public System.Collections.Generic.List<Category> GetCategories() {
            return base.Channel.GetCategories();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCategories(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCategories(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<Category> EndGetCategories(System.IAsyncResult result) {
            return base.Channel.EndGetCategories(result);
        }
        
        private System.IAsyncResult OnBeginGetCategories(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetCategories(callback, asyncState);
        }
        
        private object[] OnEndGetCategories(System.IAsyncResult result) {
            System.Collections.Generic.List<Category> retVal = this.EndGetCategories(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCategoriesCompleted(object state) {
            if ((this.GetCategoriesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCategoriesCompleted(this, new GetCategoriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCategoriesAsync() {
            this.GetCategoriesAsync(null);
        }
        
        public void GetCategoriesAsync(object userState) {
            if ((this.onBeginGetCategoriesDelegate == null)) {
                this.onBeginGetCategoriesDelegate = new BeginOperationDelegate(this.OnBeginGetCategories);
            }
            if ((this.onEndGetCategoriesDelegate == null)) {
                this.onEndGetCategoriesDelegate = new EndOperationDelegate(this.OnEndGetCategories);
            }
            if ((this.onGetCategoriesCompletedDelegate == null)) {
                this.onGetCategoriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCategoriesCompleted);
            }
            base.InvokeAsync(this.onBeginGetCategoriesDelegate, null, this.onEndGetCategoriesDelegate, this.onGetCategoriesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<MissionArea> GetMissionAreas() {
            return base.Channel.GetMissionAreas();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMissionAreas(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMissionAreas(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<MissionArea> EndGetMissionAreas(System.IAsyncResult result) {
            return base.Channel.EndGetMissionAreas(result);
        }
        
        private System.IAsyncResult OnBeginGetMissionAreas(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetMissionAreas(callback, asyncState);
        }
        
        private object[] OnEndGetMissionAreas(System.IAsyncResult result) {
            System.Collections.Generic.List<MissionArea> retVal = this.EndGetMissionAreas(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMissionAreasCompleted(object state) {
            if ((this.GetMissionAreasCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMissionAreasCompleted(this, new GetMissionAreasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMissionAreasAsync() {
            this.GetMissionAreasAsync(null);
        }
        
        public void GetMissionAreasAsync(object userState) {
            if ((this.onBeginGetMissionAreasDelegate == null)) {
                this.onBeginGetMissionAreasDelegate = new BeginOperationDelegate(this.OnBeginGetMissionAreas);
            }
            if ((this.onEndGetMissionAreasDelegate == null)) {
                this.onEndGetMissionAreasDelegate = new EndOperationDelegate(this.OnEndGetMissionAreas);
            }
            if ((this.onGetMissionAreasCompletedDelegate == null)) {
                this.onGetMissionAreasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMissionAreasCompleted);
            }
            base.InvokeAsync(this.onBeginGetMissionAreasDelegate, null, this.onEndGetMissionAreasDelegate, this.onGetMissionAreasCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<CoreCapability> GetCoreCapabilities() {
            return base.Channel.GetCoreCapabilities();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCoreCapabilities(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCoreCapabilities(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<CoreCapability> EndGetCoreCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetCoreCapabilities(result);
        }
        
        private System.IAsyncResult OnBeginGetCoreCapabilities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetCoreCapabilities(callback, asyncState);
        }
        
        private object[] OnEndGetCoreCapabilities(System.IAsyncResult result) {
            System.Collections.Generic.List<CoreCapability> retVal = this.EndGetCoreCapabilities(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCoreCapabilitiesCompleted(object state) {
            if ((this.GetCoreCapabilitiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCoreCapabilitiesCompleted(this, new GetCoreCapabilitiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCoreCapabilitiesAsync() {
            this.GetCoreCapabilitiesAsync(null);
        }
        
        public void GetCoreCapabilitiesAsync(object userState) {
            if ((this.onBeginGetCoreCapabilitiesDelegate == null)) {
                this.onBeginGetCoreCapabilitiesDelegate = new BeginOperationDelegate(this.OnBeginGetCoreCapabilities);
            }
            if ((this.onEndGetCoreCapabilitiesDelegate == null)) {
                this.onEndGetCoreCapabilitiesDelegate = new EndOperationDelegate(this.OnEndGetCoreCapabilities);
            }
            if ((this.onGetCoreCapabilitiesCompletedDelegate == null)) {
                this.onGetCoreCapabilitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCoreCapabilitiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetCoreCapabilitiesDelegate, null, this.onEndGetCoreCapabilitiesDelegate, this.onGetCoreCapabilitiesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<Kind> GetResourceKinds() {
            return base.Channel.GetResourceKinds();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetResourceKinds(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResourceKinds(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<Kind> EndGetResourceKinds(System.IAsyncResult result) {
            return base.Channel.EndGetResourceKinds(result);
        }
        
        private System.IAsyncResult OnBeginGetResourceKinds(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetResourceKinds(callback, asyncState);
        }
        
        private object[] OnEndGetResourceKinds(System.IAsyncResult result) {
            System.Collections.Generic.List<Kind> retVal = this.EndGetResourceKinds(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetResourceKindsCompleted(object state) {
            if ((this.GetResourceKindsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetResourceKindsCompleted(this, new GetResourceKindsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetResourceKindsAsync() {
            this.GetResourceKindsAsync(null);
        }
        
        public void GetResourceKindsAsync(object userState) {
            if ((this.onBeginGetResourceKindsDelegate == null)) {
                this.onBeginGetResourceKindsDelegate = new BeginOperationDelegate(this.OnBeginGetResourceKinds);
            }
            if ((this.onEndGetResourceKindsDelegate == null)) {
                this.onEndGetResourceKindsDelegate = new EndOperationDelegate(this.OnEndGetResourceKinds);
            }
            if ((this.onGetResourceKindsCompletedDelegate == null)) {
                this.onGetResourceKindsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResourceKindsCompleted);
            }
            base.InvokeAsync(this.onBeginGetResourceKindsDelegate, null, this.onEndGetResourceKindsDelegate, this.onGetResourceKindsCompletedDelegate, userState);
        }
        
        public DefinitionHeaderSet GetResourceHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page) {
            return base.Channel.GetResourceHeaders(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, kind, page);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetResourceHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResourceHeaders(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, kind, page, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DefinitionHeaderSet EndGetResourceHeaders(System.IAsyncResult result) {
            return base.Channel.EndGetResourceHeaders(result);
        }
        
        private System.IAsyncResult OnBeginGetResourceHeaders(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            string status = ((string)(inValues[1]));
            string updatedFrom = ((string)(inValues[2]));
            string updatedTo = ((string)(inValues[3]));
            string category = ((string)(inValues[4]));
            string missionArea = ((string)(inValues[5]));
            string coreCapability = ((string)(inValues[6]));
            string kind = ((string)(inValues[7]));
            int page = ((int)(inValues[8]));
            return this.BeginGetResourceHeaders(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, kind, page, callback, asyncState);
        }
        
        private object[] OnEndGetResourceHeaders(System.IAsyncResult result) {
            DefinitionHeaderSet retVal = this.EndGetResourceHeaders(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetResourceHeadersCompleted(object state) {
            if ((this.GetResourceHeadersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetResourceHeadersCompleted(this, new GetResourceHeadersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetResourceHeadersAsync(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page) {
            this.GetResourceHeadersAsync(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, kind, page, null);
        }
        
        public void GetResourceHeadersAsync(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page, object userState) {
            if ((this.onBeginGetResourceHeadersDelegate == null)) {
                this.onBeginGetResourceHeadersDelegate = new BeginOperationDelegate(this.OnBeginGetResourceHeaders);
            }
            if ((this.onEndGetResourceHeadersDelegate == null)) {
                this.onEndGetResourceHeadersDelegate = new EndOperationDelegate(this.OnEndGetResourceHeaders);
            }
            if ((this.onGetResourceHeadersCompletedDelegate == null)) {
                this.onGetResourceHeadersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResourceHeadersCompleted);
            }
            base.InvokeAsync(this.onBeginGetResourceHeadersDelegate, new object[] {
                        name,
                        status,
                        updatedFrom,
                        updatedTo,
                        category,
                        missionArea,
                        coreCapability,
                        kind,
                        page}, this.onEndGetResourceHeadersDelegate, this.onGetResourceHeadersCompletedDelegate, userState);
        }
        
        public ResourceDefinitionSet GetResources(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page) {
            return base.Channel.GetResources(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, kind, page);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetResources(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResources(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, kind, page, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ResourceDefinitionSet EndGetResources(System.IAsyncResult result) {
            return base.Channel.EndGetResources(result);
        }
        
        private System.IAsyncResult OnBeginGetResources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            string status = ((string)(inValues[1]));
            string updatedFrom = ((string)(inValues[2]));
            string updatedTo = ((string)(inValues[3]));
            string category = ((string)(inValues[4]));
            string missionArea = ((string)(inValues[5]));
            string coreCapability = ((string)(inValues[6]));
            string kind = ((string)(inValues[7]));
            int page = ((int)(inValues[8]));
            return this.BeginGetResources(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, kind, page, callback, asyncState);
        }
        
        private object[] OnEndGetResources(System.IAsyncResult result) {
            ResourceDefinitionSet retVal = this.EndGetResources(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetResourcesCompleted(object state) {
            if ((this.GetResourcesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetResourcesCompleted(this, new GetResourcesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetResourcesAsync(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page) {
            this.GetResourcesAsync(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, kind, page, null);
        }
        
        public void GetResourcesAsync(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page, object userState) {
            if ((this.onBeginGetResourcesDelegate == null)) {
                this.onBeginGetResourcesDelegate = new BeginOperationDelegate(this.OnBeginGetResources);
            }
            if ((this.onEndGetResourcesDelegate == null)) {
                this.onEndGetResourcesDelegate = new EndOperationDelegate(this.OnEndGetResources);
            }
            if ((this.onGetResourcesCompletedDelegate == null)) {
                this.onGetResourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResourcesCompleted);
            }
            base.InvokeAsync(this.onBeginGetResourcesDelegate, new object[] {
                        name,
                        status,
                        updatedFrom,
                        updatedTo,
                        category,
                        missionArea,
                        coreCapability,
                        kind,
                        page}, this.onEndGetResourcesDelegate, this.onGetResourcesCompletedDelegate, userState);
        }
        
        public ResourceDefinition GetResource(string id) {
            return base.Channel.GetResource(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetResource(string id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResource(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ResourceDefinition EndGetResource(System.IAsyncResult result) {
            return base.Channel.EndGetResource(result);
        }
        
        private System.IAsyncResult OnBeginGetResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string id = ((string)(inValues[0]));
            return this.BeginGetResource(id, callback, asyncState);
        }
        
        private object[] OnEndGetResource(System.IAsyncResult result) {
            ResourceDefinition retVal = this.EndGetResource(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetResourceCompleted(object state) {
            if ((this.GetResourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetResourceCompleted(this, new GetResourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetResourceAsync(string id) {
            this.GetResourceAsync(id, null);
        }
        
        public void GetResourceAsync(string id, object userState) {
            if ((this.onBeginGetResourceDelegate == null)) {
                this.onBeginGetResourceDelegate = new BeginOperationDelegate(this.OnBeginGetResource);
            }
            if ((this.onEndGetResourceDelegate == null)) {
                this.onEndGetResourceDelegate = new EndOperationDelegate(this.OnEndGetResource);
            }
            if ((this.onGetResourceCompletedDelegate == null)) {
                this.onGetResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResourceCompleted);
            }
            base.InvokeAsync(this.onBeginGetResourceDelegate, new object[] {
                        id}, this.onEndGetResourceDelegate, this.onGetResourceCompletedDelegate, userState);
        }
        
        public DefinitionHeaderSet GetPositionHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page) {
            return base.Channel.GetPositionHeaders(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, page);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPositionHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPositionHeaders(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, page, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DefinitionHeaderSet EndGetPositionHeaders(System.IAsyncResult result) {
            return base.Channel.EndGetPositionHeaders(result);
        }
        
        private System.IAsyncResult OnBeginGetPositionHeaders(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            string status = ((string)(inValues[1]));
            string updatedFrom = ((string)(inValues[2]));
            string updatedTo = ((string)(inValues[3]));
            string category = ((string)(inValues[4]));
            string missionArea = ((string)(inValues[5]));
            string coreCapability = ((string)(inValues[6]));
            int page = ((int)(inValues[7]));
            return this.BeginGetPositionHeaders(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, page, callback, asyncState);
        }
        
        private object[] OnEndGetPositionHeaders(System.IAsyncResult result) {
            DefinitionHeaderSet retVal = this.EndGetPositionHeaders(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPositionHeadersCompleted(object state) {
            if ((this.GetPositionHeadersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPositionHeadersCompleted(this, new GetPositionHeadersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPositionHeadersAsync(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page) {
            this.GetPositionHeadersAsync(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, page, null);
        }
        
        public void GetPositionHeadersAsync(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page, object userState) {
            if ((this.onBeginGetPositionHeadersDelegate == null)) {
                this.onBeginGetPositionHeadersDelegate = new BeginOperationDelegate(this.OnBeginGetPositionHeaders);
            }
            if ((this.onEndGetPositionHeadersDelegate == null)) {
                this.onEndGetPositionHeadersDelegate = new EndOperationDelegate(this.OnEndGetPositionHeaders);
            }
            if ((this.onGetPositionHeadersCompletedDelegate == null)) {
                this.onGetPositionHeadersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPositionHeadersCompleted);
            }
            base.InvokeAsync(this.onBeginGetPositionHeadersDelegate, new object[] {
                        name,
                        status,
                        updatedFrom,
                        updatedTo,
                        category,
                        missionArea,
                        coreCapability,
                        page}, this.onEndGetPositionHeadersDelegate, this.onGetPositionHeadersCompletedDelegate, userState);
        }
        
        public PositionDefinitionSet GetPositions(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page) {
            return base.Channel.GetPositions(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, page);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPositions(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPositions(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, page, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PositionDefinitionSet EndGetPositions(System.IAsyncResult result) {
            return base.Channel.EndGetPositions(result);
        }
        
        private System.IAsyncResult OnBeginGetPositions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            string status = ((string)(inValues[1]));
            string updatedFrom = ((string)(inValues[2]));
            string updatedTo = ((string)(inValues[3]));
            string category = ((string)(inValues[4]));
            string missionArea = ((string)(inValues[5]));
            string coreCapability = ((string)(inValues[6]));
            int page = ((int)(inValues[7]));
            return this.BeginGetPositions(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, page, callback, asyncState);
        }
        
        private object[] OnEndGetPositions(System.IAsyncResult result) {
            PositionDefinitionSet retVal = this.EndGetPositions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPositionsCompleted(object state) {
            if ((this.GetPositionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPositionsCompleted(this, new GetPositionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPositionsAsync(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page) {
            this.GetPositionsAsync(name, status, updatedFrom, updatedTo, category, missionArea, coreCapability, page, null);
        }
        
        public void GetPositionsAsync(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page, object userState) {
            if ((this.onBeginGetPositionsDelegate == null)) {
                this.onBeginGetPositionsDelegate = new BeginOperationDelegate(this.OnBeginGetPositions);
            }
            if ((this.onEndGetPositionsDelegate == null)) {
                this.onEndGetPositionsDelegate = new EndOperationDelegate(this.OnEndGetPositions);
            }
            if ((this.onGetPositionsCompletedDelegate == null)) {
                this.onGetPositionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPositionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetPositionsDelegate, new object[] {
                        name,
                        status,
                        updatedFrom,
                        updatedTo,
                        category,
                        missionArea,
                        coreCapability,
                        page}, this.onEndGetPositionsDelegate, this.onGetPositionsCompletedDelegate, userState);
        }
        
        public PositionDefinition GetPosition(string id) {
            return base.Channel.GetPosition(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPosition(string id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPosition(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PositionDefinition EndGetPosition(System.IAsyncResult result) {
            return base.Channel.EndGetPosition(result);
        }
        
        private System.IAsyncResult OnBeginGetPosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string id = ((string)(inValues[0]));
            return this.BeginGetPosition(id, callback, asyncState);
        }
        
        private object[] OnEndGetPosition(System.IAsyncResult result) {
            PositionDefinition retVal = this.EndGetPosition(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPositionCompleted(object state) {
            if ((this.GetPositionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPositionCompleted(this, new GetPositionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPositionAsync(string id) {
            this.GetPositionAsync(id, null);
        }
        
        public void GetPositionAsync(string id, object userState) {
            if ((this.onBeginGetPositionDelegate == null)) {
                this.onBeginGetPositionDelegate = new BeginOperationDelegate(this.OnBeginGetPosition);
            }
            if ((this.onEndGetPositionDelegate == null)) {
                this.onEndGetPositionDelegate = new EndOperationDelegate(this.OnEndGetPosition);
            }
            if ((this.onGetPositionCompletedDelegate == null)) {
                this.onGetPositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPositionCompleted);
            }
            base.InvokeAsync(this.onBeginGetPositionDelegate, new object[] {
                        id}, this.onEndGetPositionDelegate, this.onGetPositionCompletedDelegate, userState);
        }
    }
}
