/*
 * Resolves the account a service acts for: a username is matched, ignoring case, against all TUser
 * records in the repository, and an empty or unmatched name falls back to the account named
 * "public". Setting CurrentUsername through the interface reruns the same lookup, so the name and
 * the loaded user stay paired.
 */
using System;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
    /// <summary>
    /// Provides a simple wrapper around getting the current user either from Remote services
    /// or from consuming applications
    /// </summary>
    public class CurrentUser<TUser> : InfrastructureService, ICurrentUser<TUser>
        where TUser : UserBase
    {
        protected readonly IRepository _repository;

        protected string _currentUsername;
        protected TUser _currentUser;

        string ICurrentUser.CurrentUsername
        {
            get { return _currentUsername; }
            set { Initialize(value); }
        }

        UserBase ICurrentUser.CurrentUser
        {
            get { return _currentUser; }
        }

        TUser ICurrentUser<TUser>.CurrentUser
        {
            get { return _currentUser; }
        }

        public CurrentUser(IRepository repository, string username)
        {
            _repository = repository;
            Initialize(username);
        }

        protected virtual void Initialize(string username)
        {
            // Null or empty names become "public"; SingleOrDefault throws if two users match
            // ignoring case.
            _currentUsername = !string.IsNullOrEmpty(username) ? username : "public";

            // Find our current user or the public account
            _currentUser = _repository.GetAll<TUser>().Where(u =>
                u.Username.Equals(_currentUsername, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();

            // The retry passes the literal "public", so it recurses at most once; if no public
            // account exists either, _currentUser stays null.
            if (_currentUser == null && !"public".Equals(username))
            {
                Initialize("public");
            }
        }
    }
}
