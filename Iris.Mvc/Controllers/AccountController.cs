using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Controllers;
using Miroro.Common.Mvc.Security;

namespace Iris.Mvc.Controllers
{
    /// <summary>
    /// Log in and out, change password, reset questions and reset password, on UserOrgSession (log-in,
    /// lock-out, single-use and expired passwords), AccountManager and the user service's reset questions.
    /// </summary>
    [Authorize]
    [InitializeAuthentication]
    public class AccountController : BaseController
    {
        private readonly IUserOrgSession _userSession;
        private readonly IAccountManager _accountManager;
        private readonly IUserService _userService;
        private readonly ISsoAuthenticator _ssoAuthenticator;

        public AccountController(IUserOrgSession userSession, IAccountManager accountManager, IUserService userService, ISsoAuthenticator ssoAuthenticator)
        {
            _userSession = userSession;
            _accountManager = accountManager;
            _userService = userService;
            _ssoAuthenticator = ssoAuthenticator;
        }

        // Single sign-on first, when it is enabled: a valid OpenAM token cookie signs its user in
        [AllowAnonymous]
        public ActionResult Login(string returnUrl)
        {
            // Blocks on the sign-in task. The form is skipped only when single sign-on is enabled
            // and the sign-in succeeds.
            if (_ssoAuthenticator.Enabled && _ssoAuthenticator.SignIn().Result)
            {
                // Only a local return URL is followed; any other value, null included, goes to
                // Home.
                return Url.IsLocalUrl(returnUrl) ? (ActionResult)Redirect(returnUrl) : RedirectToAction("Index", "Home");
            }
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        [HttpPost, AllowAnonymous, ValidateAntiForgeryToken]
        public ActionResult Login(LoginModel model, string returnUrl)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    if (_userSession.LogIn(model.Username, model.Password, model.RememberMe))
                    {
                        return Url.IsLocalUrl(returnUrl) ? (ActionResult)Redirect(returnUrl) : RedirectToAction("Index", "Home");
                    }
                    ModelState.AddModelError(string.Empty, "The user name or password provided is incorrect.");
                }
                catch (UserPasswordSingleUseException)
                {
                    // Temporary and expired passwords both go to the change-password page, with
                    // the reason in TempData.
                    TempData["Message"] = "Your password is temporary: choose a new one.";
                    return RedirectToAction("Manage");
                }
                catch (UserPasswordExpiredException)
                {
                    TempData["Message"] = "Your password has expired: choose a new one.";
                    return RedirectToAction("Manage");
                }
                catch (UserPasswordLockedException)
                {
                    ModelState.AddModelError(string.Empty, "This account is locked after too many invalid log-in attempts. Try again later.");
                }
                catch (Exception ex)
                {
                    ModelState.AddModelError(string.Empty, ex.Message);
                }
            }
            ViewBag.ReturnUrl = returnUrl;
            return View(model);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult LogOff()
        {
            _userSession.LogOut();
            // The single sign-on sign-out runs only when it is enabled and has a URL. The encoded
            // absolute Login URL, built with the request's scheme, is passed as goto.
            if (_ssoAuthenticator.Enabled && !string.IsNullOrEmpty(_ssoAuthenticator.SignOutUrl))
            {
                return Redirect(_ssoAuthenticator.SignOutUrl + "?goto=" + Url.Encode(Url.Action("Login", "Account", null, Request.Url.Scheme)));
            }
            return RedirectToAction("Login");
        }

        // Change password
        public ActionResult Manage()
        {
            return View();
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Manage(ManagePasswordModel model)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    if (_accountManager.ChangePassword(_userSession.CurrentUsername, model.OldPassword, model.NewPassword))
                    {
                        TempData["Message"] = "Your password has been changed.";
                        // A user with no reset questions yet is sent on to set them.
                        return _userService.ResetQuestion.Exists() ? RedirectToAction("Index", "Home") : RedirectToAction("ManageResetQuestions");
                    }
                    ModelState.AddModelError(string.Empty, "The current password is incorrect.");
                }
                catch (Exception ex)
                {
                    ModelState.AddModelError(string.Empty, ex.Message);
                }
            }
            return View(model);
        }

        // The questions that let the user reset a forgotten password
        public ActionResult ManageResetQuestions()
        {
            // With nothing saved yet, the default questions are offered.
            var questions = _userService.ResetQuestion.Exists() ? _userService.ResetQuestion.GetAll() : _userService.ResetQuestion.GetDefaults();
            return ResetQuestionsView(questions.ToList());
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ManageResetQuestions(List<UserResetQuestion> questions)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _userService.ResetQuestion.UpdateUserQuestions(questions);
                    TempData["Message"] = "Your password reset questions have been saved.";
                    return RedirectToAction("Index", "Home");
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // A null posted list becomes an empty one so the view always gets a list.
            return ResetQuestionsView(questions ?? new List<UserResetQuestion>());
        }

        // A forgotten password: answer the reset questions, then choose a new password
        [AllowAnonymous]
        public ActionResult ResetPassword(string username)
        {
            var model = new ResetPasswordModel { Username = username };
            if (!string.IsNullOrEmpty(username))
            {
                try
                {
                    model.Answers = _userService.ResetQuestion.GetAllSanitized(username).ToList();
                    // An empty list leaves the user no self-service path, so the error points them
                    // to an administrator.
                    if (!model.Answers.Any())
                        ModelState.AddModelError(string.Empty, "This account has no password reset questions: ask an administrator to reset the password.");
                }
                catch (Exception ex)
                {
                    ModelState.AddModelError(string.Empty, ex.Message);
                }
            }
            return View(model);
        }

        [HttpPost, AllowAnonymous, ValidateAntiForgeryToken]
        public ActionResult ResetPassword(ResetPasswordModel model)
        {
            try
            {
                var passwords = _accountManager.UserPasswordService;
                // Checked before validation and the answers, so a locked account gets the lock
                // message even when the answers are right.
                if (passwords.IsLocked(model.Username))
                    throw new UserPasswordLockedException();
                if (!ModelState.IsValid)
                    ModelState.AddModelError(string.Empty, "Validation failed");
                else if (!_userService.ResetQuestion.ValidateAnswers(model.Username, model.Answers ?? new List<UserResetQuestion>()))
                {
                    ModelState.AddModelError(string.Empty, "The answers are not correct.");
                    // A wrong set of answers counts as an invalid attempt on the same password
                    // service whose IsLocked check stops further tries.
                    passwords.HandleInvalidAttempt(model.Username);
                }
                else if (_accountManager.ResetPasswordWithToken(_accountManager.GeneratePasswordResetToken(model.Username), model.NewPassword))
                {
                    TempData["Message"] = "Your password has been reset: log in with the new one.";
                    return RedirectToAction("Login");
                }
            }
            catch (UserPasswordLockedException)
            {
                ModelState.AddModelError(string.Empty, "This account is locked after too many invalid attempts. Try again later.");
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Redisplays with the questions reloaded for the user name, so the posted answers are
            // not shown again.
            return ResetPassword(model.Username);
        }

        private ActionResult ResetQuestionsView(List<UserResetQuestion> questions)
        {
            // Shared by the GET and the failed POST, so both render the same question choices.
            ViewBag.Questions = _userService.ResetQuestion.GetQuestions().ToList();
            return View("ManageResetQuestions", questions);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _userService.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class LoginModel
    {
        [Required, Display(Name = "User name")]
        public string Username { get; set; }

        [Required, DataType(DataType.Password)]
        public string Password { get; set; }

        [Display(Name = "Remember me")]
        public bool RememberMe { get; set; }
    }

    public class ManagePasswordModel
    {
        [Required, DataType(DataType.Password), Display(Name = "Current password")]
        public string OldPassword { get; set; }

        [Required, DataType(DataType.Password), Display(Name = "New password")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Not [Required], but Compare fails whenever it differs from NewPassword, an empty value
        /// included.
        /// </summary>
        [DataType(DataType.Password), Display(Name = "Confirm new password")]
        [System.ComponentModel.DataAnnotations.Compare("NewPassword", ErrorMessage = "The new password and its confirmation do not match.")]
        public string ConfirmPassword { get; set; }
    }

    public class ResetPasswordModel
    {
        [Required, Display(Name = "User name")]
        public string Username { get; set; }

        /// <summary>
        /// Optional here; the POST action substitutes an empty list when it is null.
        /// </summary>
        public List<UserResetQuestion> Answers { get; set; }

        [Required, DataType(DataType.Password), Display(Name = "New password")]
        public string NewPassword { get; set; }

        [DataType(DataType.Password), Display(Name = "Confirm new password")]
        [System.ComponentModel.DataAnnotations.Compare("NewPassword", ErrorMessage = "The new password and its confirmation do not match.")]
        public string ConfirmPassword { get; set; }
    }
}
