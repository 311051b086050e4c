/*
 * Extends the base API authentication so that a successful check also requires an API-type user
 * with the current username. On success it stores the request's client IP address on that user. A
 * failed check where credentials were supplied is logged as an authentication failure.
 */
using System;
using System.Linq;
using System.Web;
using Iris.Core.Api;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Api;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Api;
using WebMatrix.WebData;
using Miroro.Common.Mvc.Security;

namespace Iris.Mvc.Api
{
    [IgnoreService]
    public class ApiAuthenticator : Miroro.Common.Mvc.Api.ApiAuthenticator
    {
        private readonly IRepository _repository;
        private readonly IEventLogger _logger;

        public ApiAuthenticator(IRepository repository, ICurrentUser currentUser, IEventLogger<IApiAuthenticator> logger, SimpleMembershipProvider membership) : 
            base(currentUser, membership) 
        { 
            _repository         = repository;
            _logger             = logger;
        }

        public override bool Authenticate()
        {
            // The address is read before the branch because both the success update and the
            // failure log use it.
            string ipAddress = HttpContext.Current.Request.UserHostAddress;

            if (base.Authenticate())
            {
                // SingleOrDefault throws if more than one API user shares the username. If no API
                // user matches, the method returns false even though the base check passed.
                User user = _repository.GetAll<User>().
                    Where(u => u.Type == UserType.Api && u.Username == CurrentUsername).
                    SingleOrDefault();

                if (user != null) {
                    user.IpAddress = ipAddress;

                    // Only the IpAddress column is written, and it is saved at once.
                    _repository.UpdatePartial<User>(user).
                        Set(m => m.IpAddress).
                        Update();
                    _repository.Save();
                    return true;
                }
            } 
            else if (HasCredentials)
            {
                _logger.Log((int)CustomLogEvent.ApiAuthenticationFailure, ipAddress, CurrentUsername);
            }
            return false;
        }
    }
}
