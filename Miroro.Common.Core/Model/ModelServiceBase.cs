/*
 * Shared base for model services. It holds the repository, authorizer, logger and user settings,
 * and offers search, paging and logging helpers. Search turns a free-text query into one predicate
 * in which space-separated terms are ANDed and terms joined by OR are ORed. Every Log overload
 * ends in the four-argument one, which stamps the current user's id. Dispose follows the standard
 * pattern and disposes the repository at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
    public abstract class ModelServiceBase<TLog> : IDisposable
    {
        /// <summary>
        /// Each match is a run of non-space tokens linked by OR with surrounding spaces. Example:
        /// "cat dog OR bird" yields the matches "cat" and "dog OR bird".
        /// </summary>
        protected const string _queryRegex = @"([^ ]+( +OR +[^ ]+)*)+";
        protected readonly IRepository _repository;
        protected readonly IAuthorizer _authorizer;
        protected readonly ILogger _logger;
        protected readonly IUserSettingsProvider _settings;
        private bool _disposed = false;

        public ModelServiceBase(
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings
        )
        {
            _repository = repository;
            _authorizer = authorizer;
            _logger = logger;
            _settings = settings;
        }

        public void Dispose()
        {           
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected static IQueryable<T> Search<T>(IQueryable<T> models, string query, Func<string, Expression<Func<T, bool>>> getSearchPredicate)
        {
            // Starting from true means an empty or null query adds no restriction and returns
            // every model.
            var whereAnd = PredicateBuilder.New<T>(true);

            if (!string.IsNullOrEmpty(query))
            {
                foreach (Match match in new Regex(_queryRegex).Matches(query))
                {
                    // Starts false so the first ORed term alone decides the group.
                    var whereOr = PredicateBuilder.New<T>(false);
                    // Splits on " OR " with single spaces; any extra spacing is removed by the
                    // Trim below.
                    var queries = match.Value.Split(new string[] { " OR " }, StringSplitOptions.None);

                    foreach (string q in queries)
                    {
                        var search = q.Trim();

                        if (search.Length > 0)
                            whereOr = whereOr.Or(getSearchPredicate(search).Expand());
                    }

                    // Continuing the example, the result filters by (cat) AND (dog OR bird).
                    whereAnd = whereAnd.And(whereOr);
                }
            }

            return models.Where(whereAnd);
        }

        protected IQueryable<T> GetPage<T>(IQueryable<T> models, OrdererList<T> orderers, OrderedOffset orderedOffset)
        {
            // Falls back to 25 rows per page when the user setting is absent.
            var pageSize = _settings.GetValue<int>(Settings.PageSize, 25);

            return orderedOffset.GetPage(models, orderers, pageSize);
        }

        protected virtual void Log(Exception exception)
        {
            Log(1, exception);
        }

        protected void Log(int targetId, Exception exception)
        {
            var messages = new List<string>() { exception.Message };

            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
                // Inserting at the front orders messages innermost first. Example: an outer "A"
                // wrapping an inner "B" logs "B\r\nA".
                messages.Insert(0, exception.Message);
            }

            Log(targetId, 2, null, string.Join("\r\n", messages));
        }

        protected virtual void Log(int eventId, params string[] eventData)
        {
            Log(1, eventId, null, eventData);
        }

        protected void Log<TTarget>(int eventId, params string[] eventData)
            where TTarget : ModelBase, IModelEntity
        {
            Log<TTarget>(eventId, null, eventData);
        }

        protected void Log<TTarget>(int eventId, TTarget model, params string[] eventData)
            where TTarget : ModelBase, IModelEntity
        {
            var targetId = _authorizer.GetOperationTarget<TTarget>();

            Log(targetId, eventId, model, eventData);
        }

        protected void Log(int targetId, int eventId, ModelBase model, params string[] eventData)
        {
            _logger.Log(_authorizer.CurrentUser.Id, targetId, eventId, model, eventData);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless; the repository is only disposed on
            // the explicit path.
            if (!_disposed)
            {
                if (disposing)
                    _repository.Dispose();

                _disposed = true;
            }
        }
    }
}
