namespace Iris.Core.BelrelinWebService {
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.CodeDom.Compiler;


    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://www.ptaccenter.org/Belrelin.Core.Api.V2", ConfigurationName="BelrelinWebService.WebService")]
    internal interface WebService {
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetCategories", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetCategoriesResponse")]
        System.Collections.Generic.List<Category> GetCategories();
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetCategories", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetCategoriesResponse")]
        System.IAsyncResult BeginGetCategories(System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<Category> EndGetCategories(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetMissionAreas", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetMissionAreasResponse")]
        System.Collections.Generic.List<MissionArea> GetMissionAreas();
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetMissionAreas", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetMissionAreasResponse")]
        System.IAsyncResult BeginGetMissionAreas(System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<MissionArea> EndGetMissionAreas(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetCoreCapabilities", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetCoreCapabilitiesResponse")]
        System.Collections.Generic.List<CoreCapability> GetCoreCapabilities();
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetCoreCapabilities", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetCoreCapabilitiesResponse")]
        System.IAsyncResult BeginGetCoreCapabilities(System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<CoreCapability> EndGetCoreCapabilities(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceKinds", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceKindsResponse")]
        System.Collections.Generic.List<Kind> GetResourceKinds();
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceKinds", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceKindsResponse")]
        System.IAsyncResult BeginGetResourceKinds(System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<Kind> EndGetResourceKinds(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceHeaders", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceHeadersResponse")]
        Iris.Core.BelrelinWebService.DefinitionHeaderSet GetResourceHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceHeaders", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceHeadersResponse")]
        System.IAsyncResult BeginGetResourceHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page, System.AsyncCallback callback, object asyncState);
        
        Iris.Core.BelrelinWebService.DefinitionHeaderSet EndGetResourceHeaders(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResources", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourcesResponse")]
        Iris.Core.BelrelinWebService.ResourceDefinitionSet GetResources(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResources", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourcesResponse")]
        System.IAsyncResult BeginGetResources(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page, System.AsyncCallback callback, object asyncState);
        
        Iris.Core.BelrelinWebService.ResourceDefinitionSet EndGetResources(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResource", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceResponse")]
        Iris.Core.BelrelinWebService.ResourceDefinition GetResource(string id);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResource", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetResourceResponse")]
        System.IAsyncResult BeginGetResource(string id, System.AsyncCallback callback, object asyncState);
        
        Iris.Core.BelrelinWebService.ResourceDefinition EndGetResource(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositionHeaders", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositionHeadersResponse")]
        Iris.Core.BelrelinWebService.DefinitionHeaderSet GetPositionHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositionHeaders", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositionHeadersResponse")]
        System.IAsyncResult BeginGetPositionHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page, System.AsyncCallback callback, object asyncState);
        
        Iris.Core.BelrelinWebService.DefinitionHeaderSet EndGetPositionHeaders(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositions", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositionsResponse")]
        Iris.Core.BelrelinWebService.PositionDefinitionSet GetPositions(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositions", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositionsResponse")]
        System.IAsyncResult BeginGetPositions(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page, System.AsyncCallback callback, object asyncState);
        
        Iris.Core.BelrelinWebService.PositionDefinitionSet EndGetPositions(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPosition", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositionResponse")]
        Iris.Core.BelrelinWebService.PositionDefinition GetPosition(string id);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPosition", ReplyAction="http://www.ptaccenter.org/Belrelin.Core.Api.V2/WebService/GetPositionResponse")]
        System.IAsyncResult BeginGetPosition(string id, System.AsyncCallback callback, object asyncState);
        
        Iris.Core.BelrelinWebService.PositionDefinition EndGetPosition(System.IAsyncResult result);
    }
}
