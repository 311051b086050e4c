/*
 * Queues Create operations for WebEoc synchronization. Each add overload projects entities into
 * ModelOrgJoin rows (org id plus an id string) and hands them to the shared overload. That
 * overload adds a WebEocData Create record for each row whose org is in _orgs, is linked to this
 * WebEoc through WebEocOrg, and has no record of the same type and ids. The update helper projects
 * into ModelOrgLogJoin rows and passes them on.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Iris.Core.Model;
using Newtonsoft.Json;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using RestSharp;

namespace Iris.Core.Infrastructure
{
	using WebEoc = Iris.Core.Model.WebEoc;

	public partial class WebEocClient : InfrastructureService, IWebEocClient, IScheduledTask {

		// Helper methods

		private void InitializeAddOperations<TModel>(WebEocType type, WebEoc webEoc, IQueryable<WebEocData> dataOperations) where TModel : ModelOrgEntity
		{
			InitializeAddOperations(type, webEoc, dataOperations, _repository.GetAll<TModel>().Select(m => new ModelOrgJoin {
				OrgId = m.OrgId,
				InternalIds = m.Id.ToString()
			}));
		}

		private void InitializeAddOperations<TModel>(WebEocType type, WebEoc webEoc, IQueryable<WebEocData> dataOperations, IQueryable<TModel> models) where TModel : ModelOrgEntity
		{
			InitializeAddOperations(type, webEoc, dataOperations, models.Select(m => new ModelOrgJoin {
				OrgId = m.OrgId,
				InternalIds = m.Id.ToString()
			}));
		}

		private void InitializeChildAddOperations<TChild, TParent, TJoin>(WebEocType type, WebEoc webEoc, IQueryable<WebEocData> dataOperations) where TChild : ModelChildJoin<TParent, TJoin> where TParent : ModelOrgEntity where TJoin : ModelBase, IModelEntity
		{
			// For child joins InternalIds is "parentId,joinId", so parent 5 with join 9 gives
			// "5,9", and the org comes from the parent.
			InitializeAddOperations(type, webEoc, dataOperations, _repository.GetAll<TChild>().Select(m => new ModelOrgJoin {
				OrgId = m.Parent.OrgId,
				InternalIds = m.ParentId.ToString() + "," + m.JoinId.ToString()
			}));
		}

		private void InitializeAddOperations(WebEocType type, WebEoc webEoc, IQueryable<WebEocData> dataOperations, IQueryable<ModelOrgJoin> joinModels)
		{
			var webEocOrgs = _repository.GetAll<WebEocOrg>();
			// A row counts as already queued only when an existing record has the same type and
			// exactly the same InternalIds string.
			var missingModels = from jm in joinModels // Has not been previously added
								where _orgs.Any(o => o.Id == jm.OrgId) && webEocOrgs.Any(wo => wo.ParentId == webEoc.Id && wo.JoinId == jm.OrgId) && !dataOperations.Any(wd => wd.Type == type && wd.InternalIds == jm.InternalIds)
								select jm;

			if (missingModels.Any())
			{
				foreach (var model in missingModels)
				{
					_repository.Add(new WebEocData {
						WebEocId = webEoc.Id,
						OrgId = model.OrgId,
						Type = type,
						InternalIds = model.InternalIds,
						OperationId = (int)OperationType.Create
					});
				}

				// Save runs once, and only when at least one record was added, so an empty result
				// leaves the repository untouched.
				_repository.Save();
			}
		}

		private void InitializeUpdateOperations<TModel>(WebEocType type, WebEoc webEoc, IQueryable<WebEocData> dataOperations) where TModel : ModelOrgEntity
		{
			// The type name is read outside the query, so the projection holds a plain string.
			var targetTypeName = typeof(TModel).Name;

			InitializeUpdateOperations(type, webEoc, dataOperations, _repository.GetAll<TModel>().Select(m => new ModelOrgLogJoin {
				OrgId = m.OrgId,
				InternalIds = m.Id.ToString(),
				TargetType = targetTypeName,
				TargetKeys = m.Id.ToString()
			}));
		}
	}
}
