/*
 * Defines the enums and constants the model layer shares: audit log events with their message
 * templates, operation kinds, setting keys and related constants, definition update choices, and
 * the record kinds listed by WebEocType. Each CustomLogEvent member points at CustomOperationType
 * through the int cast in its Event attribute's OperationId, so the two enums are linked only by
 * numeric value. CustomSettings names setting keys, while CustomSettingDefaults holds constants
 * whose names match some of those keys; nothing but the shared member names ties the two together.
 */
using System.ComponentModel;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Event ids run from 100 to 133 with no gaps. Each member's Event attribute fixes a log level,
    /// an operation id, a display name and a message template. Only ApiAuthenticationFailure is
    /// logged at Warning, and every other member is Information. Templates read {Timestamp},
    /// {UserFullName}, {TargetKeys}, and either the whole {EventData} or positions such as
    /// {EventData[2]}, so whoever raises an event must supply EventData in the order that event's
    /// template reads it.
    /// </summary>
    public enum CustomLogEvent
    {
        //Backup
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.BackupRestore, Name = "Created backup", Message = "{Timestamp} - User '{UserFullName}' created backup '{EventData}'")]
        CreateBackup = 100,
        /// <summary>
        /// The three backup events are the only ones that name a user through {UserFullName} and
        /// use OperationId BackupRestore (100); each reads EventData whole rather than by index.
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.BackupRestore, Name = "Updated backup", Message = "{Timestamp} - User '{UserFullName}' updated backup '{EventData}'")]
        UpdateBackup = 101,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.BackupRestore, Name = "Deleted backup", Message = "{Timestamp} - User '{UserFullName}' deleted backup '{EventData}'")]
        DeleteBackup = 102,

        //API
        [Event(EventType = LogEventType.Warning, OperationId = (int)CustomOperationType.Read, Name = "API - Authentication failure", Message = "{Timestamp} - System '{EventData[0]}' failed to authenticate with API user: {EventData[1]}")]
        ApiAuthenticationFailure = 103,
        /// <summary>
        /// Single-item requests name their target through {TargetKeys} instead of an EventData
        /// position, so EventData[0], the calling system, is the only position this template reads.
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Get instance", Message = "{Timestamp} - System '{EventData[0]}' requested instance: {TargetKeys}")]
        ApiV1GetInstance = 104,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Get organizations", Message = "{Timestamp} - System '{EventData[0]}' requested authorized organizations")]
        ApiV1GetOrgs = 105,

        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Get resource headers", Message = "{Timestamp} - System '{EventData[0]}' requested resource headers: {EventData[1]}")]
        ApiV1GetResourceHeaders = 106,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Get organization resource headers", Message = "{Timestamp} - System '{EventData[0]}' requested organization '{EventData[1]}' resource headers: {EventData[2]}")]
        ApiV1GetOrgResourceHeaders = 107,
        /// <summary>
        /// Search templates end with two positions joined by "; ", so a search event reads three
        /// values: the system at [0], the query at [1] and the text printed after the semicolon at
        /// [2].
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Search resource headers", Message = "{Timestamp} - System '{EventData[0]}' searched resource headers with query: {EventData[1]}; {EventData[2]}")]
        ApiV1SearchResourceHeaders = 108,
        /// <summary>
        /// The organization variants put the organization at EventData[1] and move the query pair
        /// to [2] and [3], so they read four values. Passing the argument list of
        /// ApiV1SearchResourceHeaders here would shift every field by one.
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Search organization resource headers", Message = "{Timestamp} - System '{EventData[0]}' searched organization '{EventData[1]}' resource headers with query: {EventData[2]}; {EventData[3]}")]
        ApiV1SearchOrgResourceHeaders = 109,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Search resource headers with advanced query", Message = "{Timestamp} - System '{EventData[0]}' searched resource headers with advanced query: {EventData[1]}; {EventData[2]}")]
        ApiV1SearchAdvancedResourceHeaders = 110,

        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Get resources", Message = "{Timestamp} - System '{EventData[0]}' requested resources: {EventData[1]}")]
        ApiV1GetResources = 111,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Get organization resources", Message = "{Timestamp} - System '{EventData[0]}' requested organization '{EventData[1]}' resources: {EventData[2]}")]
        ApiV1GetOrgResources = 112,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Search resources", Message = "{Timestamp} - System '{EventData[0]}' searched resources with query: {EventData[1]}; {EventData[2]}")]
        ApiV1SearchResources = 113,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Search organization resources", Message = "{Timestamp} - System '{EventData[0]}' searched organization '{EventData[1]}' resources with query: {EventData[2]}; {EventData[3]}")]
        ApiV1SearchOrgResources = 114,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Search resources with advanced query", Message = "{Timestamp} - System '{EventData[0]}' searched resources with advanced query: {EventData[1]}; {EventData[2]}")]
        ApiV1SearchAdvancedResources = 115,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Get resource", Message = "{Timestamp} - System '{EventData[0]}' requested resource: {TargetKeys}")]
        ApiV1GetResource = 116,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V1 - Get resource definition", Message = "{Timestamp} - System '{EventData[0]}' requested resource definition: {TargetKeys}")]
        ApiV1GetResourceDefinition = 117,

        //WebEOC
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "Sent WebEOC data", Message = "{Timestamp} - Sent data from organization(s): {EventData}")]
        WebEocSentData = 118,
        /// <summary>
        /// The template reads no EventData, only {Timestamp}.
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "Purged WebEOC data", Message = "{Timestamp} - Purged this instance's data from WebEOC")]
        WebEocPurgedData = 119,

        //API V2
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Get instance", Message = "{Timestamp} - System '{EventData[0]}' requested instance: {TargetKeys}")]
        ApiV2GetInstance = 120,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Get organizations", Message = "{Timestamp} - System '{EventData[0]}' requested authorized organizations")]
        ApiV2GetOrgs = 121,

        /// <summary>
        /// From here on, the V2 display names also contain {EventData[1]}, so the name itself
        /// changes with the word passed at that position. The V1 names above are fixed text.
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Get {EventData[1]} headers", Message = "{Timestamp} - System '{EventData[0]}' requested {EventData[1]} headers: {EventData[2]}")]
        ApiV2GetAssetHeaders = 122,
        /// <summary>
        /// Unlike V1, the V2 organization events keep the kind word at [1] and place the
        /// organization at [2].
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Get organization {EventData[1]} headers", Message = "{Timestamp} - System '{EventData[0]}' requested organization '{EventData[2]}' {EventData[1]} headers: {EventData[3]}")]
        ApiV2GetOrgAssetHeaders = 123,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Search {EventData[1]} headers", Message = "{Timestamp} - System '{EventData[0]}' searched {EventData[1]} headers with query: {EventData[2]}; {EventData[3]}")]
        ApiV2SearchAssetHeaders = 124,
        /// <summary>
        /// This template and ApiV2SearchOrgAssets read five positions, the most in the enum: [0]
        /// system, [1] kind word, [2] organization, [3] query and [4] the trailing text.
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Search organization {EventData[1]} headers", Message = "{Timestamp} - System '{EventData[0]}' searched organization '{EventData[2]}' {EventData[1]} headers with query: {EventData[3]}; {EventData[4]}")]
        ApiV2SearchOrgAssetHeaders = 125,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Search {EventData[1]} headers with advanced query", Message = "{Timestamp} - System '{EventData[0]}' searched {EventData[1]} headers with advanced query: {EventData[2]}; {EventData[3]}")]
        ApiV2SearchAdvancedAssetHeaders = 126,

        /// <summary>
        /// The template appends a literal "s" to EventData[1], so a kind word of "resource" prints
        /// as "resources" and a word that is already plural would gain a second s.
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Get {EventData[1]}s", Message = "{Timestamp} - System '{EventData[0]}' requested {EventData[1]}s: {EventData[2]}")]
        ApiV2GetAssets = 127,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Get organization {EventData[1]}s", Message = "{Timestamp} - System '{EventData[0]}' requested organization '{EventData[2]}' {EventData[1]}s: {EventData[3]}")]
        ApiV2GetOrgAssets = 128,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Search {EventData[1]}s", Message = "{Timestamp} - System '{EventData[0]}' searched {EventData[1]}s with query: {EventData[2]}; {EventData[3]}")]
        ApiV2SearchAssets = 129,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Search organization {EventData[1]}s", Message = "{Timestamp} - System '{EventData[0]}' searched organization '{EventData[2]}' {EventData[1]}s with query: {EventData[3]}; {EventData[4]}")]
        ApiV2SearchOrgAssets = 130,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Search {EventData[1]}s with advanced query", Message = "{Timestamp} - System '{EventData[0]}' searched {EventData[1]}s with advanced query: {EventData[2]}; {EventData[3]}")]
        ApiV2SearchAdvancedAssets = 131,

        /// <summary>
        /// The single-asset V2 events read the kind word at [1] and take the target from
        /// {TargetKeys}.
        /// </summary>
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Get {EventData[1]}", Message = "{Timestamp} - System '{EventData[0]}' requested {EventData[1]}: {TargetKeys}")]
        ApiV2GetAsset = 132,
        [Event(EventType = LogEventType.Information, OperationId = (int)CustomOperationType.Read, Name = "API V2 - Get {EventData[1]} definition", Message = "{Timestamp} - System '{EventData[0]}' requested {EventData[1]} definition: {TargetKeys}")]
        ApiV2GetAssetDefinition = 133,
    }

    /// <summary>
    /// These are the operation ids that CustomLogEvent refers to through OperationId = (int)member.
    /// BackupRestore jumps to 100, so values 6 to 99 belong to no member.
    /// </summary>
    public enum CustomOperationType
    {
        None = 0,
        All = 1,
        Create = 2,
        Read = 3,
        Update = 4,
        Delete = 5,
        [Description("Backup/Restore")]
        BackupRestore = 100,
    }

    /// <summary>
    /// This enum is numbered separately from CustomOperationType. Read is 2 here but 3 there, and
    /// BackupRestore is 5 here but 100 there, so casting a value from one enum to the other changes
    /// its meaning. CreateUpdate has no single counterpart there.
    /// </summary>
    public enum OperationSetType
    {
        None = 0,
        All = 1,
        Read = 2,
        [Description("Create/Update")]
        CreateUpdate = 3,
        Delete = 4,
        [Description("Backup/Restore")]
        BackupRestore = 5
    }

    /// <summary>
    /// Each key has an explicit value from 0 to 23 with no gaps. A new key needs an unused number
    /// such as 24, because two names sharing one number would read as the same key.
    /// </summary>
    public enum CustomSettings
    {
        InstanceName = 0,
        OrgId = 1,
        ApiRoleName = 2,
        UserResetQuestionCount = 3,
        ConnectionString = 4,
        BackupPath = 5,
        BackupExpirationDays = 6,
        MaxAssetCloneCount = 7,
        HubServiceUrl = 8,
        MetricsSendInterval = 9,
        IsDirectoryInfoUpdated = 10,
        ExternalApiRoleName = 11,
        ExternalInstanceUpdateInterval = 12,
        ReleaseCheckInterval = 13,
        IsUpdateAvailable = 14,
        InitialStatusId = 15,
        PublishStatusId = 16,
        ObsoleteStatusId = 17,
        IsDefinitionServiceAvailable = 18,
        DefinitionServiceUrl = 19,
        DefinitionServiceRefreshInterval = 20,
        DefinitionResourceViewUrl = 21,
        DefinitionPositionViewUrl = 22,
        WebEocSendInterval = 23
    }

    /// <summary>
    /// Some of these constants match a CustomSettings key by name. Keys such as OrgId,
    /// ConnectionString, HubServiceUrl and the three status ids have no constant here, and
    /// LocalInstanceId and LocalInstanceName have no matching key.
    /// </summary>
    public static class CustomSettingDefaults
    {
        public const int LocalInstanceId = 1;
        public const string LocalInstanceName = "(Local)";
        public const string InstanceName = "[Instance Name]";
        public const string ApiRoleName = "API";
        public const int UserResetQuestionCount = 3;
        /// <summary>
        /// Verbatim literal, so each backslash is kept as a path separator and not read as an
        /// escape.
        /// </summary>
        public const string BackupPath = @"~\App_Data\Backups";
        public const int BackupExpirationDays = 90;
        /// <summary>
        /// Shares its name with CustomSettings.MaxAssetCloneCount. IAssetService exposes
        /// GetMaxCloneCount alongside Clone overloads that take a count.
        /// </summary>
        public const int MaxAssetCloneCount = 100;
        public const string ExternalApiRoleName = "External IRIS API";
        /// <summary>
        /// The interval constants are double, so they can hold fractions such as 0.5, unlike the
        /// int constants above.
        /// </summary>
        public const double ExternalInstanceUpdateInterval = 72;
        public const double MetricsSendInterval = 168;
        public const double ReleaseCheckInterval = 4;
        public const double DefinitionServiceRefreshInterval = 2;
        public const double WebEocSendInterval = 8;
    }

    /// <summary>
    /// Values start at 1 and there is no zero member, so default(DefinitionUpdateOption) is 0,
    /// which matches none of the four options. This enum is the value type of the option map passed
    /// to ICombinedDefinitionDownloadService.Download.
    /// </summary>
    public enum DefinitionUpdateOption
    {
        [Description("Add New Definition")]
        Add = 1,
        [Description("Overwrite Local Definition")]
        Overwrite = 2,
        [Description("Remove Obsolete Definition")]
        Remove = 3,
        [Description("Convert Definition to Local Tier")]
        ConvertToLocalTier = 4
    }

    /// <summary>
    /// Values start at 1 with no zero member. Members with multi-word names carry a Description
    /// holding spaced text; single-word members have none.
    /// </summary>
    public enum WebEocType
    {
        Certification = 1,
        Contact = 2,
        [Description("Contact Group")]
        ContactGroup = 3,
        Contract = 4,
        [Description("Custom Attribute Value")]
        CustomAttributeValue = 5,
        Resource = 6,
        [Description("Resource Certification")]
        ResourceCertification = 7,
        [Description("Resource Contact")]
        ResourceContact = 8,
        [Description("Resource Contact Group")]
        ResourceContactGroup = 9,
        [Description("Resource Contact Group Contact")]
        ResourceContactGroupContact = 10,
        [Description("Resource Contract")]
        ResourceContract = 11,
        [Description("Resource Custom Attribute Value")]
        ResourceCustomAttributeValue = 12,
        /// <summary>
        /// ResourceLink (14) is declared before ResourceDefinitionCoreCapability (13).
        /// Enum.GetValues lists members by value, so it returns 13 before 14.
        /// </summary>
        [Description("Resource Link")]
        ResourceLink = 14,
        [Description("Resource Definition Core Capability")]
        ResourceDefinitionCoreCapability = 13
    }
}
