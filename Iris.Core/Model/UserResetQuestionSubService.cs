/*
 * Manages the reset questions and answers attached to a user account, each stored as a child
 * record whose ParentId is the user's id. Calls without an argument act on the session user, while
 * username overloads resolve the id through GetUserId, which throws when no standard account
 * matches. The setting read in the constructor fixes how many questions a user must hold: Exists
 * checks for exactly that count, GetDefaults builds that many entries and UpdateUserQuestions
 * rejects any other count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
  [IgnoreService]
  public class UserResetQuestionSubService :
  ModelChildService<User, UserResetQuestion, IUserService>
  {
    private readonly IUserOrgSession _userSession;
    private readonly int _questionCount;

    public UserResetQuestionSubService(IRepository repository, IAuthorizer authorizer, ILogger<IUserService> logger, IUserSettingsProvider settings, IUserOrgSession userSession)
    : base(repository, authorizer, logger, settings)
    {
      _userSession = userSession;
      // 3 is passed as the default for the required question count; Exists, GetDefaults and
      // UpdateUserQuestions all compare against this one value.
      _questionCount = _settings.GetSystemValue(CustomSettings.UserResetQuestionCount, 3);
    }

    #region CRUD Methods

    public bool Exists() { return Exists(_userSession.User.Id); }
    public bool Exists(string username) { return Exists(GetUserId(username)); }
    /// <summary>
    /// Exact equality: with a count of 3, a user holding 2 or 4 questions reports false.
    /// </summary>
    public bool Exists(int userId)
    { return _repository.GetAll<UserResetQuestion>().Where(urq => urq.ParentId == userId).Count() == _questionCount; }

    public IEnumerable<UserResetQuestion> GetAll() { return GetAll(_userSession.User.Id); }
    public IEnumerable<UserResetQuestion> GetAll(string username) { return GetAll(GetUserId(username)); }

    public IEnumerable<UserResetQuestion> GetAllSanitized(string username)
    {
      var userResetQuestions = GetAll(username);
      foreach (var userResetQuestion in userResetQuestions)
      {
        userResetQuestion.Answer = string.Empty;
      }
      return userResetQuestions;
    }

    public IEnumerable<UserResetQuestion> GetDefaults()
    {
      var userResetQuestions = new List<UserResetQuestion>(_questionCount);
      var questions = GetQuestions().ToList();
      for (var i = 0; i < _questionCount; i++)
      {
        var userResetQuestion = GetDefault(_userSession.User.Id, false);
        // With a count of 3 and only 2 questions on file, the third default keeps no QuestionId or
        // Question.
        if (questions.Count > i)
        {
          var question = questions[i];
          userResetQuestion.QuestionId = question.Id;
          userResetQuestion.Question = question;
        }
        userResetQuestions.Add(userResetQuestion);
      }
      return userResetQuestions;
    }

    public void UpdateUserQuestions(ICollection<UserResetQuestion> userResetQuestions)
    {
      if (userResetQuestions.Count != _questionCount)
      { throw new Exception(string.Format("{0} user reset questions are required.", _questionCount)); }

      // Every existing row for the session user is removed before the new ones are added, so the
      // update replaces the whole set rather than merging it.
      _repository.RemoveAll<UserResetQuestion>(m => m.ParentId == _userSession.User.Id);
      foreach (var userResetQuestion in userResetQuestions)
      {
        // ParentId is overwritten with the session user's id, whatever the caller supplied.
        userResetQuestion.ParentId = _userSession.User.Id;
        Add(userResetQuestion);
      }
    }
    #endregion

    #region Non-CRUD Methods

    public bool ValidateAnswers(string username, ICollection<UserResetQuestion> answers)
    {
      var userResetQuestions = GetAll(username);
      // A user with no stored questions cannot pass validation.
      if (!userResetQuestions.Any()) { return false; }

      foreach (var userResetQuestion in userResetQuestions)
      {
        // SingleOrDefault throws if the submitted answers hold two entries for the same
        // QuestionId.
        var answer = answers.Where(m => m.QuestionId == userResetQuestion.QuestionId)
                            .SingleOrDefault();
        // Surrounding whitespace and letter case are ignored, so " Blue " matches "blue"; a
        // missing or different answer for any stored question fails the whole check.
        if (answer == null || !answer.Answer.Trim()
                                            .Equals(userResetQuestion.Answer.Trim(),
                                                    StringComparison.OrdinalIgnoreCase))
        { return false; }
      }
      return true;
    }

    public IEnumerable<ResetQuestion> GetQuestions()
    {
      return _repository.GetAll<ResetQuestion>()
                        .OrderBy(m => m.Name);
    }
    #endregion

    #region ModelServiceBase
    protected override void AssertPermission<TModelBase>(int operationId, TModelBase model)
    {
    }

    protected override void AssertPermission<TModelBase>(int operationId, TModelBase modelOrig, TModelBase modelNew)
    {
    }
    #endregion

    #region Private Methods
    private int GetUserId(string username)
    {
      var userId = _repository.GetAll<User>()
                              .Where(u => u.Type == UserType.Standard && u.Username.Equals(username, StringComparison.OrdinalIgnoreCase))
                              .Select(u => u.Id)
                              .SingleOrDefault();
      // SingleOrDefault yields 0 when nothing matches, and 0 is taken as not found; only Standard
      // users match, by username compared case-insensitively.
      if (userId == 0)
      { throw new Exception("User account not found."); }
      return userId;
    }
    #endregion
  }
}
