/*
 * Builds WebEOC API data-transfer objects from local repository records, marks them for deletion,
 * and wraps the SOAP client and its error handling for the WebEocClient service. GetModelDto loads
 * a record by its key values and pairs it with the external ids of its parent and join records.
 * ModelDtoUtility resolves those ids from WebEocData rows scoped to one WebEOC configuration,
 * while GetDeleteModelDto builds a bare DTO from an external id alone. ExecuteDelete turns a DTO
 * into a delete by flagging or detaching it and sending it through ExecuteUpdate, and any failure
 * there goes to HandleWebServiceException, which rethrows it with a message naming the
 * configuration. ApiClient opens its channel when constructed and holds the credentials for one
 * configuration until disposed.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Security;
using Iris.Core.Model;
using Iris.Core.WebEoc.Api.V1;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;

#endregion

namespace Iris.Core.Infrastructure
{
    public partial class WebEocClient : InfrastructureService, IWebEocClient, IScheduledTask
    {
        /// <summary>
        /// Executes requested data operation on an active WebEOC client
        /// </summary>
        /// <param name="client">Active WebEOC client</param>
        /// <param name="dtoUtility">DTO Model Utility</param>
        /// <param name="model">Model</param>
        private static void ExecuteDelete(ApiClient client, ModelDtoUtility dtoUtility, ModelBaseDto model)
        {
            try
            {
                // The null check sits inside the try, so this exception also passes through
                // HandleWebServiceException; it is not a WCF type, so it comes out with its
                // message unchanged.
                if (model == null) { throw new Exception("DTO model must be instantiated"); }

                // An entity DTO is deleted by setting its deleted flag; a DTO that is neither an
                // entity nor a child DTO reaches ExecuteUpdate with no mark at all.
                if (model is ModelEntityDto)
                {
                    ((ModelEntityDto)model).IsDeleted = true;
                }
                else if (model is ModelChildDto)
                {
                    var modelChild = (ModelChildDto)model;

                    // A child record is deleted by detaching it: a parent external id of 0 points
                    // at no remote parent.
                    modelChild.ParentExternalId = 0;

                    // Join DTOs are tested only inside the child branch, so only a join DTO that
                    // is also a ModelChildDto has its join external id cleared as well.
                    if (modelChild is ModelChildJoinDto)
                    {
                        ((ModelChildJoinDto)modelChild).JoinExternalId = 0;
                    }
                }

                // Deletion reuses the update call: the remote side receives the same DTO, now
                // carrying the deleted flag or the zeroed links set above.
                ExecuteUpdate(client, dtoUtility, model);
            }
            catch (Exception exception)
            {
                // HandleWebServiceException always throws, so the exception the caller sees is the
                // translated one built there.
                HandleWebServiceException(exception, client.WebEoc);

                throw;
            }
        }

        /// <summary>
        /// Loads the local record for a WebEOC type by its key values and wraps it, with the given
        /// external id, in the matching DTO. Entity types need only the record. Child types also
        /// get their parent's external id, and child-join types get both parent and join external
        /// ids plus the remote field name of the join, all resolved by ModelDtoUtility. The layout
        /// of ids depends on the type, as the cases below show.
        /// </summary>
        private static ModelBaseDto GetModelDto(IRepository repository, ModelDtoUtility dtoUtility, WebEocType type, object[] ids, int? externalId)
        {
            // Every case that does not throw assigns both locals, so the return at the end always
            // has a DTO.
            ModelBase repositoryModel;
            ModelBaseDto dtoModel;

            switch (type)
            {
                // Entity
                case WebEocType.Certification:
                    // Entity cases pass the key values straight to the repository; the DTO carries
                    // no links to other records.
                    repositoryModel = repository.Get<Certification>(ids);
                    dtoModel =
                        new CertificationDto(new ModelDtoArgs()
                                             {
                                                 Instance = dtoUtility.Instance,
                                                 Model = repositoryModel,
                                                 ExternalId = externalId,
                                             });
                    break;
                case WebEocType.Contact:
                    repositoryModel = repository.Get<Contact>(ids);
                    dtoModel =
                        new ContactDto(new ModelDtoArgs()
                                       {
                                           Instance = dtoUtility.Instance,
                                           Model = repository.Get<Contact>(ids),
                                           ExternalId = externalId,
                                       });
                    break;
                case WebEocType.ContactGroup:
                    repositoryModel = repository.Get<ContactGroup>(ids);
                    dtoModel =
                        new ContactGroupDto(new ModelDtoArgs()
                                            {
                                                Instance = dtoUtility.Instance,
                                                Model = repository.Get<ContactGroup>(ids),
                                                ExternalId = externalId,
                                            });
                    break;
                case WebEocType.Contract:
                    repositoryModel = repository.Get<Contract>(ids);
                    dtoModel =
                        new ContractDto(new ModelDtoArgs()
                                        {
                                            Instance = dtoUtility.Instance,
                                            Model = repository.Get<Contract>(ids),
                                            ExternalId = externalId,
                                        });
                    break;
                case WebEocType.CustomAttributeValue:
                    repositoryModel = repository.Get<CustomAttributeValue>(ids);
                    dtoModel =
                        new CustomAttributeValueDto(new ModelDtoArgs()
                                                    {
                                                        Instance = dtoUtility.Instance,
                                                        Model = repository.Get<CustomAttributeValue>(ids),
                                                        ExternalId = externalId,
                                                    });
                    break;
                case WebEocType.Resource:
                    repositoryModel = repository.Get<Resource>(ids);
                    dtoModel =
                        new ResourceDto(new ModelDtoArgs()
                                        {
                                            Instance = dtoUtility.Instance,
                                            Model = repository.Get<Resource>(ids),
                                            ExternalId = externalId,
                                        });
                    break;

                // Child Join
                case WebEocType.ResourceCertification:
                    // Only the third key value loads this record, and the second is taken as the
                    // internal id of the joined record. It must be a boxed int, since unboxing to
                    // int throws InvalidCastException for any other boxed type. For example, ids
                    // of { 5, 12, 40 } load record 40 and look up the external id of joined record
                    // 12.
                    repositoryModel = repository.Get<ResourceCertification>(new object[] { ids[2] });
                    dtoModel =
                        new ResourceCertificationDto(new ModelChildJoinDtoArgs()
                                                     {
                                                         Instance = dtoUtility.Instance,
                                                         Model = repositoryModel,
                                                         ExternalId = externalId,
                                                         ParentExternalId = dtoUtility.GetParentExternalId(repository, type, (IModelChild)repositoryModel),
                                                         JoinExternalId =
                                                             dtoUtility.GetJoinExternalId(repository, type, (int)ids[1]),
                                                         JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                     });
                    break;
                case WebEocType.ResourceContact:
                    // Here the join id comes from the loaded record's ContactId rather than from
                    // the key values.
                    repositoryModel = repository.Get<ResourceContact>(ids);
                    dtoModel =
                        new ResourceContactDto(new ModelChildJoinDtoArgs()
                                               {
                                                   Instance = dtoUtility.Instance,
                                                   Model = repositoryModel,
                                                   ExternalId = externalId,
                                                   ParentExternalId = dtoUtility.GetParentExternalId(repository, type, (IModelChild)repositoryModel),
                                                   JoinExternalId =
                                                       dtoUtility.GetJoinExternalId(repository, type, ((ResourceContact)repositoryModel).ContactId),
                                                   JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                               });
                    break;
                case WebEocType.ResourceContactGroup:
                    // Likewise the record's GroupId supplies the join id.
                    repositoryModel = repository.Get<ResourceContactGroup>(ids);
                    dtoModel =
                        new ResourceContactGroupDto(new ModelChildJoinDtoArgs()
                                                    {
                                                        Instance = dtoUtility.Instance,
                                                        Model = repositoryModel,
                                                        ExternalId = externalId,
                                                        ParentExternalId = dtoUtility.GetParentExternalId(repository, type, (IModelChild)repositoryModel),
                                                        JoinExternalId =
                                                            dtoUtility.GetJoinExternalId(repository, type, ((ResourceContactGroup)repositoryModel).GroupId),
                                                        JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                    });
                    break;
                case WebEocType.ResourceContactGroupContact:
                    // This type loads a ResourceContactGroup from the first two key values and
                    // takes the third as the joined contact's internal id. The remote join field
                    // is the one mapped for ResourceContact, not for this type, and
                    // GetDeleteModelDto makes the same choice.
                    repositoryModel = repository.Get<ResourceContactGroup>(new object[] { ids[0], ids[1] });
                    dtoModel =
                        new ResourceContactGroupContactDto(new ModelChildJoinDtoArgs()
                                                           {
                                                               Instance = dtoUtility.Instance,
                                                               Model = repositoryModel,
                                                               ExternalId = externalId,
                                                               ParentExternalId = dtoUtility.GetParentExternalId(repository, type, (IModelChildJoin)repositoryModel),
                                                               JoinExternalId = dtoUtility.GetJoinExternalId(repository, type, (int)ids[2]),
                                                               JoinExternalFieldName =
                                                                   dtoUtility.GetJoinField(WebEocType.ResourceContact)
                                                           });
                    break;
                case WebEocType.ResourceContract:
                    // Here the join id is read through the record's IModelChildJoin.JoinId, as in
                    // the next case.
                    repositoryModel = repository.Get<ResourceContract>(ids);
                    dtoModel =
                        new ResourceContractDto(new ModelChildJoinDtoArgs()
                                                {
                                                    Instance = dtoUtility.Instance,
                                                    Model = repositoryModel,
                                                    ExternalId = externalId,
                                                    ParentExternalId = dtoUtility.GetParentExternalId(repository, type, (IModelChild)repositoryModel),
                                                    JoinExternalId =
                                                        dtoUtility.GetJoinExternalId(repository, type, (IModelChildJoin)repositoryModel),
                                                    JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                });
                    break;
                case WebEocType.ResourceCustomAttributeValue:
                    repositoryModel = repository.Get<ResourceCustomAttributeValue>(ids);
                    dtoModel =
                        new ResourceCustomAttributeValueDto(new ModelChildJoinDtoArgs()
                                                            {
                                                                Instance = dtoUtility.Instance,
                                                                Model = repositoryModel,
                                                                ExternalId = externalId,
                                                                ParentExternalId = dtoUtility.GetParentExternalId(repository, type, (IModelChild)repositoryModel),
                                                                JoinExternalId =
                                                                    dtoUtility.GetJoinExternalId(repository, type, (IModelChildJoin)repositoryModel),
                                                                JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                            });
                    break;

                // Child
                case WebEocType.ResourceDefinitionCoreCapability:
                    // The record loaded is the CoreCapability named by the second key value. The
                    // first key value is the parent's internal id, and its external id is looked
                    // up under the parent type that WebEocTypeInfo gives for
                    // ResourceDefinitionCoreCapability.
                    repositoryModel = repository.Get<CoreCapability>(new object[] { ids[1] });
                    dtoModel =
                        new ResourceDefinitionCoreCapabilityDto(new ModelChildDtoArgs()
                                                                {
                                                                    Instance = dtoUtility.Instance,
                                                                    Model = repositoryModel,
                                                                    ExternalId = externalId,
                                                                    ParentExternalId = dtoUtility.GetParentExternalId(repository, type, (int)ids[0])
                                                                });
                    break;
                case WebEocType.ResourceLink:
                    // A plain child: the parent id comes from the record itself and there is no
                    // join.
                    repositoryModel = repository.Get<ResourceLink>(ids);
                    dtoModel =
                        new ResourceLinkDto(new ModelChildDtoArgs()
                                            {
                                                Instance = dtoUtility.Instance,
                                                Model = repositoryModel,
                                                ExternalId = externalId,
                                                ParentExternalId = dtoUtility.GetParentExternalId(repository, type, (IModelChild)repositoryModel),
                                            });
                    break;
                default:
                    // Any WebEocType value not listed above ends here.
                    throw new Exception("Invalid WebEOC type");
            }

            return dtoModel;
        }

        /// <summary>
        /// Builds the DTO for a remote record from its external id alone, with no repository
        /// lookup, no Instance and no parent or join ids. Join types still get their join field
        /// name, and that lookup throws KeyNotFoundException when the map lacks the type.
        /// </summary>
        private static ModelBaseDto GetDeleteModelDto(ModelDtoUtility dtoUtility, WebEocType type, int externalId)
        {
            switch (type)
            {
                case WebEocType.Certification:
                    return new CertificationDto(new ModelDtoArgs() { ExternalId = externalId });
                case WebEocType.Contact:
                    return new ContactDto(new ModelDtoArgs() { ExternalId = externalId });
                case WebEocType.ContactGroup:
                    return new ContactGroupDto(new ModelDtoArgs() { ExternalId = externalId });
                case WebEocType.Contract:
                    return new ContractDto(new ModelDtoArgs() { ExternalId = externalId });
                case WebEocType.CustomAttributeValue:
                    return new CustomAttributeValueDto(new ModelDtoArgs() { ExternalId = externalId });
                case WebEocType.Resource:
                    return new ResourceDto(new ModelDtoArgs() { ExternalId = externalId });
                case WebEocType.ResourceCertification:
                    return new ResourceCertificationDto(new ModelChildJoinDtoArgs()
                                                        {
                                                            ExternalId = externalId,
                                                            JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                        });
                case WebEocType.ResourceContact:
                    return new ResourceContactDto(new ModelChildJoinDtoArgs()
                                                  {
                                                      ExternalId = externalId,
                                                      JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                  });
                case WebEocType.ResourceContactGroup:
                    return new ResourceContactGroupDto(new ModelChildJoinDtoArgs()
                                                       {
                                                           ExternalId = externalId,
                                                           JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                       });
                // As in GetModelDto, this type takes the join field mapped for ResourceContact.
                case WebEocType.ResourceContactGroupContact:
                    return new ResourceContactGroupContactDto(new ModelChildJoinDtoArgs()
                                                              {
                                                                  ExternalId = externalId,
                                                                  JoinExternalFieldName = dtoUtility.GetJoinField(WebEocType.ResourceContact)
                                                              });
                case WebEocType.ResourceContract:
                    return new ResourceContractDto(new ModelChildJoinDtoArgs()
                                                   {
                                                       ExternalId = externalId,
                                                       JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                   });
                case WebEocType.ResourceCustomAttributeValue:
                    return new ResourceCustomAttributeValueDto(new ModelChildJoinDtoArgs()
                                                               {
                                                                   ExternalId = externalId,
                                                                   JoinExternalFieldName = dtoUtility.GetJoinField(type)
                                                               });
                // Child types have no join field, so only the external id is set.
                case WebEocType.ResourceDefinitionCoreCapability:
                    return new ResourceDefinitionCoreCapabilityDto(new ModelChildDtoArgs() { ExternalId = externalId });
                case WebEocType.ResourceLink:
                    return new ResourceLinkDto(new ModelChildDtoArgs() { ExternalId = externalId });
                default:
                    throw new Exception("Invalid WebEOC type");
            }
        }

        /// <summary>
        /// Handles (re-throws) web service exceptions with friendlier message / new type when it can
        /// </summary>
        /// <exception cref="AggregateException"/>
        /// <exception cref="Exception"/>
        /// <param name="exception">Aggregate - handles all inner exceptions</param>
        /// <param name="webEoc">WebEOC configuration</param>
        private static void HandleWebServiceException(Exception exception, Model.WebEoc webEoc)
        {
            // This method never returns normally: both branches end at the throw below.
            if (exception is AggregateException)
            {
                var aggregateException = (AggregateException)exception;
                // Each inner exception is translated on its own and collected in order, so a batch
                // of failures keeps one entry per failure.
                var exceptions = new List<Exception>(aggregateException.InnerExceptions.Count);

                foreach (var innerException in aggregateException.InnerExceptions)
                {
                    exceptions.Add(GetFriendlyException(innerException, webEoc));
                }

                // The rebuilt AggregateException holds the translated inner exceptions; each one
                // that was replaced keeps its original as its InnerException.
                exception = new AggregateException(exceptions);
            }
            else
            {
                exception = GetFriendlyException(exception, webEoc);
            }

            // When no translation applied, this throws the caller's own exception object again.
            throw exception;
        }

        /// <summary>
        /// Maps WCF failures to a plain Exception whose message names the WebEOC configuration and
        /// keeps the original as the inner exception; anything else is returned untouched. The
        /// checks run from specific to general: EndpointNotFoundException, ProtocolException,
        /// SecurityNegotiationException and FaultException all derive from CommunicationException,
        /// so the CommunicationException test must stay last or it would claim them first.
        /// </summary>
        private static Exception GetFriendlyException(Exception exception, Model.WebEoc webEoc)
        {
            string message = string.Empty;

            // An unreachable endpoint and a protocol mismatch get the same message, which includes
            // the configured API URL.
            if (exception is EndpointNotFoundException || exception is ProtocolException)
            {
                message = $"WebEOC configuration \"{webEoc.Name}\" is not available at: {webEoc.ApiUrl}";
            }
            else if (exception is SecurityNegotiationException)
            {
                // A failed security negotiation is reported as a certificate problem of the
                // configuration.
                message = $"WebEOC configuration \"{webEoc.Name}\" does not have a valid certificate";
            }
            else if (exception is FaultException)
            {
                // SOAP faults carry the server's error text in their detail; the reader walks the
                // detail XML, and the using block disposes it once the text is read.
                using (var reader = ((FaultException)exception).CreateMessageFault().GetReaderAtDetailContents())
                {
                    // Moves forward to the first element named description anywhere after the
                    // current position.
                    reader.ReadToFollowing("description");

                    // ReadToFollowing leaves the reader at EOF when no description element exists,
                    // so this falls back to the generic message.
                    if (!reader.EOF)
                    {
                        // ReadString returns the text content of the description element found
                        // above.
                        message = $"WebEOC configuration \"{webEoc.Name}\" encountered an error: {reader.ReadString()}";
                    }
                    else
                    {
                        message = $"WebEOC configuration \"{webEoc.Name}\" encountered an error";
                    }
                }
            }
            else if (exception is CommunicationException)
            {
                // Any other communication failure gets a generic message with no server detail.
                message = $"WebEOC configuration \"{webEoc.Name}\" encountered an error";
            }

            // An empty message means no case matched, so a non-WCF exception, such as the
            // null-model error in ExecuteDelete, passes through as it is.
            if (!string.IsNullOrEmpty(message))
            {
                return new Exception(message, exception);
            }

            return exception;
        }

        /// <summary>
        /// WebEOC Org Join
        /// </summary>
        private class ModelOrgJoin
        {
            /// <summary>
            /// Gets or sets the org id.
            /// </summary>
            /// <value>The org id.</value>
            public int OrgId { get; set; }

            /// <summary>
            /// Gets or sets the internal ids.
            /// </summary>
            /// <value>The internal ids.</value>
            public string InternalIds { get; set; }
        }

        /// <summary>
        /// WebEOC Log Org Join
        /// </summary>
        private class ModelOrgLogJoin : ModelOrgJoin
        {
            /// <summary>
            /// Gets or sets the type of the target.
            /// </summary>
            /// <value>The type of the target.</value>
            public string TargetType { get; set; }

            /// <summary>
            /// Gets or sets the target keys.
            /// </summary>
            /// <value>The target keys.</value>
            public string TargetKeys { get; set; }
        }

        /// <summary>
        /// Holds the context for building DTOs: the Instance that every built DTO receives, the map
        /// from WebEOC type to remote join field name, a serializer cache, and the id of the WebEOC
        /// configuration that scopes external id lookups. Its maps are ConcurrentDictionary
        /// instances, which allow concurrent reads and adds.
        /// </summary>
        private class ModelDtoUtility
        {
            /// <summary>
            /// Copied from the caller's map in the constructor, so later changes to that map are
            /// not seen here.
            /// </summary>
            private readonly ConcurrentDictionary<WebEocType, string> _joinFieldMap;
            /// <summary>
            /// One DataContractSerializer per type, created on first request.
            /// </summary>
            private readonly ConcurrentDictionary<Type, DataContractSerializer> _serializerMap;
            /// <summary>
            /// Only the configuration id is kept; it is the ParentId value every WebEocData lookup
            /// filters on.
            /// </summary>
            private readonly int _webEocId;

            public ModelDtoUtility(Hub.Core.Model.Instance instance, Model.WebEoc webEoc, IDictionary<WebEocType, string> joinFieldMap)
            {
                _joinFieldMap = new ConcurrentDictionary<WebEocType, string>(joinFieldMap);
                _serializerMap = new ConcurrentDictionary<Type, DataContractSerializer>();

                Instance = instance;
                _webEocId = webEoc.Id;
            }

            /// <summary>
            /// Set once in the constructor and handed to every DTO that GetModelDto builds;
            /// GetDeleteModelDto does not use it.
            /// </summary>
            public Instance Instance { get; private set; }

            /// <summary>
            /// Resolves a child's parent external id: the child type's WebEocTypeInfo names the
            /// parent type, and the child's ParentId is looked up under it. ParentType is nullable
            /// and read with Value, so a type with no parent type throws InvalidOperationException.
            /// </summary>
            public int? GetParentExternalId(IRepository repository, WebEocType childType, IModelChild childModel)
            {
                return GetEntityExternalId(repository, WebEocTypeInfo.GetInfo(childType).ParentType.Value, childModel.ParentId);
            }

            /// <summary>
            /// Same lookup for callers that hold only the parent's internal id, as the
            /// ResourceDefinitionCoreCapability case does.
            /// </summary>
            public int? GetParentExternalId(IRepository repository, WebEocType childType, int parentId)
            {
                return GetEntityExternalId(repository, WebEocTypeInfo.GetInfo(childType).ParentType.Value, parentId);
            }

            /// <summary>
            /// The join counterpart: JoinType from WebEocTypeInfo gives the type under which JoinId
            /// is looked up, and a type without one throws InvalidOperationException.
            /// </summary>
            public int? GetJoinExternalId(IRepository repository, WebEocType childJoinType, IModelChildJoin childJoinModel)
            {
                return GetEntityExternalId(repository, WebEocTypeInfo.GetInfo(childJoinType).JoinType.Value, childJoinModel.JoinId);
            }

            /// <summary>
            /// Same join lookup for callers that hold the joined record's internal id directly.
            /// </summary>
            public int? GetJoinExternalId(IRepository repository, WebEocType childJoinType, int joinId)
            {
                return GetEntityExternalId(repository, WebEocTypeInfo.GetInfo(childJoinType).JoinType.Value, joinId);
            }

            /// <summary>
            /// Finds the external id recorded for a local record: the WebEocData row for this
            /// configuration and type whose InternalIds equals the internal id as text. For
            /// example, id 42 of type Contact matches a row with Type Contact and InternalIds "42".
            /// SingleOrDefault gives the default value when no row matches and throws
            /// InvalidOperationException when more than one does.
            /// </summary>
            public int? GetEntityExternalId(IRepository repository, WebEocType type, int id)
            {
                return repository
                    .GetAll<WebEocData>()
                    .Where(wd => wd.ParentId == _webEocId && wd.Type == type && wd.InternalIds == id.ToString())
                    .Select(wd => wd.ExternalId)
                    .SingleOrDefault();
            }

            /// <summary>
            /// Throws KeyNotFoundException when the type has no entry in the map given to the
            /// constructor.
            /// </summary>
            public string GetJoinField(WebEocType type)
            {
                return _joinFieldMap[type];
            }

            public DataContractSerializer GetSerializer(Type type)
            {
                // The new serializer is built as an argument before the lookup, so one is
                // constructed on every call, but GetOrAdd returns the instance already stored for
                // the type when there is one.
                return _serializerMap.GetOrAdd(type, new DataContractSerializer(type));
            }
        }

        /// <summary>
        /// Bundles one WebEOC configuration with an open SOAP client and the credentials built from
        /// it; disposing it disposes the client.
        /// </summary>
        private class ApiClient : IDisposable
        {
            public Model.WebEoc WebEoc { get; private set; }
            public WebEocWebService.APISoapClient Client { get; private set; }
            /// <summary>
            /// Built once in the constructor from the configuration's username, password, position,
            /// incident and jurisdiction.
            /// </summary>
            public WebEocWebService.WebEOCCredentials Credentials { get; private set; }

            public ApiClient(Model.WebEoc webEoc)
            {
                WebEoc = webEoc;
                // Binding settings come from the application configuration entry named
                // "IWebEocClient", and the endpoint address from the configuration's ApiUrl.
                Client = new WebEocWebService.APISoapClient(new BasicHttpBinding("IWebEocClient"), new EndpointAddress(webEoc.ApiUrl));
                Client.Open(); // before the parallel calls: Mono's ClientBase creates its channel without a lock
                Credentials = new WebEocWebService.WebEOCCredentials()
                              {
                                  Username = webEoc.Username,
                                  Password = webEoc.Password,
                                  Position = webEoc.Position,
                                  Incident = webEoc.Incident,
                                  Jurisdiction = webEoc.Jurisdiction
                              };
            }

            public void Dispose()
            {
                ((IDisposable)Client).Dispose();
            }
        }
    }
}
