/*
 * Default values for application settings, such as upload limits, image sizes and password rules,
 * sit beside an enum of setting keys. Being const, these values are copied into any code that uses
 * them when that code is compiled.
 */
namespace Miroro.Common.Core.Model {
    public static class SettingDefaults {
        public const int PageSize = 25;
        public const double ScheduledTaskInterval = 0.25;
        public const bool SsoEnabled = true;
        public const string PublicRoleName = "Public";
        public const string PublicUsername = "public";
        public const string AdminUsername = "admin";
        public const string AdminPassword = "admin123";
        public const string UploadPath = @"~\App_Data\Uploads";
        /// <summary>
        /// 10 * 1024 * 1024 evaluates to 10,485,760 bytes at compile time.
        /// </summary>
        public const int FileUploadMaxSize = 10 * 1024 * 1024; // 10 MB
        public const int ImageWidth = 600; //px
        public const int ImageHeight = 800; //px
        public const int ThumbnailWidth = 64; //px
        public const int ThumbnailHeight = 64; //px

        //--------------------------------------
        // password
        public const bool PasswordRuleLock = true;
        public const int PasswordRuleMinLength = 6;
        public const bool PasswordRuleRepeatCharCheck = true;
        public const int PasswordRuleRepeatCharLimit = 3;
        public const bool PasswordRuleNumberRequired = true;
        public const int PasswordRuleNumberCount = 1;
        public const bool PasswordRuleSpecialRequired = true;
        /// <summary>
        /// In this verbatim string the doubled quote gives one quote character, and the backslashes
        /// before ^, -, [ and ] plus the doubled backslash stay literal, which is the escaping a
        /// regex character class needs.
        /// </summary>
        public const string PasswordRuleSpecialChar = @"~!@#$%\^&*()_+`\-={}|\[\]\\:"";'<>?,./";
        public const bool PasswordRulePreventReuse = true;
        public const int PasswordRulePreventReuseForDays = 365;
        public const bool PasswordRuleExpiration = true;
        public const int PasswordRuleExpirationDays = 90;
        public const int PasswordRuleMaxInvalidAttempts = 5;
        public const int PasswordRuleLockIntervalMins = 5;
    }

    /// <summary>
    /// The first twenty members have explicit values 0 to 19 that match their order, and the
    /// members after them are numbered implicitly.
    /// </summary>
    public enum Settings {
        Version = 0,
        DataMigrationVersion = 1,
        PageSize = 2,
        BasePath = 3,
        VirtualPath = 4,
        ScheduledTaskInterval = 5,
        SsoEnabled = 6,
        SsoSignInUrl = 7,
        SsoSignOutUrl = 8,
        SsoAccountUrl = 9,
        OpenAmEndpoint = 10,
        OpenAmTokenCookie = 11,
        AdminUsername = 12,
        AdminPassword = 13,
        UploadPath = 14,
        FileUploadMaxSize = 15,
        ImageWidth = 16,
        ImageHeight = 17,
        ThumbnailWidth = 18,
        ThumbnailHeight = 19,
        //--------------------------------------
        // password
        PasswordLock,
        PasswordMinLength,
        PasswordRepeatCharCheck,
        PasswordRepeatCharLimit,
        PasswordNumberRequired,
        PasswordNumberCount,
        PasswordSpecialRequired,
        PasswordSpecialChar,
        PasswordPreventReuse,
        PasswordPreventReuseForDays,
        PasswordExpiration,
        PasswordExpirationDays,
        PasswordMaxInvalidAttempts,
        PasswordLockIntervalMins,
    }
}
