/*
 * Resolves the current API caller: Initialize keeps the given username and loads the single
 * API-type user with exactly that username. It leaves the current user null when none matches.
 */
using System;
using System.Linq;
using System.Web;
using Iris.Core.Model;
using Miroro.Common.Core.Api;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Mvc.Api
{
    [IgnoreService]
    public class ApiCurrentUser : CurrentUser<User>, IApiCurrentUser
    {
        public ApiCurrentUser(IRepository repository, string username) : base(repository, username) 
        { }

        protected override void Initialize(string username)
        {
            _currentUsername    = username;
            _currentUser        = _repository.GetAll<User>().
                Where(u => u.Type == UserType.Api && u.Username == _currentUsername).
                SingleOrDefault();
        }
    }
}
