namespace Iris.Core.WebEocWebService
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading.Tasks;

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    internal class APISoapClient : ClientBase<APISoap>, APISoap
    {
        public APISoapClient()
        {
        }

        public APISoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public APISoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public APISoapClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public APISoapClient(Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        AddAttachmentResponse APISoap.AddAttachment(AddAttachmentRequest request)
        {
            return base.Channel.AddAttachment(request);
        }

        public void AddAttachment(WebEOCCredentials credentials, string BoardName, string InputViewName, string AttachmentFieldName, int DataId, byte[] AttachmentFileData, string AttachmentFileName)
        {
            AddAttachmentRequest a = new AddAttachmentRequest();
            a.credentials = credentials;
            a.BoardName = BoardName;
            a.InputViewName = InputViewName;
            a.AttachmentFieldName = AttachmentFieldName;
            a.DataId = DataId;
            a.AttachmentFileData = AttachmentFileData;
            a.AttachmentFileName = AttachmentFileName;
            ((APISoap)this).AddAttachment(a);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<AddAttachmentResponse> APISoap.AddAttachmentAsync(AddAttachmentRequest request)
        {
            return base.Channel.AddAttachmentAsync(request);
        }

        public Task<AddAttachmentResponse> AddAttachmentAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string AttachmentFieldName, int DataId, byte[] AttachmentFileData, string AttachmentFileName)
        {
            AddAttachmentRequest a = new AddAttachmentRequest();
            a.credentials = credentials;
            a.BoardName = BoardName;
            a.InputViewName = InputViewName;
            a.AttachmentFieldName = AttachmentFieldName;
            a.DataId = DataId;
            a.AttachmentFileData = AttachmentFileData;
            a.AttachmentFileName = AttachmentFileName;
            return ((APISoap)this).AddAttachmentAsync(a);
        }

        public string[] GetPositions(WebEOCCredentials credentials)
        {
            return base.Channel.GetPositions(credentials);
        }

        public Task<string[]> GetPositionsAsync(WebEOCCredentials credentials)
        {
            return base.Channel.GetPositionsAsync(credentials);
        }

        public string[] GetUserPositions(WebEOCCredentials credentials)
        {
            return base.Channel.GetUserPositions(credentials);
        }

        public Task<string[]> GetUserPositionsAsync(WebEOCCredentials credentials)
        {
            return base.Channel.GetUserPositionsAsync(credentials);
        }

        public WebEOCUser[] GetUsersByPosition(WebEOCCredentials credentials, string PositionName)
        {
            return base.Channel.GetUsersByPosition(credentials, PositionName);
        }

        public Task<WebEOCUser[]> GetUsersByPositionAsync(WebEOCCredentials credentials, string PositionName)
        {
            return base.Channel.GetUsersByPositionAsync(credentials, PositionName);
        }

        public string[] GetPositionsForUser(WebEOCCredentials credentials, string UserName)
        {
            return base.Channel.GetPositionsForUser(credentials, UserName);
        }

        public Task<string[]> GetPositionsForUserAsync(WebEOCCredentials credentials, string UserName)
        {
            return base.Channel.GetPositionsForUserAsync(credentials, UserName);
        }

        public void AddUser(WebEOCCredentials credentials, WebEOCUser UserToAdd, string Password)
        {
            base.Channel.AddUser(credentials, UserToAdd, Password);
        }

        public Task AddUserAsync(WebEOCCredentials credentials, WebEOCUser UserToAdd, string Password)
        {
            return base.Channel.AddUserAsync(credentials, UserToAdd, Password);
        }

        public void AddUserToPosition(WebEOCCredentials credentials, string UserName, string Position)
        {
            base.Channel.AddUserToPosition(credentials, UserName, Position);
        }

        public Task AddUserToPositionAsync(WebEOCCredentials credentials, string UserName, string Position)
        {
            return base.Channel.AddUserToPositionAsync(credentials, UserName, Position);
        }

        public void RemoveUserFromPosition(WebEOCCredentials credentials, string UserName, string Position)
        {
            base.Channel.RemoveUserFromPosition(credentials, UserName, Position);
        }

        public Task RemoveUserFromPositionAsync(WebEOCCredentials credentials, string UserName, string Position)
        {
            return base.Channel.RemoveUserFromPositionAsync(credentials, UserName, Position);
        }

        public bool DeleteUserIfNoPositions(WebEOCCredentials credentials, string UserName)
        {
            return base.Channel.DeleteUserIfNoPositions(credentials, UserName);
        }

        public Task<bool> DeleteUserIfNoPositionsAsync(WebEOCCredentials credentials, string UserName)
        {
            return base.Channel.DeleteUserIfNoPositionsAsync(credentials, UserName);
        }

        public void DeleteUser(WebEOCCredentials credentials, string UserName)
        {
            base.Channel.DeleteUser(credentials, UserName);
        }

        public Task DeleteUserAsync(WebEOCCredentials credentials, string UserName)
        {
            return base.Channel.DeleteUserAsync(credentials, UserName);
        }

        public string[] GetBoardNames(WebEOCCredentials credentials)
        {
            return base.Channel.GetBoardNames(credentials);
        }

        public Task<string[]> GetBoardNamesAsync(WebEOCCredentials credentials)
        {
            return base.Channel.GetBoardNamesAsync(credentials);
        }

        public string[] GetInputViews(WebEOCCredentials credentials, string BoardName)
        {
            return base.Channel.GetInputViews(credentials, BoardName);
        }

        public Task<string[]> GetInputViewsAsync(WebEOCCredentials credentials, string BoardName)
        {
            return base.Channel.GetInputViewsAsync(credentials, BoardName);
        }

        public string[] GetDisplayViews(WebEOCCredentials credentials, string BoardName)
        {
            return base.Channel.GetDisplayViews(credentials, BoardName);
        }

        public Task<string[]> GetDisplayViewsAsync(WebEOCCredentials credentials, string BoardName)
        {
            return base.Channel.GetDisplayViewsAsync(credentials, BoardName);
        }

        public string[] GetViewFields(WebEOCCredentials credentials, string BoardName, string ViewName)
        {
            return base.Channel.GetViewFields(credentials, BoardName, ViewName);
        }

        public Task<string[]> GetViewFieldsAsync(WebEOCCredentials credentials, string BoardName, string ViewName)
        {
            return base.Channel.GetViewFieldsAsync(credentials, BoardName, ViewName);
        }

        public string[] GetUserNames(WebEOCCredentials credentials)
        {
            return base.Channel.GetUserNames(credentials);
        }

        public Task<string[]> GetUserNamesAsync(WebEOCCredentials credentials)
        {
            return base.Channel.GetUserNamesAsync(credentials);
        }

        public WebEOCUser GetUser(WebEOCCredentials credentials, string userName)
        {
            return base.Channel.GetUser(credentials, userName);
        }

        public Task<WebEOCUser> GetUserAsync(WebEOCCredentials credentials, string userName)
        {
            return base.Channel.GetUserAsync(credentials, userName);
        }

        public void EditUser(WebEOCCredentials credentials, WebEOCUser webeocUser)
        {
            base.Channel.EditUser(credentials, webeocUser);
        }

        public Task EditUserAsync(WebEOCCredentials credentials, WebEOCUser webeocUser)
        {
            return base.Channel.EditUserAsync(credentials, webeocUser);
        }

        public string[] GetGroupNames(WebEOCCredentials credentials)
        {
            return base.Channel.GetGroupNames(credentials);
        }

        public Task<string[]> GetGroupNamesAsync(WebEOCCredentials credentials)
        {
            return base.Channel.GetGroupNamesAsync(credentials);
        }

        public WebEOCGroup GetGroup(WebEOCCredentials credentials, string groupName)
        {
            return base.Channel.GetGroup(credentials, groupName);
        }

        public Task<WebEOCGroup> GetGroupAsync(WebEOCCredentials credentials, string groupName)
        {
            return base.Channel.GetGroupAsync(credentials, groupName);
        }

        public void AddGroup(WebEOCCredentials credentials, WebEOCGroup groupToAdd)
        {
            base.Channel.AddGroup(credentials, groupToAdd);
        }

        public Task AddGroupAsync(WebEOCCredentials credentials, WebEOCGroup groupToAdd)
        {
            return base.Channel.AddGroupAsync(credentials, groupToAdd);
        }

        public void EditGroup(WebEOCCredentials credentials, WebEOCGroup groupToEdit)
        {
            base.Channel.EditGroup(credentials, groupToEdit);
        }

        public Task EditGroupAsync(WebEOCCredentials credentials, WebEOCGroup groupToEdit)
        {
            return base.Channel.EditGroupAsync(credentials, groupToEdit);
        }

        public void DeleteGroup(WebEOCCredentials credentials, string groupNameToDelete)
        {
            base.Channel.DeleteGroup(credentials, groupNameToDelete);
        }

        public Task DeleteGroupAsync(WebEOCCredentials credentials, string groupNameToDelete)
        {
            return base.Channel.DeleteGroupAsync(credentials, groupNameToDelete);
        }

        public int AddData(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData)
        {
            return base.Channel.AddData(credentials, BoardName, InputViewName, XmlData);
        }

        public Task<int> AddDataAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData)
        {
            return Task.Run(() => base.Channel.AddData(credentials, BoardName, InputViewName, XmlData));
        }

        public int UpdateData(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, int DataId)
        {
            return base.Channel.UpdateData(credentials, BoardName, InputViewName, XmlData, DataId);
        }

        public Task<int> UpdateDataAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, int DataId)
        {
            return Task.Run(() => base.Channel.UpdateData(credentials, BoardName, InputViewName, XmlData, DataId));
        }

        public int[] UpdateDataBatch(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData)
        {
            return base.Channel.UpdateDataBatch(credentials, BoardName, InputViewName, XmlData);
        }

        public Task<int[]> UpdateDataBatchAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData)
        {
            return base.Channel.UpdateDataBatchAsync(credentials, BoardName, InputViewName, XmlData);
        }

        public int AddRelatedData(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, string RelatedTable, int RelatedDataId)
        {
            return base.Channel.AddRelatedData(credentials, BoardName, InputViewName, XmlData, RelatedTable, RelatedDataId);
        }

        public Task<int> AddRelatedDataAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, string RelatedTable, int RelatedDataId)
        {
            return Task.Run(() => base.Channel.AddRelatedData(credentials, BoardName, InputViewName, XmlData, RelatedTable, RelatedDataId));
        }

        public int UpdateRelatedData(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, string RelatedTable, int RelatedDataId, int DataId)
        {
            return base.Channel.UpdateRelatedData(credentials, BoardName, InputViewName, XmlData, RelatedTable, RelatedDataId, DataId);
        }

        public Task<int> UpdateRelatedDataAsync(WebEOCCredentials credentials, string BoardName, string InputViewName, string XmlData, string RelatedTable, int RelatedDataId, int DataId)
        {
            return Task.Run(() => base.Channel.UpdateRelatedData(credentials, BoardName, InputViewName, XmlData, RelatedTable, RelatedDataId, DataId));
        }

        public FileAttachment GetAttachment(WebEOCCredentials credentials, string boardName, string displayViewName, string attachmentFieldName, int dataId)
        {
            return base.Channel.GetAttachment(credentials, boardName, displayViewName, attachmentFieldName, dataId);
        }

        public Task<FileAttachment> GetAttachmentAsync(WebEOCCredentials credentials, string boardName, string displayViewName, string attachmentFieldName, int dataId)
        {
            return base.Channel.GetAttachmentAsync(credentials, boardName, displayViewName, attachmentFieldName, dataId);
        }

        public string GetData(WebEOCCredentials credentials, string BoardName, string DisplayViewName)
        {
            return base.Channel.GetData(credentials, BoardName, DisplayViewName);
        }

        public Task<string> GetDataAsync(WebEOCCredentials credentials, string BoardName, string DisplayViewName)
        {
            return base.Channel.GetDataAsync(credentials, BoardName, DisplayViewName);
        }

        public string GetFilteredData(WebEOCCredentials credentials, string BoardName, string DisplayViewName, string[] ViewFilterNames, string XmlUserFilter)
        {
            return base.Channel.GetFilteredData(credentials, BoardName, DisplayViewName, ViewFilterNames, XmlUserFilter);
        }

        public Task<string> GetFilteredDataAsync(WebEOCCredentials credentials, string BoardName, string DisplayViewName, string[] ViewFilterNames, string XmlUserFilter)
        {
            return Task.Run(() => base.Channel.GetFilteredData(credentials, BoardName, DisplayViewName, ViewFilterNames, XmlUserFilter));
        }

        public string GetFilteredDataV2(WebEOCCredentials credentials, string BoardName, string DisplayViewName, string[] ViewFilterNames, string XmlUserFilter, CustomFilter CustomFilter)
        {
            return base.Channel.GetFilteredDataV2(credentials, BoardName, DisplayViewName, ViewFilterNames, XmlUserFilter, CustomFilter);
        }

        public Task<string> GetFilteredDataV2Async(WebEOCCredentials credentials, string BoardName, string DisplayViewName, string[] ViewFilterNames, string XmlUserFilter, CustomFilter CustomFilter)
        {
            return base.Channel.GetFilteredDataV2Async(credentials, BoardName, DisplayViewName, ViewFilterNames, XmlUserFilter, CustomFilter);
        }

        public string GetUpdatedData(WebEOCCredentials credentials, string BoardName, string DisplayViewName, DateTime UpdatedTime)
        {
            return base.Channel.GetUpdatedData(credentials, BoardName, DisplayViewName, UpdatedTime);
        }

        public Task<string> GetUpdatedDataAsync(WebEOCCredentials credentials, string BoardName, string DisplayViewName, DateTime UpdatedTime)
        {
            return base.Channel.GetUpdatedDataAsync(credentials, BoardName, DisplayViewName, UpdatedTime);
        }

        public string GetDataByDataId(WebEOCCredentials credentials, string BoardName, string DisplayViewName, int DataId)
        {
            return base.Channel.GetDataByDataId(credentials, BoardName, DisplayViewName, DataId);
        }

        public Task<string> GetDataByDataIdAsync(WebEOCCredentials credentials, string BoardName, string DisplayViewName, int DataId)
        {
            return Task.Run(() => base.Channel.GetDataByDataId(credentials, BoardName, DisplayViewName, DataId));
        }

        public string Ping(WebEOCCredentials credentials)
        {
            return base.Channel.Ping(credentials);
        }

        public Task<string> PingAsync(WebEOCCredentials credentials)
        {
            return Task.Run(() => base.Channel.Ping(credentials));
        }

        public void PostStandardData(WebEOCCredentials credentials, string XmlStandardData)
        {
            base.Channel.PostStandardData(credentials, XmlStandardData);
        }

        public Task PostStandardDataAsync(WebEOCCredentials credentials, string XmlStandardData)
        {
            return base.Channel.PostStandardDataAsync(credentials, XmlStandardData);
        }

        public string[] GetIncidents(WebEOCCredentials credentials)
        {
            return base.Channel.GetIncidents(credentials);
        }

        public Task<string[]> GetIncidentsAsync(WebEOCCredentials credentials)
        {
            return base.Channel.GetIncidentsAsync(credentials);
        }

        public void AddIncident(WebEOCCredentials credentials, string IncidentName, DateTime IncidentDateTime, bool Default)
        {
            base.Channel.AddIncident(credentials, IncidentName, IncidentDateTime, Default);
        }

        public Task AddIncidentAsync(WebEOCCredentials credentials, string IncidentName, DateTime IncidentDateTime, bool Default)
        {
            return base.Channel.AddIncidentAsync(credentials, IncidentName, IncidentDateTime, Default);
        }

        public DataTable GetLists(WebEOCCredentials credentials)
        {
            return base.Channel.GetLists(credentials);
        }

        public Task<DataTable> GetListsAsync(WebEOCCredentials credentials)
        {
            return base.Channel.GetListsAsync(credentials);
        }

        public DataTable GetListItems(WebEOCCredentials credentials, int listId)
        {
            return base.Channel.GetListItems(credentials, listId);
        }

        public Task<DataTable> GetListItemsAsync(WebEOCCredentials credentials, int listId)
        {
            return base.Channel.GetListItemsAsync(credentials, listId);
        }

        public DataTable GetListItemsByListName(WebEOCCredentials credentials, string listName)
        {
            return base.Channel.GetListItemsByListName(credentials, listName);
        }

        public Task<DataTable> GetListItemsByListNameAsync(WebEOCCredentials credentials, string listName)
        {
            return base.Channel.GetListItemsByListNameAsync(credentials, listName);
        }

        public int SaveList(WebEOCCredentials credentials, int listId, string listName)
        {
            return base.Channel.SaveList(credentials, listId, listName);
        }

        public Task<int> SaveListAsync(WebEOCCredentials credentials, int listId, string listName)
        {
            return base.Channel.SaveListAsync(credentials, listId, listName);
        }

        public void DeleteList(WebEOCCredentials credentials, int listId)
        {
            base.Channel.DeleteList(credentials, listId);
        }

        public Task DeleteListAsync(WebEOCCredentials credentials, int listId)
        {
            return base.Channel.DeleteListAsync(credentials, listId);
        }

        public int SaveListItem(WebEOCCredentials credentials, int listId, int listItemId, string listItemName, string listItemColor)
        {
            return base.Channel.SaveListItem(credentials, listId, listItemId, listItemName, listItemColor);
        }

        public Task<int> SaveListItemAsync(WebEOCCredentials credentials, int listId, int listItemId, string listItemName, string listItemColor)
        {
            return base.Channel.SaveListItemAsync(credentials, listId, listItemId, listItemName, listItemColor);
        }

        public void DeleteListItem(WebEOCCredentials credentials, int listItemId)
        {
            base.Channel.DeleteListItem(credentials, listItemId);
        }

        public Task DeleteListItemAsync(WebEOCCredentials credentials, int listItemId)
        {
            return base.Channel.DeleteListItemAsync(credentials, listItemId);
        }
    }
}
