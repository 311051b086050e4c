/*
 * Per-request session wrapper. It copies the authenticated principal's name into ICurrentUser and
 * performs WebSecurity login and logout with lockout checks and audit logging. It also offers
 * typed access to ASP.NET session state. Every session access is skipped when there is no
 * HttpContext or session.
 */
using System.Web;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using WebMatrix.WebData;

namespace Miroro.Common.Mvc.Security
{
    public class UserSession : InfrastructureService, IUserSession, IAuthenticator
    {
        protected readonly IRepository _repository;
        protected readonly ICurrentUser _currentUser;
        protected readonly IUserPasswordService _userPasswordService;
        protected readonly ILogger _logger;
        protected readonly HttpContext _httpContext;

        public string CurrentUsername
        {
            get { return _currentUser.CurrentUsername; }            
        }

        public UserBase User
        {
            get { return _currentUser.CurrentUser; }
        }

        public UserSession(IRepository repository, ICurrentUser currentUser, IUserPasswordService userPasswordService, ILogger<IUserSession> logger, HttpContext httpContext)
        {
            _repository = repository;
            _currentUser = currentUser;
            _userPasswordService = userPasswordService;
            _logger = logger;
            _httpContext = httpContext;

            // Running Initialize here means a request that is already authenticated has
            // CurrentUsername set without an explicit login.
            Initialize();
        }

        public virtual bool LogIn(string username, string password, bool remember = false)
        {
            // A locked account is refused before credentials are checked, so no further invalid
            // attempts are counted.
            if (_userPasswordService.IsLocked(username)) throw new UserPasswordLockedException();

            var success = WebSecurity.Login(username, password, remember);

            if (success)
            {
                _currentUser.CurrentUsername = username;
                // Initialize only overwrites CurrentUsername when the principal has a name, so the
                // value from the line above is kept.
                Initialize();
                _logger.Log(_userPasswordService.GetUser(username).Id, Target.NoTargetId, (int)LogEvent.LogIn);
                _userPasswordService.HandleSuccess(username);
            }
            else _userPasswordService.HandleInvalidAttempt(username);

            return success;
        }

        public virtual void LogOut()
        {
            // The name is captured first because Clear empties it. The log entry is skipped when
            // nobody was signed in.
            var username = _currentUser.CurrentUsername;

            WebSecurity.Logout();

            Clear();

            if (!string.IsNullOrEmpty(username))
                _logger.Log(_userPasswordService.GetUser(username).Id, Target.NoTargetId, (int)LogEvent.LogOut);
        }

        public virtual void Initialize()
        {
            // The check assumes User and its Identity are non-null whenever the context exists.
            if(_httpContext != null && !string.IsNullOrEmpty(_httpContext.User.Identity.Name))
            {
                _currentUser.CurrentUsername = _httpContext.User.Identity.Name;
            }
        }

        public void Refresh()
        {
            Clear();
            Initialize();
        }

        /// <summary>
        /// Clear empties the whole session, not only user-related keys.
        /// </summary>
        public virtual void Clear()
        {
            if (_httpContext != null && _httpContext.Session != null)
                _httpContext.Session.Clear();

            _currentUser.CurrentUsername = string.Empty;
        }

        public TValue GetValue<TValue>(string key)
        {
            if (_httpContext != null && _httpContext.Session != null)
                return _httpContext.Session[key] == null ? default(TValue) : (TValue)_httpContext.Session[key];
            else
                return default(TValue);
        }

        public void SetValue<TValue>(string key, TValue value)
        {
            // With no context or session, the value is silently dropped.
            if (_httpContext != null && _httpContext.Session != null)
                _httpContext.Session[key] = value;
        }
    }
}
