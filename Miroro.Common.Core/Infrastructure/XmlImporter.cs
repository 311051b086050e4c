using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;

using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Infrastructure
{
	#region class XmlImporter

	/// <summary>
	/// Service to import model data from Xml.
	/// </summary>
	public class XmlImporter : InfrastructureService<IXmlImporter>, IXmlImporter
	{
		private readonly IServiceResolver _serviceResolver;
		private readonly IImportHandlerBuilder _handlerBuilder;
		private readonly IDictionary<string, string> _nsPrefixMap;
		private readonly IDictionary<string, string> _nsSuffixMap;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		/// <param name="logger"></param>
		/// <param name="serviceResolver"></param>
		/// <param name="handlerBuilder"></param>
		/// <param name="nsPrefixMap"></param>
		/// <param name="nsSuffixMap"></param>
		public XmlImporter(IRepository repository, IAuthorizer authorizer, ILogger<IXmlImporter> logger,
			IServiceResolver serviceResolver, IImportHandlerBuilder handlerBuilder,
			IDictionary<string, string> nsPrefixMap, IDictionary<string, string> nsSuffixMap)
			: base(repository, authorizer, logger)
		{
			_serviceResolver = serviceResolver;
			_handlerBuilder = handlerBuilder;
			_nsPrefixMap = nsPrefixMap;
			_nsSuffixMap = nsSuffixMap;
		}

		/// <summary>
		/// Import Xml data from a file.
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="persistChanges"></param>
		/// <returns></returns>
		public ImportResults Import(string filePath, bool persistChanges)
		{
			// The handler map is built again on every call, so handler registrations picked up by
			// the builder apply to the next import.
			IDictionary<Type, Type> typeHandlerMap = _handlerBuilder.Build();
			Dictionary<Type, DataContractSerializer> serializerMap = new Dictionary<Type, DataContractSerializer>();
			ImportModelManager importManager = new ImportModelManager(_serviceResolver, typeHandlerMap, persistChanges);
			// The file is re-read from the start on each pass until the manager reports
			// completion. Each pass can import types that were skipped or not ready in an earlier
			// pass.
			while (!importManager.IsComplete)
			{
				importManager.PrePassProcess();
				using (XmlTextReader reader = new XmlTextReader(filePath))
				{
					// With no resolver, the reader does not fetch external DTDs or entities that
					// the document references.
					reader.XmlResolver = null;
					bool skipRead = false;
					// ReadObject leaves the reader on the node after the element it consumed.
					// Calling Read again would then skip that sibling, so skipRead reuses the
					// current node instead.
					while (skipRead || reader.Read())
					{
						skipRead = false;
						// Only direct children of the root element are treated as models. Deeper
						// nodes are passed over when a model element was not deserialized.
						if (reader.Depth == 1 && reader.NodeType == XmlNodeType.Element)
						{
							// The type name is the mapped prefix, then the local name, then the
							// mapped suffix. For example, if prefix "m" maps to "A." and to
							// "Item", then <m:Book> gives "A.BookItem". An element with no prefix
							// uses the "" key. A prefix missing from either map throws
							// KeyNotFoundException.
							string typeName = this._nsPrefixMap[reader.Prefix] + reader.LocalName + this._nsSuffixMap[reader.Prefix];
							// This position is compared after ImportModel to tell whether the
							// reader advanced.
							int line = reader.LineNumber, pos = reader.LinePosition;
							ImportModel(typeName, importManager, serializerMap, reader);
							skipRead = reader.LineNumber != line || reader.LinePosition != pos;
						}
					}
				}
				importManager.PostPassProcess();
				// Serializers are cached for one pass only and rebuilt on the next pass.
				serializerMap.Clear();
			}
			return importManager.GetResults();
		}

		private static void ImportModel(string typeName, ImportModelManager manager, IDictionary<Type, DataContractSerializer> serializerMap,
			XmlTextReader xr)
		{
			ImportModelTypeMetaData modelTypeMeta = manager.GetModelTypeMetaData(typeName);
			// Unknown, non-importable, already processed or handler-less types are not read. The
			// reader stays on the element, so the outer loop's Read walks into its children, which
			// the depth check then ignores.
			if (modelTypeMeta != null && modelTypeMeta.Importable && !modelTypeMeta.Processed && modelTypeMeta.HandlerType != null)
			{
				ModelBase model = null;
				try
				{
					model = Serialize(modelTypeMeta.Type, serializerMap, xr);
				}
				catch (Exception ex)
				{
					// A deserialization failure is recorded against the type and does not stop the
					// pass. skipRead then depends on wherever the failed read left the reader.
					modelTypeMeta.Results.AddError("Error deserializing " + modelTypeMeta.Type.GetDescription() + ": " + ex.Message);
					return;
				}
				if (model != null && !manager.IsSkipping(model))
				{
					// The handler runs on the thread pool. The task is only collected here and is
					// not awaited in this method.
					manager.Tasks.Add(Task.Run(() => {
						ImportModel(manager, modelTypeMeta, model);
					}));
				}
			}
		}

		private static void ImportModel(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
		{
			// Each model gets its own scope, so concurrent tasks never share a repository. Discard
			// below affects only this model's changes.
			using (IServiceResolver subContext = manager.ServiceResolver.GetSubScope())
			{
				IRepository repository = subContext.GetService<IRepository>();
				ILogger logger = subContext.GetService<ILogger>();
				try
				{
					IImportHandler handler = (IImportHandler)subContext.GetService(modelTypeMeta.HandlerType);
					model = handler.Import(manager, modelTypeMeta, model);
					// The log entry is written only when changes are persisted, and it records the
					// model returned by the handler.
					if (manager.PersistChanges) logger.Log(manager.CurrentUser.Id, modelTypeMeta.TargetId, (int)LogEvent.Import, model);
				}
				catch (Exception ex)
				{
					// If the handler threw, model still holds the deserialized input. The name is
					// appended only for IModelEntity models.
					modelTypeMeta.Results.AddError("Error importing " + modelTypeMeta.Type.GetDescription() +
						(model != null && model is IModelEntity ? " '" + ((IModelEntity)model).Name + "'" : string.Empty) + ": " + ex.Message);
					repository.Discard();
				}
			}
		}

		/// <summary>
		/// Despite the name, this deserializes. A serializer is created once per type per pass. The
		/// cast throws if the root element is not a ModelBase, and ImportModel records that as an
		/// error.
		/// </summary>
		private static ModelBase Serialize(Type modelType, IDictionary<Type, DataContractSerializer> serializerMap, XmlTextReader xr)
		{
			DataContractSerializer dcs;
			if (serializerMap.ContainsKey(modelType)) dcs = serializerMap[modelType];
			else
			{
				dcs = new DataContractSerializer(modelType);
				serializerMap[modelType] = dcs;
			}
			// The reader must be positioned on the model element.
			return (ModelBase)dcs.ReadObject(xr);
		}
	}
	#endregion

	#region ImportModelChildEntityReuseHandler

	/// <summary>
	/// Handler that compares // merges a model with existing data based on unique name, resulting in
	/// update or skip actions.
	/// </summary>
	public class ImportModelChildEntityReuseHandler<TModel> : ImportModelEntityReuseHandler<TModel>
		where TModel : ModelBase, IModelChildEntity
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		public ImportModelChildEntityReuseHandler(IRepository repository, IAuthorizer authorizer)
			: this(repository, authorizer, new ModelChildEntityMatcher<TModel>(repository),
				new ModelNameGenerator<TModel>(new ModelChildEntityMatcher<TModel>(repository), m => m.Name), true, false) { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		/// <param name="requireFullMatch"></param>
		/// <param name="addIfMissing"></param>
		public ImportModelChildEntityReuseHandler(IRepository repository, IAuthorizer authorizer, bool requireFullMatch, bool addIfMissing)
			: this(repository, authorizer, new ModelChildEntityMatcher<TModel>(repository),
				new ModelNameGenerator<TModel>(new ModelChildEntityMatcher<TModel>(repository), m => m.Name), requireFullMatch, addIfMissing) { }
				
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		/// <param name="matcher"></param>
		/// <param name="distinctor"></param>
		/// <param name="requireFullMatch"></param>
		/// <param name="addIfMissing"></param>
		public ImportModelChildEntityReuseHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher,
			IModelDistinctor<TModel> distinctor, bool requireFullMatch, bool addIfMissing)
			: base(repository, authorizer, matcher, distinctor, requireFullMatch, addIfMissing) { }
	}
	#endregion

	#region ImportModelChildEntityReuseOrAddHandler

	/// <summary>
	/// Handler that compares a model with existing data based on unique name, resulting in
	/// update, add, or skip actions.
	/// </summary>
	public class ImportModelChildEntityReuseOrAddHandler<TModel> : ImportModelChildEntityReuseHandler<TModel>
		where TModel : ModelBase, IModelChildEntity
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		public ImportModelChildEntityReuseOrAddHandler(IRepository repository, IAuthorizer authorizer)
			: this(repository, authorizer, new ModelChildEntityMatcher<TModel>(repository),
				new ModelNameGenerator<TModel>(new ModelChildEntityMatcher<TModel>(repository), m => m.Name)) { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		/// <param name="matcher"></param>
		/// <param name="distinctor"></param>
		public ImportModelChildEntityReuseOrAddHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher, IModelDistinctor<TModel> distinctor)
			: base(repository, authorizer, matcher, distinctor, true, true) { }
	}
	#endregion

	#region ImportTypeResults

	/// <summary>
	/// Type import statistics.
	/// </summary>
	public class ImportTypeResults
	{
		/// <summary>
		/// Type importde.
		/// </summary>
		public Type Type { get; set; }

		/// <summary>
		/// Count of models added.
		/// </summary>
		public int Added { get; set; }

		/// <summary>
		/// Count of models used among existing instances.
		/// </summary>
		public int Reused { get; set; }

		/// <summary>
		/// Count of models skipped.
		/// </summary>
		public int Skipped { get; set; }

		/// <summary>
		/// Count of errors.
		/// </summary>
		public int Errors { get; set; }

		/// <summary>
		/// Informational messages about the import process.
		/// </summary>
		public IList<string> InfoMessages { get; private set; }

		/// <summary>
		/// Error messages.
		/// </summary>
		public IList<string> ErrorMessages { get; private set; }

		/// <summary>
		/// This is true when any count is positive. For example, Added 0, Reused 0, Skipped 0,
		/// Errors 1 gives true. Negative counts count as none.
		/// </summary>
		public bool HasCounts => !(Added <= 0 && Reused <= 0 && Skipped <= 0) || Errors > 0;

		public bool HasMessages => InfoMessages.Count > 0 || ErrorMessages.Count > 0;

		public bool HasResults => HasCounts || HasMessages;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="type"></param>
		public ImportTypeResults(Type type)
		{
			Type = type;
			InfoMessages = new List<string>();
			ErrorMessages = new List<string>();
		}

		/// <summary>
		/// Add an error.
		/// </summary>
		/// <param name="message"></param>
		public void AddError(string message)
		{
			// The count and the message list are updated together so that Errors matches
			// ErrorMessages.Count unless Errors is set directly.
			this.Errors++;
			this.ErrorMessages.Add(message);
		}
	}
	#endregion

	#region class ImportResults

	/// <summary>
	/// Import process statistics.
	/// </summary>
	public class ImportResults
	{
		/// <summary>
		/// Other messages.
		/// </summary>
		public IEnumerable<string> Messages { get; private set; }

		/// <summary>
		/// Statistics for each imported type.
		/// </summary>
		public IEnumerable<ImportTypeResults> TypeResults { get; private set; }

		/// <summary>
		/// The sequences are stored as given, without copying.
		/// </summary>
		public ImportResults(IEnumerable<string> messages, IEnumerable<ImportTypeResults> typeResults)
		{
			Messages = messages;
			TypeResults = typeResults;
		}
	}
	#endregion
}
