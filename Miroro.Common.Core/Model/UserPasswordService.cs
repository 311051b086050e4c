/*
 * Applies a password policy to users whose hashed password history is kept as TUserPassword rows
 * linked by ParentId. The rules are read from system settings once, at construction. Validate
 * checks strength and, given a username, reuse against recent history. Add prunes old history and
 * stores the new hash. The newest history row is the current password: HandleSuccess and
 * HandleInvalidAttempt use it to count failures, apply time-based locks, and report expiry or
 * single-use status through exceptions.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Model
{
	/// <summary>
	/// TUserPassword must have a parameterless constructor, because Add creates new history rows
	/// with an object initializer.
	/// </summary>
	public abstract class UserPasswordService<TUser, TUserPassword> : InfrastructureService, IUserPasswordService
		where TUser : UserBase
		where TUserPassword : UserPassword<TUser>, new()
	{
		protected readonly IRepository _repository;
		protected readonly IPasswordUtility _passwordUtility;

		public bool RuleLock { get; set; }
		public int RuleMinLength { get; set; }
		public bool RuleRepeatCharCheck { get; set; }
		public int RuleRepeatCharLimit { get; set; }
		public bool RuleNumberRequired { get; set; }
		public int RuleNumberCount { get; set; }
		public bool RuleSpecialRequired { get; set; }
		public string RuleSpecialChar { get; set; }
		public bool RulePreventReuse { get; set; }
		public int RulePreventReuseForDays { get; set; }
		public bool RuleExpiration { get; set; }
		public int RuleExpirationDays { get; set; }
		public int RuleMaxInvalidAttempts { get; set; }
		public int RuleLockIntervalMins { get; set; }
		//---------------------------------------------------------------------
		public UserPasswordService(IRepository repository, ISystemSettingsProvider settings, IPasswordUtility passwordUtility) : base()
		{
			_repository = repository;
			_passwordUtility = passwordUtility;
			//load rules
			RuleLock = settings.GetValue(Settings.PasswordLock, true);
			RuleMinLength = settings.GetValue(Settings.PasswordMinLength, 6);
			RuleRepeatCharCheck = settings.GetValue(Settings.PasswordRepeatCharCheck, true);
			RuleRepeatCharLimit = settings.GetValue(Settings.PasswordRepeatCharLimit, 3);
			RuleNumberRequired = settings.GetValue(Settings.PasswordNumberRequired, true);
			RuleNumberCount = settings.GetValue(Settings.PasswordNumberCount, 1);
			RuleSpecialRequired = settings.GetValue(Settings.PasswordSpecialRequired, true);
			// This value is regex character-class content with escapes. Validate places it inside
			// brackets to test, then strips the escapes for the user-facing message.
			RuleSpecialChar = settings.GetValue(Settings.PasswordSpecialChar, @"~!@#$%\^&*()_+`\-={}|\[\]\\:"";'<>?,./");
			RulePreventReuse = settings.GetValue(Settings.PasswordPreventReuse, true);
			RulePreventReuseForDays = settings.GetValue(Settings.PasswordPreventReuseForDays, 365);
			RuleExpiration = settings.GetValue(Settings.PasswordExpiration, true);
			RuleExpirationDays = settings.GetValue(Settings.PasswordExpirationDays, 90);
			RuleMaxInvalidAttempts = settings.GetValue(Settings.PasswordMaxInvalidAttempts, 5);
			RuleLockIntervalMins = settings.GetValue(Settings.PasswordLockIntervalMins, 5);
		}
		//---------------------------------------------------------------------
		//reference table is accessible thru overriding this method
		public virtual UserBase GetUser(string username)
		{
			return GetUserInternal(username);
		}
		//---------------------------------------------------------------------
		public virtual bool IsLocked(string username)
		{
			var up = GetUserPassword(username);
			// A lock holds only while its Locked time is in the future. A user with no history
			// row, or any user while RuleLock is off, is never locked.
			return RuleLock && up != null && up.Locked.HasValue && up.Locked >= DateTime.Now;
		}
		//---------------------------------------------------------------------
		public string GeneratePassword()
		{
			const int TryMax = 10;
			var random = new Random(DateTime.Now.Millisecond);
			var tryCount = 0;
			var length = 0;
			while (tryCount < TryMax)
			{
				try
				{
					// Random.Next excludes its upper bound. With RuleMinLength 6 the bound is 9,
					// so lengths 6 to 8 are possible.
					length = random.Next(RuleMinLength, Convert.ToInt32(RuleMinLength * 1.5));
					return _passwordUtility.GeneratePassword(length);
				}
				catch (Exception) { }
				// Any failure from the utility is swallowed and retried. After ten failures the
				// method returns null rather than throwing.
				tryCount++;
			}
			return null;
		}
		//---------------------------------------------------------------------
		public virtual void Validate(string password)
		{
			var isValid = true;
			var sb = new StringBuilder();
			//check min length
			if (password.Length < RuleMinLength)
			{
				isValid = false;
				sb.AppendFormat("Password must be at least {0} characters long.\n", RuleMinLength);
			}
			//check number of repeating characters
			if (RuleRepeatCharCheck)
			{
				// With limit 3 the pattern is "(.)\1{2}", which matches "aaa", so three identical
				// characters in a row are rejected and two are allowed.
				var regex = new Regex(string.Format(@"(.)\1{{{0}}}", RuleRepeatCharLimit - 1));
				if (regex.IsMatch(password))
				{
					isValid = false;
					sb.AppendFormat("Password must not contain {0} consecutively repeating characters.\n", RuleRepeatCharLimit);
				}
			}
			//check required numbers
			if (RuleNumberRequired)
			{
				var regex = new Regex("[0-9]");
				var matches = regex.Matches(password);
				// Digits are counted anywhere in the password, so "ab1c2" has 2.
				if (matches.Count < RuleNumberCount)
				{
					isValid = false;
					sb.AppendFormat("Password must contain at least {0} number(s).\n", RuleNumberCount);
				}
			}
			//check required special characters
			if (RuleSpecialRequired)
			{
				var regex = new Regex("[" + RuleSpecialChar + "]");
				if (!regex.IsMatch(password))
				{
					isValid = false;
					// Protects "\\" with a marker, removes single escape backslashes, then
					// restores one backslash, so "\^" displays as "^" and "\\" as "\".
					var minSpecial = RuleSpecialChar.Replace(@"\\", "{escape}").Replace(@"\", string.Empty).Replace("{escape}", @"\");
					sb.AppendFormat("Password must contain at least one special character (eg. {0}).\n", minSpecial);
				}
			}
			// Every failed rule adds its own line, so one exception reports all problems together.
			if (!isValid) throw new Exception(sb.ToString());
		}
		//---------------------------------------------------------------------
		public virtual void Validate(string username, string password)
		{
			// An unknown username throws "User not found." before any rule is checked.
			var user = GetUserInternal(username);
			var isValid = true;
			var sb = new StringBuilder();
			//check password strenth
			try { Validate(password); }
			catch (Exception e)
			{
				isValid = false;
				sb.Append(e.Message);
			}
			//check reuse
			if (RulePreventReuse)
			{
				var blockReuseDate = DateTime.Now.AddDays(-1 * RulePreventReuseForDays);
				var list = _repository.GetAll<TUserPassword>(m => m.ParentId == user.Id && m.Created >= blockReuseDate);
				foreach (var item in list)
				{
					// Each stored hash is compared against the plain password. The loop stops at
					// the first match, so the reuse message appears once.
					if (_passwordUtility.IsMatch(item.Password, password))
					{
						isValid = false;
						sb.AppendFormat("Password must not match any password you have used in the past {0} days.\n", RulePreventReuseForDays);
						break;
					}
				}
			}
			//throw exception if invalid
			if (!isValid) throw new Exception(sb.ToString());
		}
		//---------------------------------------------------------------------
		public virtual void Add(string username, string password, bool isSingleUsePassword = false)
		{
			// Add applies no policy checks. Validate(username, password) is the check to run
			// before storing.
			var user = GetUserInternal(username);
			//remove outdated passwords
			var blockReuseDate = DateTime.Now.AddDays(-1 * RulePreventReuseForDays);
			// Pruning uses the reuse window even when RulePreventReuse is off. It keeps exactly
			// the history that the reuse check would examine.
			_repository.RemoveAll<TUserPassword>(m => m.ParentId == user.Id && m.Created < blockReuseDate);
			//save newest password
			_repository.Add(new TUserPassword
			{
				ParentId = user.Id,
				Password = _passwordUtility.Hash(password),
				Created = DateTime.Now,
				IsSingleUse = isSingleUsePassword
			});
			// A single Save commits the pruning and the new row together.
			_repository.Save();
		}
		//---------------------------------------------------------------------
		public virtual void HandleSuccess(string username)
		{
			// Order matters here: the reset attempt count is saved before the expiry and
			// single-use checks throw. A correct login on an expired or single-use password
			// therefore still clears the counter.
			var up = GetUserPassword(username);
			//clear invalid attempts
			if (up.InvalidAttempts > 0)
			{
				up.InvalidAttempts = 0;
				up = _repository.Update(up);
				_repository.Save();
			}
			//handle expired
			if (RuleExpiration && up.Created.AddDays(RuleExpirationDays) < DateTime.Now) throw new UserPasswordExpiredException();
			//handle single use
			if (up.IsSingleUse) throw new UserPasswordSingleUseException();
		}
		//---------------------------------------------------------------------
		public virtual void HandleInvalidAttempt(string username)
		{
			var up = GetUserPassword(username);
			// Locking is only flagged here, so the incremented count and the lock are saved before
			// the exception is thrown.
			var lockFlag = false;
			//update invalid attempts
			up.InvalidAttempts++;
			up = _repository.Update(up);
			//handle locked
			if (RuleLock)
			{
				// With a maximum of 5, the fifth failure locks the user for RuleLockIntervalMins.
				// The count is not reset, so each later failure re-locks and pushes the expiry
				// forward.
				if (up.InvalidAttempts >= RuleMaxInvalidAttempts)
				{
					Lock(up);
					lockFlag = true;
				}
			}
			//save
			_repository.Save();
			//report results
			if (lockFlag) throw new UserPasswordLockedException();
		}
		//---------------------------------------------------------------------
		public virtual void Lock(string username)
		{
			// Locks even when RuleLock is off, but IsLocked then still reports false.
			var up = GetUserPassword(username);
			Lock(up);
			_repository.Save();
		}
		//---------------------------------------------------------------------
		#region Internal
		//---------------------------------------------------------------------
		protected virtual TUser GetUserInternal(string username)
		{
			// Matching ignores case. SingleOrDefault throws if more than one user matches.
			var user = _repository.GetAll<TUser>().Where(m => m.Username.Equals(username, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
			if (user == null) throw new Exception("User not found.");
			return user;
		}
		//---------------------------------------------------------------------
		protected virtual TUserPassword GetUserPassword(string username)
		{
			return GetUserPassword(GetUserInternal(username));
		}
		//---------------------------------------------------------------------
		protected virtual TUserPassword GetUserPassword(TUser user)
		{
			// Filtering to one user leaves at most one group, reduced to its newest row by
			// Created. The result is null when the user has no history.
			var ups = _repository.GetAll<TUserPassword>()
				.Where(up => up.ParentId == user.Id)
				.GroupBy(up => up.ParentId)
				.Select(g => g.OrderByDescending(m => m.Created).FirstOrDefault());
			return ups.FirstOrDefault();
		}
		//---------------------------------------------------------------------
		protected virtual void Lock(TUserPassword userPassword)
		{
			// Only marks the row as updated; the caller is responsible for calling Save.
			userPassword.Locked = DateTime.Now.AddMinutes(RuleLockIntervalMins);
			_repository.Update(userPassword);
		}
		//---------------------------------------------------------------------
		#endregion
	}
}
