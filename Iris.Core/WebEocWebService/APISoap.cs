using System;
using System.CodeDom.Compiler;
using System.Data;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Iris.Core.WebEocWebService {
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace = "urn:com:esi911:webeoc7:api:1.0", ConfigurationName = "WebEocWebService.APISoap")]
    internal interface APISoap {

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddAttachment", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        AddAttachmentResponse AddAttachment(AddAttachmentRequest request);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddAttachment", ReplyAction = "*")]
        Task<AddAttachmentResponse> AddAttachmentAsync(AddAttachmentRequest request);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetPositions", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetPositions(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetPositions", ReplyAction = "*")]
        Task<string[]> GetPositionsAsync(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUserPositions", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetUserPositions(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUserPositions", ReplyAction = "*")]
        Task<string[]> GetUserPositionsAsync(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUsersByPosition", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        WebEOCUser[] GetUsersByPosition(WebEOCCredentials credentials, string PositionName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUsersByPosition", ReplyAction = "*")]
        Task<WebEOCUser[]> GetUsersByPositionAsync(WebEOCCredentials credentials, string PositionName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetPositionsForUser", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetPositionsForUser(WebEOCCredentials credentials, string UserName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetPositionsForUser", ReplyAction = "*")]
        Task<string[]> GetPositionsForUserAsync(WebEOCCredentials credentials, string UserName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddUser", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void AddUser(WebEOCCredentials credentials, WebEOCUser UserToAdd, string Password);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddUser", ReplyAction = "*")]
        Task AddUserAsync(WebEOCCredentials credentials, WebEOCUser UserToAdd, string Password);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddUserToPosition", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void AddUserToPosition(WebEOCCredentials credentials, string UserName, string Position);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddUserToPosition", ReplyAction = "*")]
        Task AddUserToPositionAsync(WebEOCCredentials credentials, string UserName, string Position);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/RemoveUserFromPosition", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void RemoveUserFromPosition(WebEOCCredentials credentials, string UserName, string Position);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/RemoveUserFromPosition", ReplyAction = "*")]
        Task RemoveUserFromPositionAsync(WebEOCCredentials credentials, string UserName, string Position);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteUserIfNoPositions", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        bool DeleteUserIfNoPositions(WebEOCCredentials credentials, string UserName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteUserIfNoPositions", ReplyAction = "*")]
        Task<bool> DeleteUserIfNoPositionsAsync(WebEOCCredentials credentials, string UserName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteUser", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void DeleteUser(WebEOCCredentials credentials, string UserName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteUser", ReplyAction = "*")]
        Task DeleteUserAsync(WebEOCCredentials credentials, string UserName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetBoardNames", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetBoardNames(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetBoardNames", ReplyAction = "*")]
        Task<string[]> GetBoardNamesAsync(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetInputViews", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetInputViews(WebEOCCredentials credentials, string BoardName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetInputViews", ReplyAction = "*")]
        Task<string[]> GetInputViewsAsync(WebEOCCredentials credentials, string BoardName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetDisplayViews", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetDisplayViews(WebEOCCredentials credentials, string BoardName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetDisplayViews", ReplyAction = "*")]
        Task<string[]> GetDisplayViewsAsync(WebEOCCredentials credentials, string BoardName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetViewFields", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetViewFields(WebEOCCredentials credentials, string BoardName, string ViewName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetViewFields", ReplyAction = "*")]
        Task<string[]> GetViewFieldsAsync(WebEOCCredentials credentials, string BoardName, string ViewName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUserNames", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetUserNames(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUserNames", ReplyAction = "*")]
        Task<string[]> GetUserNamesAsync(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUser", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        WebEOCUser GetUser(WebEOCCredentials credentials, string userName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUser", ReplyAction = "*")]
        Task<WebEOCUser> GetUserAsync(WebEOCCredentials credentials, string userName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/EditUser", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void EditUser(WebEOCCredentials credentials, WebEOCUser webeocUser);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/EditUser", ReplyAction = "*")]
        Task EditUserAsync(WebEOCCredentials credentials, WebEOCUser webeocUser);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetGroupNames", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetGroupNames(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetGroupNames", ReplyAction = "*")]
        Task<string[]> GetGroupNamesAsync(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetGroup", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        WebEOCGroup GetGroup(WebEOCCredentials credentials, string groupName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetGroup", ReplyAction = "*")]
        Task<WebEOCGroup> GetGroupAsync(WebEOCCredentials credentials, string groupName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddGroup", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void AddGroup(WebEOCCredentials credentials, WebEOCGroup groupToAdd);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddGroup", ReplyAction = "*")]
        Task AddGroupAsync(WebEOCCredentials credentials, WebEOCGroup groupToAdd);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/EditGroup", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void EditGroup(WebEOCCredentials credentials, WebEOCGroup groupToEdit);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/EditGroup", ReplyAction = "*")]
        Task EditGroupAsync(WebEOCCredentials credentials, WebEOCGroup groupToEdit);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteGroup", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void DeleteGroup(WebEOCCredentials credentials, string groupNameToDelete);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteGroup", ReplyAction = "*")]
        Task DeleteGroupAsync(WebEOCCredentials credentials, string groupNameToDelete);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddData", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        int AddData(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddData", ReplyAction = "*")]
        Task<int> AddDataAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/UpdateData", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        int UpdateData(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, int DataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/UpdateData", ReplyAction = "*")]
        Task<int> UpdateDataAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, int DataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/UpdateDataBatch", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        int[] UpdateDataBatch(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/UpdateDataBatch", ReplyAction = "*")]
        Task<int[]> UpdateDataBatchAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddRelatedData", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        int AddRelatedData(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, string RelatedTable, int RelatedDataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddRelatedData", ReplyAction = "*")]
        Task<int> AddRelatedDataAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, string RelatedTable, int RelatedDataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/UpdateRelatedData", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        int UpdateRelatedData(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, string RelatedTable, int RelatedDataId, int DataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/UpdateRelatedData", ReplyAction = "*")]
        Task<int> UpdateRelatedDataAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, string RelatedTable, int RelatedDataId, int DataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetAttachment", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        FileAttachment GetAttachment(WebEOCCredentials credentials, string boardName, string displayViewName, string attachmentFieldName, int dataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetAttachment", ReplyAction = "*")]
        Task<FileAttachment> GetAttachmentAsync(WebEOCCredentials credentials, string boardName, string displayViewName, string attachmentFieldName, int dataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetData", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string GetData(WebEOCCredentials credentials, string BoardName, string DisplayViewName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetData", ReplyAction = "*")]
        Task<string> GetDataAsync(WebEOCCredentials credentials, string BoardName, string DisplayViewName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetFilteredData", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string GetFilteredData(WebEOCCredentials credentials, string BoardName, string DisplayViewName, string[] ViewFilterNames, string XmlUserFilter);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetFilteredData", ReplyAction = "*")]
        Task<string> GetFilteredDataAsync(WebEOCCredentials credentials, string BoardName, string DisplayViewName, string[] ViewFilterNames, string XmlUserFilter);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetFilteredDataV2", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string GetFilteredDataV2(WebEOCCredentials credentials, string BoardName, string DisplayViewName, string[] ViewFilterNames, string XmlUserFilter, CustomFilter CustomFilter);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetFilteredDataV2", ReplyAction = "*")]
        Task<string> GetFilteredDataV2Async(WebEOCCredentials credentials, string BoardName, string DisplayViewName, string[] ViewFilterNames, string XmlUserFilter, CustomFilter CustomFilter);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUpdatedData", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string GetUpdatedData(WebEOCCredentials credentials, string BoardName, string DisplayViewName, DateTime UpdatedTime);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetUpdatedData", ReplyAction = "*")]
        Task<string> GetUpdatedDataAsync(WebEOCCredentials credentials, string BoardName, string DisplayViewName, DateTime UpdatedTime);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetDataByDataId", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string GetDataByDataId(WebEOCCredentials credentials, string BoardName, string DisplayViewName, int DataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetDataByDataId", ReplyAction = "*")]
        Task<string> GetDataByDataIdAsync(WebEOCCredentials credentials, string BoardName, string DisplayViewName, int DataId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/Ping", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string Ping(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/Ping", ReplyAction = "*")]
        Task<string> PingAsync(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/PostStandardData", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void PostStandardData(WebEOCCredentials credentials, string XmlStandardData);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/PostStandardData", ReplyAction = "*")]
        Task PostStandardDataAsync(WebEOCCredentials credentials, string XmlStandardData);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetIncidents", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        string[] GetIncidents(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetIncidents", ReplyAction = "*")]
        Task<string[]> GetIncidentsAsync(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddIncident", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void AddIncident(WebEOCCredentials credentials, string IncidentName, DateTime IncidentDateTime, bool Default);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/AddIncident", ReplyAction = "*")]
        Task AddIncidentAsync(WebEOCCredentials credentials, string IncidentName, DateTime IncidentDateTime, bool Default);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetLists", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        DataTable GetLists(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetLists", ReplyAction = "*")]
        Task<DataTable> GetListsAsync(WebEOCCredentials credentials);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetListItems", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        DataTable GetListItems(WebEOCCredentials credentials, int listId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetListItems", ReplyAction = "*")]
        Task<DataTable> GetListItemsAsync(WebEOCCredentials credentials, int listId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetListItemsByListName", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        DataTable GetListItemsByListName(WebEOCCredentials credentials, string listName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/GetListItemsByListName", ReplyAction = "*")]
        Task<DataTable> GetListItemsByListNameAsync(WebEOCCredentials credentials, string listName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/SaveList", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        int SaveList(WebEOCCredentials credentials, int listId, string listName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/SaveList", ReplyAction = "*")]
        Task<int> SaveListAsync(WebEOCCredentials credentials, int listId, string listName);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteList", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void DeleteList(WebEOCCredentials credentials, int listId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteList", ReplyAction = "*")]
        Task DeleteListAsync(WebEOCCredentials credentials, int listId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/SaveListItem", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        int SaveListItem(WebEOCCredentials credentials, int listId, int listItemId, string listItemName, string listItemColor);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/SaveListItem", ReplyAction = "*")]
        Task<int> SaveListItemAsync(WebEOCCredentials credentials, int listId, int listItemId, string listItemName, string listItemColor);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteListItem", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        [ServiceKnownTypeAttribute(typeof(CustomFilterItem[]))]
        void DeleteListItem(WebEOCCredentials credentials, int listItemId);

        [OperationContractAttribute(Action = "urn:com:esi911:webeoc7:api:1.0/DeleteListItem", ReplyAction = "*")]
        Task DeleteListItemAsync(WebEOCCredentials credentials, int listItemId);
    }
}
