/*
 * Manages WebEOC configuration records for the current user, and limits every read, write, send
 * and purge to the organizations that user may update. Create, update and org-replacement calls
 * run permission checks first, then go through the base class's notifications around the
 * repository work. The handlers registered in the constructor keep each record's recurring send
 * task on the scheduler in line with its schedule settings. The lazily cached org list from
 * GetOrgs is used for query filtering, permission checks and org assignment, and is also handed to
 * the client.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using LinqKit;

using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Miroro.Common.Core.Infrastructure;
using Iris.Core.Infrastructure;

namespace Iris.Core.Model
{
    public class WebEocService : ModelEntityService<WebEoc, IWebEocService>, IWebEocService
    {
        /// <summary>
        /// Operation-target id for WebEoc, looked up once and used in every authorizer call.
        /// </summary>
        private readonly Int32 _resourceTargetId;
        private readonly IWebEocClient _client;
        private readonly IScheduler _scheduler;
        private readonly IOrgAuthorizer _orgAuthorizer;
        /// <summary>
        /// Cache of orgs the user may update; filled on first GetOrgs call and never refreshed for
        /// this instance's lifetime.
        /// </summary>
        private IEnumerable<Org> _orgs;

        public WebEocService(IRepository repository, IUserSettingsProvider settings, IUserOrgSession userSession, IOrgAuthorizer authorizer, 
            ILogger<IWebEocService> logger, IScheduler scheduler, IServiceResolver serviceResolver)
            : base(repository, authorizer, logger, settings)
        {
            this._orgAuthorizer    = authorizer;

            // single time look up static properties
            this._resourceTargetId = this._authorizer.GetOperationTarget<WebEoc>();
            // GetOrgs reads _orgAuthorizer and _resourceTargetId, so both must be assigned before
            // this line or the lookup fails on null or zero; it also fills the _orgs cache here.
            this._client           = new WebEocClient(this._repository, this.GetOrgs(), serviceResolver, true);
            this._scheduler        = scheduler;

            // register service event handlers
            this.Added    += this.OnAdded;
            // On update, a blank password keeps the stored one.
            this.Updating += this.OnUpdating;
            this.Updated  += this.OnUpdated;
            this.Removed  += this.OnRemoved;
        }
        
        #region Methods (Single Instance) (4) 

        public override WebEoc GetDefault(Boolean isTemplate = false)
        {
            WebEoc model = base.GetDefault(isTemplate);
            // SendInterval is a count of hours (see UpdateScheduledTask), with 8.0 as the fallback
            // when no system setting exists.
            model.SendInterval = this._settings.GetSystemValue(CustomSettings.WebEocSendInterval, 8.0);
            return model;
        }

        public WebEoc Add(WebEoc model, IEnumerable<Int32> orgIds)
        {
            // Besides the base check, the override also requires org access, so a model with no
            // orgs needs the all-orgs right.
            this.AssertPermission<WebEoc>((int)OperationType.Create, model);
            this.OnAdding(model, false);
                model = this._repository.Add<WebEoc>(model);
                // ReplaceOrgsInternal saves on its own; the Save below then persists what the
                // added handlers changed.
                this.ReplaceOrgsInternal(model, orgIds);
            this.OnAdded(model, false);
            this._repository.Save();

            this.Log((int)LogEvent.Create, model);
            return model;
        }

        public WebEoc Update(WebEoc model, IEnumerable<Int32> orgIds)
        {
            WebEoc original = this.GetSafe(model.Id);
            // Org access is judged on the stored record, so a caller cannot gain access by editing
            // the incoming model's orgs.
            this.AssertPermission<WebEoc>((int)OperationType.Update, original, model);
            this.OnUpdating(original, model, false);
                model = this._repository.Update<WebEoc>(model);
                this.ReplaceOrgsInternal(model, orgIds);
            this.OnUpdated(original, model, false);
            this._repository.Save();

            this.Log((int)LogEvent.Update, model);
            return model;
        }

        public IEnumerable<WebEocOrg> ReplaceOrgs(Int32 webEocId, IEnumerable<Int32> orgIds)
        {
            WebEoc original = this.GetSafe(webEocId);
            // The copy acts as the "new" model, so the updating and updated steps run and the
            // scheduled task is rebuilt without changing any other field.
            WebEoc model    = (WebEoc)original.Copy(false, true);
            this.AssertPermission<WebEoc>((int)OperationType.Update, original, model);
            this.OnUpdating(original, model, false);
                IEnumerable<WebEocOrg> rawOrgs = this.ReplaceOrgsInternal(model, orgIds);
            this.OnUpdated(original, model, false);
            
            // Only newly created links are returned, not the full resulting set.
            return rawOrgs;
        }
        
        public Boolean Check(Int32 id, Boolean throwException = false)
        {
            WebEoc webEoc = this.GetSafe(id);
            this.AssertPermission<WebEoc>((int)OperationType.Read, webEoc);
            return this._client.Check(webEoc, throwException);
        }
        
        public WebEocSendResults Send(Int32 id)
        {
            WebEoc webEoc = this.GetSafe(id);
            this.AssertPermission<WebEoc>((int)OperationType.Read, webEoc);
            WebEocSendResults results = this._client.Send(webEoc);
            // The log detail is the comma-joined ids of the orgs in the results, e.g. "3,7".
            this.Log((int)CustomLogEvent.WebEocSentData, webEoc, String.Join(",", results.OrgCountMap.Select(kvp => kvp.Key.Id)));
            return results;
        }

        public IEnumerable<WebEocSendResults> Send(IEnumerable<Int32> ids)
        {
            List<WebEocSendResults> resultsList = new List<WebEocSendResults>();
            // GetContextEntities applies the org filter, so requested ids the user cannot see, and
            // unknown ids, are skipped without error.
            List<WebEoc> webEocList = this.GetContextEntities()
                                          .Where(w => ids.Contains(w.Id))
                                          .OrderBy(w => w.Name)
                                          .ToList();

            // Only the type-level read right is checked here; per-org limits came from the query
            // above.
            this.AssertPermission((int)OperationType.Read);

            foreach (WebEoc webEoc in webEocList)
            {
                // No catch here: a failing send stops the loop and drops the results gathered so
                // far.
                WebEocSendResults results = this._client.Send(webEoc);
                this.Log((int)CustomLogEvent.WebEocSentData, webEoc, String.Join(",", results.OrgCountMap.Select(kvp => kvp.Key.Id)));
                resultsList.Add(results);
            }

            return resultsList;
        }

        public void Purge(Int32 id)
        {
            WebEoc webEoc = this.GetSafe(id);
            // Checks only the type-level Delete right against the operation target.
            this._authorizer.AssertPermission(this._authorizer.CurrentUser.Id, this._resourceTargetId, (int)OperationType.Delete); // extra check
            this._client.Purge(webEoc);
            this.Log((int)CustomLogEvent.WebEocPurgedData, webEoc);
        }

        public void Purge(IEnumerable<Int32> ids)
        {
            List<Exception> exceptions = new List<Exception>();
            List<WebEoc> webEocList = this.GetContextEntities()
                                          .Where(w => ids.Contains(w.Id))
                                          .ToList();

            this._authorizer.AssertPermission(this._authorizer.CurrentUser.Id, this._resourceTargetId, (int)OperationType.Delete); // extra check

            // Every record is attempted even after failures; errors are collected and raised
            // together at the end.
            foreach (WebEoc webEoc in webEocList)
            {
                try
                {
                    this._client.Purge(webEoc);
                    this.Log((int)CustomLogEvent.WebEocPurgedData, webEoc);
                }
                catch (AggregateException ex)
                {
                    // Inner exceptions are flattened one level, so the final AggregateException
                    // lists the individual failures.
                    exceptions.AddRange(ex.InnerExceptions);
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            if (exceptions.Count > 0)
            {
                throw new AggregateException("Purge failed", exceptions);
            }
        }

        public IEnumerable<Org> GetOrgs()
        {
            if (this._orgs == null)
            {
                // Orgs where the user holds the Update right; this same list serves reads as well
                // as writes.
                this._orgs = this._orgAuthorizer.GetOrgs(this._resourceTargetId, (int)OperationType.Update);
            }
            return this._orgs;
        }

        #endregion Methods (Single Instance) 

        #region Methods (Sub-Class Overrides) (3) 

        // Protected Methods (3) 

        protected override IQueryable<WebEoc> GetContextEntities()
        {
            // A user with the all-orgs right sees every record, including ones with no org links.
            if (this._orgAuthorizer.IsAuthorized(this._authorizer.CurrentUser.Id, this._resourceTargetId, (int)OperationType.Update, Org.AllOrgsId))
            {
                return base.GetContextEntities();
            }
            
            IEnumerable<Org> orgs = this.GetOrgs();
            // Other users see only records linked to at least one of their orgs; unlinked records
            // are hidden.
            return base.GetContextEntities()
                       .Where(m => m.Orgs.Any(wo => orgs.Any(o => o.Id == wo.JoinId)));
        }

        protected override void AssertPermission<TModelBase>(int operationId, TModelBase model)
        {
            base.AssertPermission(operationId, model);

            if (model is WebEoc)
            {
                // Adds the org check after the base check passes; non-WebEoc models get only the
                // base check.
                this.AssertOrgPermission((OperationType)operationId, model as WebEoc);
            }
        }

        protected override void AssertPermission<TModelBase>(int operationId, TModelBase modelOrig, TModelBase modelNew)
        {
            base.AssertPermission(operationId, modelOrig, modelNew);

            if (modelOrig is WebEoc)
            {
                // Only the original is checked for org access, as in Update above.
                this.AssertOrgPermission((OperationType)operationId, modelOrig as WebEoc);
            }
        }

        private void AssertOrgPermission(OperationType operation, WebEoc model)
        {
            Boolean isAuthorized = false;
            
            // A linked record needs one shared org: links {2,5} with user orgs {5,9} match on 5
            // and pass.
            if (model.Orgs != null && model.Orgs.Count > 0)
            {
                isAuthorized = (from wo in model.Orgs
                                join o in this.GetOrgs() on wo.JoinId equals o.Id
                                select true).Any();
            }
            else
            {
                // An unlinked record needs the all-orgs right; the operation argument only shapes
                // the error message, since the Update right is always tested.
                isAuthorized = this._orgAuthorizer.IsAuthorized(this._authorizer.CurrentUser.Id, this._resourceTargetId, (int)OperationType.Update, Org.AllOrgsId);
            }

            if (isAuthorized == false)
            {
                throw new UnauthorizedException("Not authorized to " + operation.ToString() + " WebEOC configuration based on your current organization security.");
            }
        }
        #endregion Methods (Sub-Class Overrides) 

        #region Methods (Helpers) (7) 

        private void OnAdded(object sender, ModelEventArgs<WebEoc> e)
        {
            this.UpdateScheduledTask(e.Model);
        }

        private void OnUpdating(object sender, ModelUpdateEventArgs<WebEoc> e)
        {
            if (String.IsNullOrEmpty(e.Model.Password))
            {
                e.Model.Password = e.OriginalModel.Password;
            }
        }

        private void OnUpdated(object sender, ModelUpdateEventArgs<WebEoc> e)
        {
            this.UpdateScheduledTask(e.Model);
        }

        private void OnRemoved(object sender, ModelEventArgs<WebEoc> e)
        {
            this.RemoveScheduledTask(e.Model);
        }

        private IEnumerable<WebEocOrg> ReplaceOrgsInternal(WebEoc model, IEnumerable<Int32> orgIds)
        {
            // Requested ids the user may not update are dropped, so an empty or unauthorized list
            // yields no new links.
            List<WebEocOrg> orgs = this.GetOrgs()
                                       .Where(o => orgIds.Contains(o.Id))
                                       .Select(o => new WebEocOrg { WebEocId = model.Id, OrgId = o.Id })
                                       .ToList();

            // Every stored link for the record, including links to orgs outside the user's list.
            List<WebEocOrg> current  = this._repository.GetAll<WebEocOrg>().Where(wo => wo.ParentId == model.Id)
                                                       .ToList();
            
            // Except matches new links against stored ones through WebEocOrg's own equality.
            IEnumerable<WebEocOrg> increased = orgs.Except(current);
            // A stored link whose org is missing from the filtered requested set falls here and is
            // removed.
            IEnumerable<WebEocOrg> decreased = current.Except(orgs);

            List<WebEocOrg> results = new List<WebEocOrg>();
            foreach (WebEocOrg increase in increased)
            {
                results.Add(this._repository.Add<WebEocOrg>(increase));
            }
            foreach (WebEocOrg decrease in decreased)
            {
                this._repository.Remove<WebEocOrg>(decrease);
            }
            this._repository.Save();

            // One log entry per direction, not one per link.
            if (decreased.Any())
            {
                this.Log((int)LogEvent.RemoveChild, model, typeof(WebEocOrg).GetDescription());
            }

            if (increased.Any())
            {
                this.Log((int)LogEvent.AddChild, model, typeof(WebEocOrg).GetDescription());
            }

            return results;
        }

        /// <summary>
        /// Update the recurring task for the selected model
        /// </summary>
        /// <param name="webEoc"></param>
        private void UpdateScheduledTask(WebEoc webEoc)
        {
            // Removing first keeps at most one task per record, so repeated updates don't stack
            // tasks.
            this.RemoveScheduledTask(webEoc);

            if (webEoc.IsScheduled)
            {
                // First run comes one interval from now and then repeats every interval: with 8
                // hours at 09:00, runs fall at 17:00, then 01:00.
                ScheduledTask task = new ScheduledTask(typeof(IWebEocClient), DateTime.Now.AddHours(webEoc.SendInterval), webEoc.SendInterval, webEoc.Id.ToString());
                this._scheduler.Add(task);
            }
        }

        /// <summary>
        /// Cancel all recurring tasks involving the selected model
        /// </summary>
        /// <param name="webEoc"></param>
        private void RemoveScheduledTask(WebEoc webEoc)
        {
            // The key, IWebEocClient plus the id as a string, must match the one
            // UpdateScheduledTask adds with.
            this._scheduler.Remove(typeof(IWebEocClient), webEoc.Id.ToString());
        }
        #endregion Methods (Helpers) 
    } // end class 
} // end namespace 
