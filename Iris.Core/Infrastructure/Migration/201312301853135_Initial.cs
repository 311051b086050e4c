/*
 * Builds the first database schema for an Entity Framework 6 code-first model. Up creates 37
 * tables, each keyed by a database-generated Id, and Down drops the same 37 in exactly the reverse
 * order. The migrations runner uses the three IMigrationMetadata members to order this migration,
 * record it in the migration history table, and keep the model snapshot (Target) that the next
 * scaffolded migration is compared against. Tables refer to each other only through plain integer
 * columns such as RoleID or EcOrderID. No foreign keys, unique constraints or extra indexes are
 * declared, so the database itself checks none of those links.
 */
namespace Iris.Core.Infrastructure.Migration
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Loads the embedded resource set whose base name is this class's full name, from this
        /// class's assembly. Target reads the "Target" entry from it, so the resource file must be
        /// kept next to this class when the class is moved or renamed.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(Initial));
        
        /// <summary>
        /// The runner orders migrations by this Id and stores it in the history table once Up has
        /// run. If the string changes, an existing database no longer matches it, and the runner
        /// treats this migration as not yet applied.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201312301853135_Initial"; }
        }
        
        /// <summary>
        /// Null means there is no earlier model snapshot to start from. That holds only for the
        /// first migration in a chain.
        /// </summary>
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        /// <summary>
        /// Returns the serialized model snapshot stored in the resource file as a string.
        /// ResourceManager.GetString returns null if no entry with this name exists.
        /// </summary>
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        /// <summary>
        /// Any column whose nullable argument is left out is nullable. A string with no maxLength
        /// becomes an unbounded column (nvarchar(max) on SQL Server). Table names carry no schema,
        /// so they land in the default schema.
        /// </summary>
        public override void Up()
        {
            // CreatedBy and UpdatedBy are nullable ints, while CreatedAt and UpdatedAt are both
            // required. So every insert must supply UpdatedAt, even for a row that has never been
            // updated. Many tables below repeat this set of four columns.
            CreateTable(
                "AuthRole",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Text = c.String(nullable: false, maxLength: 50),
                        System = c.String(maxLength: 20),
                        Description = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // RoleID and OperationID are plain required ints. Nothing here stops a pair from
            // pointing at a missing row, or the same pair from being stored twice.
            CreateTable(
                "AuthRoleOperation",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RoleID = c.Int(nullable: false),
                        OperationID = c.Int(nullable: false),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Isolated and IsolatedBy are both non-nullable, so no user row can be inserted
            // without values for them. IsDeleted is a required flag kept on the row, and Code is
            // capped at 10 characters.
            CreateTable(
                "AuthUser",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Code = c.String(nullable: false, maxLength: 10),
                        Name = c.String(nullable: false, maxLength: 100),
                        Lang = c.String(maxLength: 10),
                        Status = c.String(nullable: false, maxLength: 50),
                        DefaultRole = c.Int(nullable: false),
                        Isolated = c.DateTime(nullable: false),
                        IsolatedBy = c.Int(nullable: false),
                        Remark = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Pairs UserID with RoleID in the same way AuthRoleOperation pairs roles with
            // operations, adding an optional Remark of up to 1000 characters. No uniqueness is
            // enforced on the pair.
            CreateTable(
                "AuthUserRole",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        UserID = c.Int(nullable: false),
                        RoleID = c.Int(nullable: false),
                        Remark = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Grouping, Code and Value are all required, with Value allowing up to 500 characters.
            // Unlike most tables, it has no created or updated columns.
            CreateTable(
                "SystemDetailsConfig",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Grouping = c.String(nullable: false, maxLength: 100),
                        Code = c.String(nullable: false, maxLength: 50),
                        Value = c.String(nullable: false, maxLength: 500),
                        Editable = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The Eng tables use their own audit pattern. Creator and Modifier are strings of up
            // to 50 characters rather than int ids, and ModifiedAt is nullable. DataVersion is a
            // required plain int, not a rowversion, so the database never changes it on its own.
            CreateTable(
                "EngJob",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Code = c.String(nullable: false, maxLength: 20),
                        Name = c.String(nullable: false, maxLength: 100),
                        InVenue = c.Boolean(nullable: false),
                        Status = c.String(maxLength: 10),
                        Description = c.String(maxLength: 4000),
                        Creator = c.String(nullable: false, maxLength: 50),
                        CreatedAt = c.DateTime(nullable: false),
                        Modifier = c.String(maxLength: 50),
                        ModifiedAt = c.DateTime(),
                        DataVersion = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // JobID holds an EngJob Id by value only. Deleting a job leaves its environment rows
            // in place unless application code removes them.
            CreateTable(
                "EngJobEnv",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        JobID = c.Int(nullable: false),
                        EnvName = c.String(nullable: false, maxLength: 50),
                        Description = c.String(maxLength: 1000),
                        Creator = c.String(nullable: false, maxLength: 50),
                        CreatedAt = c.DateTime(nullable: false),
                        Modifier = c.String(maxLength: 50),
                        ModifiedAt = c.DateTime(),
                        DataVersion = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // EnvID, ServerID and Function are required. ParentID is nullable, so a row may have
            // no parent. SoftwareInfo and Description allow 4000 characters, and Virtual is a
            // required flag.
            CreateTable(
                "EngJobEnvServer",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        EnvID = c.Int(nullable: false),
                        ServerID = c.Int(nullable: false),
                        Function = c.String(nullable: false, maxLength: 200),
                        HardwareInfo = c.String(maxLength: 1000),
                        OperatingSystemInfo = c.String(maxLength: 1000),
                        SoftwareInfo = c.String(maxLength: 4000),
                        Description = c.String(maxLength: 4000),
                        Virtual = c.Boolean(nullable: false),
                        ParentID = c.Int(),
                        AdminAccount = c.String(maxLength: 50),
                        AdminPassword = c.String(maxLength: 50),
                        RdpAccount = c.String(maxLength: 50),
                        RdpPassword = c.String(maxLength: 50),
                        Creator = c.String(nullable: false, maxLength: 50),
                        CreatedAt = c.DateTime(nullable: false),
                        Modifier = c.String(maxLength: 50),
                        ModifiedAt = c.DateTime(),
                        DataVersion = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each row stores one IP string of up to 100 characters. A server with several
            // addresses is therefore held as several rows sharing one JobEnvServerID.
            CreateTable(
                "EngJobEnvServerIP",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        JobEnvServerID = c.Int(nullable: false),
                        IP = c.String(nullable: false, maxLength: 100),
                    })
                .PrimaryKey(t => t.Id);
            
            // Length is a long (bigint), so sizes above 2,147,483,647 fit here, unlike
            // SysAttachment.FileSize. Name is limited to 50 characters, and Md5 and FileUUID are
            // optional.
            CreateTable(
                "EngJobFile",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        JobID = c.Int(nullable: false),
                        Name = c.String(nullable: false, maxLength: 50),
                        IsPackage = c.Boolean(nullable: false),
                        Md5 = c.String(maxLength: 50),
                        Type = c.String(nullable: false, maxLength: 50),
                        Length = c.Long(nullable: false),
                        Description = c.String(maxLength: 1000),
                        FileUUID = c.String(maxLength: 64),
                    })
                .PrimaryKey(t => t.Id);
            
            // Code is capped at 10 characters, the same width as SysRelatedModule.ParentModuleCode
            // and SysAttachmentCatalog.ModuleCode. A code stored there always fits here. Every
            // column except Description and the audit ids is required.
            CreateTable(
                "SysModule",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Code = c.String(nullable: false, maxLength: 10),
                        Text = c.String(nullable: false, maxLength: 30),
                        ApplicationCode = c.String(nullable: false, maxLength: 20),
                        Icon = c.String(nullable: false, maxLength: 50),
                        Background = c.String(nullable: false, maxLength: 50),
                        Menu = c.String(nullable: false, maxLength: 100),
                        Description = c.String(maxLength: 300),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // ParentName is the only string here without a maxLength, so it becomes an unbounded
            // column. This table keeps no audit columns.
            CreateTable(
                "SysOperation",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Code = c.String(nullable: false, maxLength: 10),
                        Name = c.String(nullable: false, maxLength: 50),
                        Text = c.String(maxLength: 50),
                        Description = c.String(maxLength: 100),
                        ClassModel = c.String(maxLength: 20),
                        ClassList = c.String(maxLength: 20),
                        ClassExecute = c.String(maxLength: 20),
                        IsDropDown = c.Boolean(nullable: false),
                        ParentName = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Every column apart from Id is optional, so a row may hold nothing but its key.
            CreateTable(
                "SysRelatedModule",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Code = c.String(maxLength: 20),
                        Name = c.String(maxLength: 50),
                        Text = c.String(maxLength: 50),
                        ParentModuleCode = c.String(maxLength: 10),
                    })
                .PrimaryKey(t => t.Id);
            
            // Longitude and Latitude are nullable doubles, so an area may have no coordinates.
            // ParentAreaID is nullable too, so an area may have no parent. IndexNo is optional
            // here but required in several later tables.
            CreateTable(
                "SysArea",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Text = c.String(nullable: false, maxLength: 30),
                        AreaType = c.String(nullable: false, maxLength: 10),
                        IndexNo = c.Int(),
                        Longitude = c.Double(),
                        Latitude = c.Double(),
                        ParentAreaID = c.Int(),
                        Enable = c.Boolean(nullable: false),
                        Description = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // FileSize is an int, so the largest size it can hold is 2,147,483,647 bytes.
            // FileTimestamp is text of up to 20 characters, not a date column. There is a required
            // Creator name and CreatedAt but no update columns.
            CreateTable(
                "SysAttachment",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AppID = c.Int(nullable: false),
                        FileName = c.String(nullable: false, maxLength: 500),
                        FileUUID = c.String(maxLength: 64),
                        FileVersionCode = c.String(nullable: false, maxLength: 20),
                        FileSize = c.Int(nullable: false),
                        FileType = c.String(maxLength: 50),
                        Synced = c.Boolean(nullable: false),
                        FileTimestamp = c.String(maxLength: 20),
                        FileDownload = c.Boolean(nullable: false),
                        Creator = c.String(nullable: false, maxLength: 50),
                        CreatedAt = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // AttachmentID, AppCategory, AppID and ModuleCode are required. The seven ids from
            // GroupID to WorkActivityID are each nullable, and nothing in the schema requires any
            // particular one of them to be set.
            CreateTable(
                "SysAttachmentCatalog",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AttachmentID = c.Int(nullable: false),
                        GroupCategory = c.String(maxLength: 10),
                        AppCategory = c.String(nullable: false, maxLength: 10),
                        AppID = c.Int(nullable: false),
                        ModuleCode = c.String(nullable: false, maxLength: 10),
                        GroupID = c.Int(),
                        InvestmentSurveyID = c.Int(),
                        TrialMonitoringID = c.Int(),
                        TrialProcessID = c.Int(),
                        TrialResultID = c.Int(),
                        RevisitID = c.Int(),
                        WorkActivityID = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Name, BuzUuid, Status, Process and Token are required. BuzUuid allows 64 characters
            // and Token 200, while ServerKey is optional.
            CreateTable(
                "SysBuz",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 100),
                        BuzUuid = c.String(nullable: false, maxLength: 64),
                        Status = c.String(nullable: false, maxLength: 20),
                        Description = c.String(maxLength: 1000),
                        Process = c.String(nullable: false, maxLength: 20),
                        ServerKey = c.String(maxLength: 200),
                        Token = c.String(nullable: false, maxLength: 200),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // The only table with a bigint identity key, so its Ids can grow past 2,147,483,647.
            // DataKey and DataValue have no length limit. On SQL Server, that makes them too wide
            // to be index key columns.
            CreateTable(
                "SysCacheInfo",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        DataCategory = c.String(nullable: false, maxLength: 50),
                        DataKey = c.String(nullable: false),
                        DataValue = c.String(nullable: false),
                        StorageMode = c.String(nullable: false, maxLength: 20),
                        FullType = c.String(nullable: false, maxLength: 1000),
                        ObjUUID = c.String(nullable: false, maxLength: 64),
                        VersionCode = c.Int(nullable: false),
                        Description = c.String(maxLength: 500),
                        GroupBy = c.Int(nullable: false),
                        JsonDBKeys = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        UpdatedAt = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Country is limited to 2 characters, and Abbr and Symbol to 5 each. Longer values are
            // rejected on insert.
            CreateTable(
                "SysCoin",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 30),
                        Country = c.String(nullable: false, maxLength: 2),
                        Abbr = c.String(nullable: false, maxLength: 5),
                        Symbol = c.String(nullable: false, maxLength: 5),
                        Description = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Year is a required 4-character string, not a number. The seven price columns are
            // required doubles, stored as binary floating point rather than as exact decimals like
            // the decimal columns used elsewhere.
            CreateTable(
                "SysCoinExchangeRate",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Year = c.String(nullable: false, maxLength: 4),
                        Open = c.Double(nullable: false),
                        Settle = c.Double(nullable: false),
                        Highest = c.Double(nullable: false),
                        Lowest = c.Double(nullable: false),
                        BuyPrice = c.Double(nullable: false),
                        SalePrice = c.Double(nullable: false),
                        TransactionPrice = c.Double(nullable: false),
                        CoinID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Code, Name and ShortName are required, with Code capped at 10 characters. Company
            // and Address may each hold up to 1000 characters.
            CreateTable(
                "SysCompany",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Code = c.String(nullable: false, maxLength: 10),
                        Name = c.String(nullable: false, maxLength: 100),
                        ShortName = c.String(nullable: false, maxLength: 20),
                        Description = c.String(maxLength: 1000),
                        Company = c.String(maxLength: 1000),
                        Address = c.String(maxLength: 1000),
                        Telephone = c.String(maxLength: 100),
                        Email = c.String(maxLength: 100),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Name, ShortName, IndexNo, Company, Code, DepartmentType and Enable are required.
            // ParentID is nullable, so a department may be stored with no parent.
            CreateTable(
                "SysCompanyDepartment",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        ShortName = c.String(nullable: false, maxLength: 50),
                        IndexNo = c.Int(nullable: false),
                        Company = c.String(nullable: false, maxLength: 500),
                        Address = c.String(maxLength: 500),
                        Telephone = c.String(maxLength: 100),
                        Email = c.String(maxLength: 100),
                        Code = c.String(nullable: false, maxLength: 50),
                        ParentID = c.Int(),
                        DepartmentType = c.String(nullable: false, maxLength: 20),
                        Enable = c.Boolean(nullable: false),
                        Description = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Text allows only 2 characters and Code 3, so any longer value is rejected when the
            // row is written.
            CreateTable(
                "SysCountry",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Text = c.String(nullable: false, maxLength: 2),
                        Code = c.String(nullable: false, maxLength: 3),
                        Enable = c.Boolean(nullable: false),
                        Description = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Editable is a nullable boolean here, unlike the required Editable in
            // SystemDetailsConfig, so readers must allow for a null value. Name is the only
            // required string.
            CreateTable(
                "SysDataDictionary",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 30),
                        Text = c.String(maxLength: 50),
                        Code = c.String(maxLength: 30),
                        Value = c.String(maxLength: 50),
                        Editable = c.Boolean(),
                        AccessLevel = c.String(maxLength: 30),
                        Grouping = c.String(maxLength: 30),
                        IsDefault = c.Boolean(nullable: false),
                        Enable = c.Boolean(nullable: false),
                        Description = c.String(maxLength: 255),
                    })
                .PrimaryKey(t => t.Id);
            
            // UnitPrice is decimal(18,2), allowing 16 digits before the point and 2 after. For
            // example, 9999999999999999.99 fits but 10000000000000000 does not. The four Threshold
            // columns are required doubles, and SysEcAttributeConfig repeats them.
            CreateTable(
                "SysEcAttribute",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Text = c.String(nullable: false, maxLength: 100),
                        CompanyCode = c.String(maxLength: 50),
                        IndexNo = c.Int(nullable: false),
                        UnitPrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ThresholdSV1 = c.Double(nullable: false),
                        ThresholdSV2 = c.Double(nullable: false),
                        ThresholdOWL1 = c.Double(nullable: false),
                        ThresholdOWL2 = c.Double(nullable: false),
                        Enable = c.Boolean(nullable: false),
                        IsDefault = c.Boolean(nullable: false),
                        ParentID = c.Int(),
                        Description = c.String(maxLength: 1000),
                        Feature = c.String(maxLength: 1000),
                        Features = c.String(maxLength: 1000),
                        Define = c.String(maxLength: 1000),
                        CoinID = c.Int(),
                        ManagerCheck = c.Boolean(nullable: false),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Stores the same four required threshold doubles as SysEcAttribute, keyed by a
            // required InvestmentSurveyID and with no audit columns.
            CreateTable(
                "SysEcAttributeConfig",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        InvestmentSurveyID = c.Int(nullable: false),
                        ThresholdSV1 = c.Double(nullable: false),
                        ThresholdSV2 = c.Double(nullable: false),
                        ThresholdOWL1 = c.Double(nullable: false),
                        ThresholdOWL2 = c.Double(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Shares the decimal(18,2) UnitPrice and optional CoinID of SysEcAttribute. SpecPrices
            // is free text of up to 1000 characters.
            CreateTable(
                "SysEcType",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 100),
                        CompanyCode = c.String(maxLength: 50),
                        IndexNo = c.Int(nullable: false),
                        UnitPrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Enable = c.Boolean(nullable: false),
                        Description = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                        CoinID = c.Int(),
                        SpecPrices = c.String(maxLength: 1000),
                    })
                .PrimaryKey(t => t.Id);
            
            // The three quantity columns are decimal(18,5), leaving 13 digits before the point, so
            // 1234567890123.12345 is the widest value that fits. Creator and Modifier are ints
            // here, not the name strings of the Eng tables. TerminalPositionIDs is a string of up
            // to 200 characters.
            CreateTable(
                "SysEcOrder",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        TrialProcessID = c.Int(nullable: false),
                        OilLeakageTime = c.DateTime(nullable: false),
                        OilLeakageType = c.String(maxLength: 10),
                        OilLeakageQuantity = c.Decimal(nullable: false, precision: 18, scale: 5),
                        OilSkimmerType = c.String(maxLength: 10),
                        OilSkimmerQuantity = c.Decimal(nullable: false, precision: 18, scale: 5),
                        OilAbsorbentType = c.String(maxLength: 10),
                        OilAbsorbentQuantity = c.Decimal(nullable: false, precision: 18, scale: 5),
                        StartAt = c.DateTime(),
                        EndAt = c.DateTime(),
                        StartPositionID = c.Int(),
                        StartPosition = c.String(nullable: false, maxLength: 200),
                        TerminalPositionIDs = c.String(maxLength: 200),
                        TerminalPositions = c.String(maxLength: 1000),
                        HisStatus = c.String(nullable: false, maxLength: 10),
                        GroupDetail = c.String(nullable: false, maxLength: 50),
                        Status = c.String(nullable: false, maxLength: 10),
                        Description = c.String(maxLength: 1000),
                        Creator = c.Int(nullable: false),
                        Code = c.String(nullable: false, maxLength: 30),
                        CreatedAt = c.DateTime(nullable: false),
                        Modifier = c.Int(),
                        ModifiedAt = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Area and quantity columns are decimal(18,5), while UnitPrice is decimal(18,2) as in
            // SysEcAttribute. NoSpill, OwnSpill and OtherSpill are three separate required
            // booleans, so the schema allows any mix of them to be true. Threshold is a required
            // 20-character string.
            CreateTable(
                "SysEcRecord",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        EcOrderID = c.Int(nullable: false),
                        GroupCategory = c.String(nullable: false, maxLength: 10),
                        ExecuteAt = c.DateTime(nullable: false),
                        InvestmentSurveyID = c.Int(nullable: false),
                        AppSite = c.String(nullable: false, maxLength: 500),
                        ProposalPicture = c.Int(),
                        OilLeakage = c.Decimal(nullable: false, precision: 18, scale: 5),
                        EffectArea = c.Decimal(nullable: false, precision: 18, scale: 5),
                        StartAt = c.DateTime(),
                        EndAt = c.DateTime(),
                        IsOil = c.Boolean(nullable: false),
                        WaterMonitorResult = c.String(maxLength: 20),
                        Area = c.Decimal(nullable: false, precision: 18, scale: 5),
                        OilSkimmerQuantity = c.Decimal(nullable: false, precision: 18, scale: 5),
                        OilAbsorbentQuantity = c.Decimal(nullable: false, precision: 18, scale: 5),
                        SafeGuardArea = c.Decimal(nullable: false, precision: 18, scale: 5),
                        ActiveSafeguardArea = c.Decimal(nullable: false, precision: 18, scale: 5),
                        NoSpill = c.Boolean(nullable: false),
                        OwnSpill = c.Boolean(nullable: false),
                        OtherSpill = c.Boolean(nullable: false),
                        Threshold = c.String(nullable: false, maxLength: 20),
                        Status = c.String(nullable: false, maxLength: 10),
                        Description = c.String(maxLength: 1000),
                        Creator = c.Int(nullable: false),
                        OperateCode = c.String(maxLength: 10),
                        Code = c.String(nullable: false, maxLength: 30),
                        CreatedAt = c.DateTime(nullable: false),
                        Modifier = c.Int(),
                        ModifiedAt = c.DateTime(),
                        FormulaType = c.String(maxLength: 50),
                        UnitPrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CoinID = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // HistoricalData has no maxLength and becomes an unbounded column. TrialResultID and
            // RecordID are nullable, while EcOrderID, Code, Creator and Status are required.
            CreateTable(
                "SysEcRecordGroup",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        EcOrderID = c.Int(nullable: false),
                        TrialResultID = c.Int(),
                        Code = c.String(nullable: false, maxLength: 30),
                        RecordID = c.Int(),
                        OperateCode = c.String(maxLength: 10),
                        Creator = c.Int(nullable: false),
                        CreatedAt = c.DateTime(nullable: false),
                        Modifier = c.Int(),
                        ModifiedAt = c.DateTime(),
                        Status = c.String(nullable: false, maxLength: 10),
                        Formula = c.String(maxLength: 500),
                        HistoricalData = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Property and Params are optional text of up to 1000 characters each. IndexNo, Enable
            // and IsDefault are required.
            CreateTable(
                "SysEcStandard",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        CompanyCode = c.String(maxLength: 50),
                        IndexNo = c.Int(nullable: false),
                        Description = c.String(maxLength: 1000),
                        Enable = c.Boolean(nullable: false),
                        IsDefault = c.Boolean(nullable: false),
                        Property = c.String(maxLength: 1000),
                        Params = c.String(maxLength: 1000),
                        FormulaType = c.String(maxLength: 50),
                        CoinID = c.Int(),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Only InvestmentSurveyID is required, so a row may carry no Property at all.
            CreateTable(
                "SysEcStandardConfig",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        InvestmentSurveyID = c.Int(nullable: false),
                        Property = c.String(maxLength: 1000),
                    })
                .PrimaryKey(t => t.Id);
            
            // Apart from Id, EcStandardID is the only required column. The four flags are nullable
            // booleans, so each can be true, false or null.
            CreateTable(
                "SysEcStandardObject",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        Multiple = c.Boolean(),
                        ArriveScene = c.Boolean(),
                        NeedDalign = c.Boolean(),
                        NeedSpill = c.Boolean(),
                        IndexNo = c.Int(),
                        EcStandardID = c.Int(nullable: false),
                        Formula = c.String(maxLength: 1000),
                    })
                .PrimaryKey(t => t.Id);
            
            // Text, IndexNo and IsDefault are required. Code, Category and Formula are optional.
            CreateTable(
                "SysEcStandardParam",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Text = c.String(nullable: false, maxLength: 50),
                        Code = c.String(maxLength: 50),
                        IndexNo = c.Int(nullable: false),
                        Category = c.String(maxLength: 50),
                        Formula = c.String(maxLength: 1000),
                        IsDefault = c.Boolean(nullable: false),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // HalfQuisitum and Quisitum are decimal(18,6), leaving 12 digits before the point, so
            // 123456789012.123456 is the widest value that fits. Both are required, while CoinID
            // is optional.
            CreateTable(
                "SysEcStandardParamTmpl",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        EcStandardID = c.Int(nullable: false),
                        EcStandardParamID = c.Int(nullable: false),
                        CoinID = c.Int(),
                        HalfQuisitum = c.Decimal(nullable: false, precision: 18, scale: 6),
                        Quisitum = c.Decimal(nullable: false, precision: 18, scale: 6),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // EcID, EcStandardID and EcStandardObjectID are all required plain ints. No
            // combination of them is made unique.
            CreateTable(
                "SysEcStandardTmpl",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        EcID = c.Int(nullable: false),
                        EcStandardID = c.Int(nullable: false),
                        EcStandardObjectID = c.Int(nullable: false),
                        CreatedAt = c.DateTime(nullable: false),
                        CreatedBy = c.Int(),
                        UpdatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Pairs an EcStandardTmplID with an EcStandardParamTmplID. It has no other columns,
            // and no uniqueness is enforced on the pair.
            CreateTable(
                "SysEcStandardTmplWorking",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        EcStandardTmplID = c.Int(nullable: false),
                        EcStandardParamTmplID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        /// <summary>
        /// Drops all 37 tables created by Up, in exactly the reverse of their creation order.
        /// Dropping a table also discards every row in it, so running Down loses all data held in
        /// these tables.
        /// </summary>
        public override void Down()
        {
            // The last table Up creates is dropped first. The SysEc tables go before the rest of
            // the Sys group, then the Eng tables, SystemDetailsConfig and the Auth tables.
            DropTable("SysEcStandardTmplWorking");
            DropTable("SysEcStandardTmpl");
            DropTable("SysEcStandardParamTmpl");
            DropTable("SysEcStandardParam");
            DropTable("SysEcStandardObject");
            DropTable("SysEcStandardConfig");
            DropTable("SysEcStandard");
            DropTable("SysEcRecordGroup");
            DropTable("SysEcRecord");
            DropTable("SysEcOrder");
            DropTable("SysEcType");
            DropTable("SysEcAttributeConfig");
            DropTable("SysEcAttribute");
            DropTable("SysDataDictionary");
            DropTable("SysCountry");
            DropTable("SysCompanyDepartment");
            DropTable("SysCompany");
            DropTable("SysCoinExchangeRate");
            DropTable("SysCoin");
            DropTable("SysCacheInfo");
            DropTable("SysBuz");
            DropTable("SysAttachmentCatalog");
            DropTable("SysAttachment");
            DropTable("SysArea");
            DropTable("SysRelatedModule");
            DropTable("SysOperation");
            DropTable("SysModule");
            DropTable("EngJobFile");
            DropTable("EngJobEnvServerIP");
            DropTable("EngJobEnvServer");
            DropTable("EngJobEnv");
            DropTable("EngJob");
            DropTable("SystemDetailsConfig");
            DropTable("AuthUserRole");
            DropTable("AuthUser");
            DropTable("AuthRoleOperation");
            // AuthRole was created first, so it is dropped last. After this call, none of the
            // tables created by Up remain.
            DropTable("AuthRole");
        }
    }
}
