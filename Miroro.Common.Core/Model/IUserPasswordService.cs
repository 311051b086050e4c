/*
 * Declares password policy settings and enforcement for users. Several rules pair an on/off flag
 * with a limit: repeated characters, required digits, special characters, reuse prevention and
 * expiry. Minimum length, invalid-attempt limit and lock interval stand alone. The methods look up
 * users and lock state, generate and validate passwords, store them, record successful and invalid
 * attempts, and lock accounts.
 */
namespace Miroro.Common.Core.Model
{
	public interface IUserPasswordService
	{
		#region Properties

		bool RuleLock { get; set; }
		int RuleMinLength { get; set; }
		bool RuleRepeatCharCheck { get; set; }
		int RuleRepeatCharLimit { get; set; }
		bool RuleNumberRequired { get; set; }
		int RuleNumberCount { get; set; }
		bool RuleSpecialRequired { get; set; }
		string RuleSpecialChar { get; set; }
		bool RulePreventReuse { get; set; }
		int RulePreventReuseForDays { get; set; }
		bool RuleExpiration { get; set; }
		int RuleExpirationDays { get; set; }
		int RuleMaxInvalidAttempts { get; set; }
		int RuleLockIntervalMins { get; set; }

		#endregion
		#region Public Methods

		UserBase GetUser(string username);
		bool IsLocked(string username);
		string GeneratePassword();
		void Validate(string password);
		void Validate(string username, string password);
		void Add(string username, string password, bool isSingleUsePassword = false);
		void HandleSuccess(string username);
		void HandleInvalidAttempt(string username);
		void Lock(string username);

		#endregion
	}
}
