/*
 * Turns local changes into pending sync operations on WebEocData rows, then pushes those
 * operations to the remote board. Initialization flags rows as Update when log entries for their
 * target are newer than LastSent. It flags rows as Delete when the local record no longer exists,
 * or drops the row if it was never sent. Execution reads rows with a pending OperationId and sends
 * entity types in one parallel pass, then the remaining types in a second. On success it clears
 * OperationId, stamps LastSent and stores the external id, or removes the row after a delete,
 * while failures are collected in the results.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Iris.Core.Model;
using Iris.Core.WebEoc.Api.V1;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Iris.Core.Infrastructure
{
    using WebEoc = Iris.Core.Model.WebEoc;

    public partial class WebEocClient : InfrastructureService, IWebEocClient, IScheduledTask
    {
        #region Update Operations

        /// <summary>
        /// Selects rows of this type that have no pending operation and whose join model, matched
        /// on InternalIds, has a Create, Update or Delete log entry for the same target type and
        /// keys timestamped at or after LastSent. Those rows are flagged as Update; rows already
        /// pending keep their operation, so a pending Create or Delete is never turned into Update
        /// here.
        /// </summary>
        private void InitializeUpdateOperations(WebEocType type, WebEoc webEoc, IQueryable<WebEocData> dataOperations, IQueryable<ModelOrgLogJoin> joinModels)
        {
            IQueryable<Log> log = _repository.GetAll<Log>();
            IQueryable<WebEocData> updateDataOperations = dataOperations.Where(wd => wd.Type == type && wd.OperationId == null && joinModels.Any(jm => jm.InternalIds == wd.InternalIds && log.Any(l => l.Target.Type == jm.TargetType && l.TargetKeys == jm.TargetKeys && (l.Event.OperationId == (int)OperationType.Create || l.Event.OperationId == (int)OperationType.Update || l.Event.OperationId == (int)OperationType.Delete) && l.Timestamp >= wd.LastSent)));
            if (updateDataOperations.Any())
            {
                foreach (WebEocData updateDataOperation in updateDataOperations)
                {
                    updateDataOperation.OperationId = (int)OperationType.Update;
                }
                // A single save after the loop persists all flags together; nothing is written
                // when no row matched.
                _repository.Save();
            }
        }

        #endregion

        #region Delete Operations

        /// <summary>
        /// Internal ids for plain entities are the entity Id as a string, e.g. Id 42 gives "42",
        /// the single-value form that GetIds parses back.
        /// </summary>
        private void InitializeDeleteOperations<TModel>(WebEocType type, IQueryable<WebEocData> dataOperations)
            where TModel : ModelBase, IModelEntity
        {
            InitializeDeleteOperations(type, dataOperations, _repository.GetAll<TModel>()
                .Select(m => m.Id.ToString()));
        }

        /// <summary>
        /// Child joins are keyed as "ParentId,JoinId", e.g. parent 5 and join 9 give "5,9", which
        /// GetIds later splits back into two ints.
        /// </summary>
        private void InitializeChildJoinDeleteOperations<TChildJoin>(WebEocType type, IQueryable<WebEocData> dataOperations)
            where TChildJoin : ModelBase, IModelChildJoin
        {
            InitializeDeleteOperations(type, dataOperations, _repository.GetAll<TChildJoin>()
                .Select(m => m.ParentId + "," + m.JoinId));
        }

        /// <summary>
        /// A row whose InternalIds no longer appears among the current local keys has lost its
        /// source record; rows already marked Delete are excluded so they are not handled twice.
        /// </summary>
        private void InitializeDeleteOperations(WebEocType type, IQueryable<WebEocData> dataOperations, IQueryable<string> internalIds)
        {
            IQueryable<WebEocData> deleteDataOperations = dataOperations.Where(wd => wd.Type == type && wd.OperationId != (int)OperationType.Delete && !internalIds.Contains(wd.InternalIds));
            if (deleteDataOperations.Any())
            {
                foreach (var dataOperation in deleteDataOperations)
                {
                    // A row still pending Create was never sent, so there is nothing remote to
                    // delete and the row is simply removed; otherwise the row is flagged so the
                    // execution pass deletes it remotely by its ExternalId.
                    if (dataOperation.OperationId == (int)OperationType.Create)
                    {
                        _repository.Remove(dataOperation);
                    }
                    else
                    {
                        dataOperation.OperationId = (int)OperationType.Delete;
                    }
                }
                _repository.Save();
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Turns the comma-separated InternalIds back into boxed int keys, e.g. "5,9" becomes {5,
        /// 9}; a non-numeric part makes int.Parse throw FormatException.
        /// </summary>
        private static object[] GetIds(WebEocData dataOperation)
        {
            return dataOperation.InternalIds.Split(',').Select(id => (object)int.Parse(id)).ToArray();
        }

        /// <summary>
        /// Queries each entity type on its own task and blocks until all finish, so a failure in
        /// any task surfaces from Wait as an AggregateException. The concurrent dictionary lets
        /// tasks write at the same time, and if a type were listed twice its ids would be
        /// concatenated rather than replaced.
        /// </summary>
        private static IDictionary<WebEocType, IEnumerable<int>> GetExternalIds(ApiClient client, string instanceId)
        {
            var typeIdMap = new ConcurrentDictionary<WebEocType, IEnumerable<int>>();
            Task.WhenAll(WebEocTypeInfo.GetEntityTypes().Select(type =>
                Task.Run(() =>
                {
                    IEnumerable<int> externalIds = GetExternalIds(client, instanceId, type);
                    typeIdMap.AddOrUpdate(type, externalIds, (t, ids) => ids.Concat(externalIds));
                }))).Wait();
            return typeIdMap;
        }

        private static IEnumerable<int> GetExternalIds(ApiClient client, string instanceId, WebEocType type)
        {
            try
            {
                string externalType = type.ToString();
                // Limits the result to records of this instance that are not flagged deleted;
                // element names carry the type name as prefix, so a type named T uses T_InstanceId
                // and T_IsDeleted.
                string filter = $"<data><{externalType}_InstanceId>{instanceId}</{externalType}_InstanceId><{externalType}_IsDeleted>false</{externalType}_IsDeleted></data>";
                Task<string> t = client.Client.GetFilteredDataAsync(client.Credentials, client.WebEoc.BoardName, externalType, null, filter);
                t.Wait();
                string dataXml = t.Result;
                // Record ids are read from dataid attributes in the returned XML, e.g. `
                // dataid="42"` yields 42; the pattern needs a space before the attribute name, and
                // a non-integer value makes int.Parse throw.
                MatchCollection matches = Regex.Matches(dataXml, " dataid=\"([^\"]+)\"");
                if (matches.Count > 0)
                {
                    List<int> externalIds = new List<int>();
                    foreach (Match match in matches)
                    {
                        if (match.Groups.Count > 1)
                        {
                            externalIds.Add(int.Parse(match.Groups[1].Value));
                        }
                    }
                    return externalIds;
                }
                return Enumerable.Empty<int>();
            }
            catch (Exception ex)
            {
                // The error is passed to HandleWebServiceException with the board settings and
                // then rethrown unchanged, so callers still see the failure.
                HandleWebServiceException(ex, client.WebEoc);
                throw;
            }
        }

        #endregion

        #region Execution Methods

        /// <summary>
        /// The client is shared by both passes and disposed once they finish. Entity-type
        /// operations run first and the other types second; because the first call blocks until its
        /// tasks end, records added in that pass have their ExternalId saved before the second pass
        /// starts.
        /// </summary>
        private WebEocSendResults ExecuteDataOperations(WebEoc webEoc)
        {
            WebEocSendResults results = new WebEocSendResults(webEoc, _orgs);
            using (ApiClient client = new ApiClient(webEoc))
            {
                IDictionary<WebEocType, string> joinFieldMap = GetJoinFields(webEoc);
                ModelDtoUtility dtoUtility = new ModelDtoUtility(GetInstance(), webEoc, joinFieldMap);
                IEnumerable<WebEocType> entityTypes = WebEocTypeInfo.GetEntityTypes();
                ExecuteDataOperations(webEoc, client, dtoUtility, entityTypes, true, results);
                ExecuteDataOperations(webEoc, client, dtoUtility, entityTypes, false, results);
            }
            return results;
        }

        private void ExecuteDataOperations(WebEoc webEoc, ApiClient client, ModelDtoUtility dtoUtility, IEnumerable<WebEocType> entityTypes, bool isEntityType, WebEocSendResults results)
        {
            // ToList materializes the pending rows before any task starts, so the query is not
            // enumerated from worker threads; rows with no OperationId are skipped.
            Task.WhenAll(GetDataOperations(webEoc)
                .Where(wd => wd.OperationId != null && entityTypes.Contains((WebEocType)wd.Type) == isEntityType)
                .ToList()
                .Select(dataOperation =>
                Task.Run(() =>
                {
                    try
                    {
                        // create a new service resolver for context of thread execution:
                        using (IServiceResolver sr = _serviceResolver.GetSubScope())
                        {
                            IRepository repository = sr.GetService<IRepository>();
                            switch ((OperationType)dataOperation.OperationId.Value)
                            {
                                case OperationType.Create:
                                    ExecuteAddOperation(repository, client, dtoUtility, dataOperation, results);
                                    break;
                                case OperationType.Update:
                                    ExecuteUpdateOperation(repository, client, dtoUtility, dataOperation, results);
                                    break;
                                case OperationType.Delete:
                                    ExecuteDeleteOperation(repository, client, dtoUtility, dataOperation, results);
                                    break;
                                default:
                                    throw new Exception("Invalid operation");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one operation is recorded in the results and does not stop
                        // the other tasks.
                        results.Exceptions.Add(ex);
                    }
                }))).Wait();
        }

        /// <summary>
        /// The row is written only after the remote add succeeds, so a failed send leaves
        /// OperationId as Create for a later run. The partial update writes just ExternalId,
        /// OperationId and LastSent, and the new LastSent becomes the cutoff that
        /// InitializeUpdateOperations compares log timestamps against.
        /// </summary>
        private static void ExecuteAddOperation(IRepository repository, ApiClient client, ModelDtoUtility dtoUtility, WebEocData dataOperation, WebEocSendResults results)
        {
            WebEocType type = dataOperation.Type;
            object[] ids = GetIds(dataOperation);
            ModelBaseDto model = GetModelDto(repository, dtoUtility, type, ids, dataOperation.ExternalId);
            ExecuteAdd(client, dtoUtility, model);
            dataOperation.ExternalId = model.ExternalId;
            dataOperation.OperationId = null;
            dataOperation.LastSent = DateTime.Now;
            repository.UpdatePartial(dataOperation).Set(m => m.ExternalId).Set(m => m.OperationId).Set(m => m.LastSent).Update();
            repository.Save();
            results.IncrementAdd(dataOperation.OrgId, type);
        }

        /// <summary>
        /// Serializes with the serializer for the DTO's runtime type. Entities are added directly,
        /// while child DTOs are added under their parent and need ParentExternalId, whose Value
        /// throws if it is null. For any other DTO type nothing is sent and ExternalId stays
        /// unchanged.
        /// </summary>
        private static void ExecuteAdd(ApiClient client, ModelDtoUtility dtoUtility, ModelBaseDto model)
        {
            try
            {
                if (model == null)
                {
                    throw new Exception("DTO model must be instantiated");
                }
                string serializedDataXml = model.Serialize(dtoUtility.GetSerializer(model.GetType()));
                if (model is ModelEntityDto)
                {
                    Task<int> t = client.Client.AddDataAsync(client.Credentials, client.WebEoc.BoardName, model.ExternalTypeName, serializedDataXml);
                    t.Wait();
                    model.ExternalId = t.Result;
                }
                else if (model is ModelChildDto)
                {
                    ModelChildDto childModel = (ModelChildDto)model;
                    Task<int> t = client.Client.AddRelatedDataAsync(client.Credentials, client.WebEoc.BoardName, model.ExternalTypeName, serializedDataXml, childModel.ParentExternalTypeName, childModel.ParentExternalId.Value);
                    t.Wait();
                    model.ExternalId = t.Result;
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex, client.WebEoc);
                throw;
            }
        }

        /// <summary>
        /// Unlike an add, ExternalId is kept as is; only OperationId and LastSent are written, and
        /// only after the remote update succeeds, so a failure keeps the Update pending.
        /// </summary>
        private static void ExecuteUpdateOperation(IRepository repository, ApiClient client, ModelDtoUtility dtoUtility, WebEocData dataOperation, WebEocSendResults results)
        {
            WebEocType type = dataOperation.Type;
            object[] ids = GetIds(dataOperation);
            ModelBaseDto model = GetModelDto(repository, dtoUtility, type, ids, dataOperation.ExternalId);
            ExecuteUpdate(client, dtoUtility, model);
            dataOperation.OperationId = null;
            dataOperation.LastSent = DateTime.Now;
            repository.UpdatePartial(dataOperation).Set(m => m.OperationId).Set(m => m.LastSent).Update();
            repository.Save();
            results.IncrementUpdate(dataOperation.OrgId, type);
        }

        /// <summary>
        /// Uses the same dispatch as ExecuteAdd but requires the existing ExternalId, and for
        /// children also the parent's; a null one throws InvalidOperationException while the call
        /// arguments are built, before anything is sent.
        /// </summary>
        private static void ExecuteUpdate(ApiClient client, ModelDtoUtility dtoUtility, ModelBaseDto model)
        {
            try
            {
                if (model == null)
                {
                    throw new Exception("DTO model must be instantiated");
                }
                string serializedDataXml = model.Serialize(dtoUtility.GetSerializer(model.GetType()));
                if (model is ModelEntityDto)
                {
                    client.Client.UpdateDataAsync(client.Credentials, client.WebEoc.BoardName, model.ExternalTypeName, serializedDataXml, model.ExternalId.Value).Wait();
                }
                else if (model is ModelChildDto)
                {
                    ModelChildDto childModel = (ModelChildDto)model;
                    client.Client.UpdateRelatedDataAsync(client.Credentials, client.WebEoc.BoardName, model.ExternalTypeName, serializedDataXml, childModel.ParentExternalTypeName, childModel.ParentExternalId.Value, model.ExternalId.Value).Wait();
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex, client.WebEoc);
                throw;
            }
        }

        /// <summary>
        /// The remote delete needs the stored ExternalId; the local row is removed only after it
        /// succeeds, so a failure keeps the Delete pending.
        /// </summary>
        private static void ExecuteDeleteOperation(IRepository repository, ApiClient client, ModelDtoUtility dtoUtility, WebEocData dataOperation, WebEocSendResults results)
        {
            WebEocType type = dataOperation.Type;
            ExecuteDelete(client, dtoUtility, type, dataOperation.ExternalId.Value);
            repository.Remove<WebEocData>(dataOperation.Id);
            repository.Save();
            results.IncrementDelete(dataOperation.OrgId, type);
        }

        /// <summary>
        /// Builds a delete DTO from just the type and external id, since the local record may
        /// already be gone, and hands it to the ExecuteDelete overload that takes the DTO.
        /// </summary>
        private static void ExecuteDelete(ApiClient client, ModelDtoUtility dtoUtility, WebEocType type, int externalId)
        {
            ModelBaseDto model = GetDeleteModelDto(dtoUtility, type, externalId);
            ExecuteDelete(client, dtoUtility, model);
        }

        #endregion
    }
}
