/*
 * Imports a CSV file into model objects. Import reads the header row, then parses each record with
 * a quote-aware parser that can span several physical lines, loads the record into one reused
 * CsvImportRow, and runs the configured serializers over it in repeated passes driven by
 * ImportModelManager. Each serializer builds a model from column and reference mappings, then
 * registers the row's key in a shared CsvImportModelIndex. That index assigns sequential ids per
 * type, so later serializers and rows can resolve references to models built earlier. Accepted
 * models are handed to import handlers on thread-pool tasks, each in its own service scope, and
 * errors are collected as messages instead of ending the import.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Infrastructure
{
    public class CsvImportModelIndex
    {
        /// <summary>
        /// One TypeIndex per model type, created on the first MapIndex for that type; ContainsIndex
        /// and GetId only read, so for an unmapped type they report false and null instead of
        /// throwing.
        /// </summary>
        private readonly ConcurrentDictionary<Type, TypeIndex> _typeIndexMap;

        public CsvImportModelIndex()
        {
            _typeIndexMap = new ConcurrentDictionary<Type, TypeIndex>();
        }

        public bool ContainsIndex(Type type, string index)
        {
            TypeIndex typeIndex;
            return _typeIndexMap.TryGetValue(type, out typeIndex) ? typeIndex.ContainsIndex(index) : false;
        }

        public System.Nullable<int> GetId(Type type, string index)
        {
            TypeIndex typeIndex;
            return _typeIndexMap.TryGetValue(type, out typeIndex) ? typeIndex.GetId(index) : default(int?);
        }   

        /// <summary>
        /// Returns the id for the key, registering it first if it is new; when the key is already
        /// mapped the existing id comes back and model is not touched. GetOrAdd builds a TypeIndex
        /// argument on every call, but only the first one stored for a type is kept.
        /// </summary>
        public int MapIndex(Type type, string index, ModelBase model)
        {
            var typeIndex = _typeIndexMap.GetOrAdd(type, new TypeIndex());
            return typeIndex.MapIndex(index, model);
        }

        private class TypeIndex
        {
            private readonly ConcurrentDictionary<string, int> _indexMap;

            /// <summary>
            /// Last sequential id handed out for this type; it starts at 0, so the first entity
            /// mapped gets Id 1 and the second gets Id 2.
            /// </summary>
            private int _lastId;

            public TypeIndex()
            {
                _indexMap = new ConcurrentDictionary<string, int>();
                lock (this) { _lastId = 0; }
            }

            public bool ContainsIndex(string index)
            {
                return _indexMap.ContainsKey(index);
            }

            public System.Nullable<int> GetId(string index)
            {
                int id;
                return _indexMap.TryGetValue(index, out id) ? id : default(int?);
            }

            public int MapIndex(string index, ModelBase model)
            {
                // The factory runs only for a key that is not yet present. An entity gets the next
                // sequential id, and that id is also written onto the model, so other models can
                // reference it before anything is persisted. Any other model is keyed by its hash
                // code instead.
                return _indexMap.GetOrAdd(index, i => {
                    int id;
                    if (model is IModelEntity)
                    {
                        // The lock keeps the counter consistent if MapIndex is called
                        // concurrently.
                        lock (this) { id = ++_lastId; }
                        ((IModelEntity)model).Id = id;
                    }
                    else id = model.GetHashCode();

                    return id;
                });
            }
        }
    }

    /// <summary>
    /// Holds the header layout plus the current record, and gives access to cells by header name.
    /// One instance is reused for every record; SetRow replaces the values, so readers always see
    /// the latest record.
    /// </summary>
    public class CsvImportRow
    {
        private readonly IDictionary<string, int> _columnIndexMap;

        private IList<string> _row;

        public string this[string column]
        {
            get
            {
                // Returns null for an unknown header or before the first SetRow, so every Get
                // overload falls back to its default in those cases.
                if (_row == null || !_columnIndexMap.ContainsKey(column))
                    return null;

                var index = _columnIndexMap[column];
                if (index < 0 || index >= _row.Count)
                    return null;

                return _row[index];
            }
        }

        public CsvImportRow(IList<string> columnHeaders)
        {
            if (columnHeaders == null || columnHeaders.Count == 0)
                throw new Exception("CSV must have one or more header columns.");

            _columnIndexMap = new Dictionary<string, int>(columnHeaders.Count);
            for (int i = 0; i < columnHeaders.Count; i++)
            {
                // Dictionary.Add throws on duplicate names, including names that become equal once
                // trimmed, such as "Name" and " Name ", so such a header row is rejected.
                _columnIndexMap.Add(columnHeaders[i].Trim(), i);
            }

        }

        public void SetRow(IList<string> row)
        {
            // A record with a different cell count is rejected, not padded; for example, a
            // 3-column header with a 2-cell record throws.
            if (row == null || row.Count != _columnIndexMap.Count)
                throw new Exception("CSV row must have same number of columns as header row.");

            _row = new List<string>(row.Count);
            for (int i = 0; i < row.Count; i++)
            {
                // Every cell is trimmed, so leading or trailing spaces inside quoted values are
                // lost as well.
                _row.Add(row[i].Trim());
            }
        }

        public string Get(string column)
        {
            return this[column];
        }

        public string Get(string column, string defaultValue)
        {
            var val = this[column];
            // Empty cells count as missing here, unlike Get(column), which returns an empty string
            // as it is.
            return !String.IsNullOrEmpty(val) ? val : defaultValue;
        }

        public bool Get(string column, bool defaultValue)
        {
            var val = this[column];
            bool valOut;
            // TryParse fails on null, so a missing column or an unparseable value such as "yes"
            // yields defaultValue.
            return bool.TryParse(val, out valOut) ? valOut : defaultValue;
        }

        public bool? Get(string column, bool? defaultValue)
        {
            var val = this[column];
            bool valOut;
            return bool.TryParse(val, out valOut) ? valOut : defaultValue;
        }

        public int Get(string column, int defaultValue)
        {
            var val = this[column];
            int valOut;
            // int.TryParse follows the current culture's number rules; "12" gives 12, while "abc"
            // or an empty cell gives defaultValue.
            return int.TryParse(val, out valOut) ? valOut : defaultValue;
        }

        public int? Get(string column, int? defaultValue)
        {
            var val = this[column];
            int valOut;
            return int.TryParse(val, out valOut) ? valOut : defaultValue;
        }

        public double Get(string column, double defaultValue)
        {
            var val = this[column];
            double valOut;
            // double.TryParse uses the current culture, so whether "1.5" or "1,5" parses depends
            // on it.
            return double.TryParse(val, out valOut) ? valOut : defaultValue;
        }

        public double? Get(string column, double? defaultValue)
        {
            var val = this[column];
            double valOut;
            return double.TryParse(val, out valOut) ? valOut : defaultValue;
        }

        public DateTime Get(string column, DateTime defaultValue)
        {
            var val = this[column];
            DateTime valOut;
            // DateTime.TryParse likewise follows the current culture's date formats.
            return DateTime.TryParse(val, out valOut) ? valOut : defaultValue;
        }

        public DateTime? Get(string column, DateTime? defaultValue)
        {
            var val = this[column];
            DateTime valOut;
            return DateTime.TryParse(val, out valOut) ? valOut : defaultValue;
        }

        /// <summary>
        /// Text before the first '(' trimmed; for example, "Acme Corp (ACME)" gives "Acme Corp",
        /// and a value that starts with '(' gives null.
        /// </summary>
        public string GetParentheticalFirst(string column)
        {
            return GetParenthetical(column, 1);
        }

        public string GetParentheticalFirst(string column, string defaultValue)
        {
            var val = GetParenthetical(column, 1);
            return !String.IsNullOrEmpty(val) ? val : defaultValue;
        }

        /// <summary>
        /// Text inside the parentheses trimmed, such as "ACME" from "Acme Corp (ACME)". Without
        /// parentheses this returns an empty string, which the overload that takes a default
        /// replaces with defaultValue.
        /// </summary>
        public string GetParentheticalSecond(string column)
        {
            return GetParenthetical(column, 3);
        }

        public string GetParentheticalSecond(string column, string defaultValue)
        {
            var val = GetParenthetical(column, 3);
            return !String.IsNullOrEmpty(val) ? val : defaultValue;
        }

        private string GetParenthetical(string column, int part)
        {
            var val = this[column];
            if (!String.IsNullOrEmpty(val))
            {
                // Group 1 is the text before the first '(' and group 3 the text inside an optional
                // following pair of parentheses; the pattern is anchored only at the start, so
                // anything after the closing ')' is ignored.
                var match = Regex.Match(val, "^([^(]+) *(\\(([^(]+)\\))?");
                if (match.Success)
                {
                    // Groups.Count is always 4 for this pattern, so parts 1 and 3 always take this
                    // branch; an unmatched optional group yields an empty Value, not null.
                    if (part > 0 && part < match.Groups.Count)
                        val = match.Groups[part].Value.Trim();
                    else if (part > 1)
                        val = null;
                }
                else val = null;
            }
            else val = null;

            return val;
        }
    }

    /// <summary>
    /// Turns a row into one model of Type. The key function identifies the row's model for
    /// de-duplication and for references from other serializers, the optional predicate filters
    /// rows, and the mappings fill in properties.
    /// </summary>
    public class CsvImportSerializer
    {
        private readonly Func<CsvImportRow, string> _getIndexValue;

        private readonly Func<CsvImportRow, bool> _shouldSerialize;

        public Type Type { get; private set; }

        public IList<CsvImportColumnMapping> ColumnMappings { get; private set; }

        public IList<CsvImportReferenceMapping> ReferenceMappings { get; private set; }

        public CsvImportSerializer(Type type, Func<CsvImportRow, string> getIndexValue)
            : this(type, getIndexValue, null, null, null)
        { }

        public CsvImportSerializer(Type type, Func<CsvImportRow, string> getIndexValue, Func<CsvImportRow, bool> shouldSerialize)
            : this(type, getIndexValue, shouldSerialize, null, null)
        { }

        public CsvImportSerializer(Type type, Func<CsvImportRow, string> getIndexValue, IEnumerable<CsvImportColumnMapping> columnMappings)
            : this(type, getIndexValue, null, columnMappings, null)
        { }

        public CsvImportSerializer(Type type, Func<CsvImportRow, string> getIndexValue, Func<CsvImportRow, bool> shouldSerialize, IEnumerable<CsvImportColumnMapping> columnMappings)
            : this(type, getIndexValue, shouldSerialize, columnMappings, null)
        { }

        public CsvImportSerializer(Type type, Func<CsvImportRow, string> getIndexValue, Func<CsvImportRow, bool> shouldSerialize, IEnumerable<CsvImportReferenceMapping> referenceMappings)
            : this(type, getIndexValue, shouldSerialize, null, referenceMappings)
        { }

        public CsvImportSerializer(Type type, Func<CsvImportRow, string> getIndexValue, IEnumerable<CsvImportColumnMapping> columnMappings, IEnumerable<CsvImportReferenceMapping> referenceMappings)
            : this(type, getIndexValue, null, columnMappings, referenceMappings)
        { }

        public CsvImportSerializer(Type type, Func<CsvImportRow, string> getIndexValue, Func<CsvImportRow, bool> shouldSerialize, IEnumerable<CsvImportColumnMapping> columnMappings, IEnumerable<CsvImportReferenceMapping> referenceMappings)
        {
            _getIndexValue = getIndexValue;
            _shouldSerialize = shouldSerialize;
            Type = type;
            // Null mapping sequences become empty lists, so Serialize can iterate without null
            // checks.
            ColumnMappings = new List<CsvImportColumnMapping>(columnMappings ?? Enumerable.Empty<CsvImportColumnMapping>());
            ReferenceMappings = new List<CsvImportReferenceMapping>(referenceMappings ?? Enumerable.Empty<CsvImportReferenceMapping>());
        }

        public bool ShouldSerialized(CsvImportModelIndex modelIndex, CsvImportRow row)
        {
            // A row is skipped once a model of this type has been mapped under the same key; for
            // example, two rows with key "A" for the same type yield one model, and the second row
            // is ignored for that type.
            return !modelIndex.ContainsIndex(Type, _getIndexValue(row)) && (_shouldSerialize == null || _shouldSerialize(row));
        }

        public ModelBase Serialize(CsvImportModelIndex modelIndex, CsvImportRow row)
        {
            // Type must have a public parameterless constructor.
            var model = (ModelBase)Type.GetConstructor(new Type[] { }).Invoke(new object[] { });

            foreach (var cm in ColumnMappings)
            {
                cm.Map(row, model);
            }

            // References run after columns but before this model is indexed, so they only resolve
            // keys of types already mapped, either by an earlier serializer in this row or from
            // earlier rows.
            foreach (var rm in ReferenceMappings)
            {
                rm.Map(modelIndex, row, model);
            }

            // Indexing comes last. It gives an IModelEntity its Id and makes the key visible to
            // later ShouldSerialized and reference lookups; if a mapping throws first, the key
            // stays unmapped.
            modelIndex.MapIndex(Type, _getIndexValue(row), model);

            return model;
        }
    }

    /// <summary>
    /// Fixes Type to TModel; the shorter overloads fill the omitted arguments with null.
    /// </summary>
    public class CsvImportSerializer<TModel> : CsvImportSerializer where TModel : ModelBase
    {
        public CsvImportSerializer(Func<CsvImportRow, string> getIndexValue)
            : this(getIndexValue, null, null, null)
        { }

        public CsvImportSerializer(Func<CsvImportRow, string> getIndexValue, Func<CsvImportRow, bool> shouldSerialize)
            : this(getIndexValue, shouldSerialize, null, null)
        { }

        public CsvImportSerializer(Func<CsvImportRow, string> getIndexValue, IEnumerable<CsvImportColumnMapping> columnMappings)
            : this(getIndexValue, null, columnMappings, null)
        { }

        public CsvImportSerializer(Func<CsvImportRow, string> getIndexValue, Func<CsvImportRow, bool> shouldSerialize, IEnumerable<CsvImportColumnMapping> columnMappings)
            : this(getIndexValue, shouldSerialize, columnMappings, null)
        { }

        public CsvImportSerializer(Func<CsvImportRow, string> getIndexValue, Func<CsvImportRow, bool> shouldSerialize, IEnumerable<CsvImportReferenceMapping> referenceMappings)
            : this(getIndexValue, shouldSerialize, null, referenceMappings)
        { }

        public CsvImportSerializer(Func<CsvImportRow, string> getIndexValue, IEnumerable<CsvImportColumnMapping> columnMappings, IEnumerable<CsvImportReferenceMapping> referenceMappings)
            : this(getIndexValue, null, columnMappings, referenceMappings)
        { }

        public CsvImportSerializer(Func<CsvImportRow, string> getIndexValue, Func<CsvImportRow, bool> shouldSerialize, IEnumerable<CsvImportColumnMapping> columnMappings, IEnumerable<CsvImportReferenceMapping> referenceMappings)
            : base(typeof(TModel), getIndexValue, shouldSerialize, columnMappings, referenceMappings)
        { }
    }

    /// <summary>
    /// Resolves one reference on a model. It reads a key from the row, looks that key up in the
    /// index under the referenced type, and passes the id it finds to a setter.
    /// </summary>
    public abstract class CsvImportReferenceMapping
    {
        private readonly Type _type;

        private readonly Func<CsvImportRow, string> _getIndexValue;

        /// <summary>
        /// Assigned by the generic subclass; Map invokes it with the model and the id.
        /// </summary>
        protected Delegate _setReferenceIdDelegate;

        public CsvImportReferenceMapping(Type type, Func<CsvImportRow, string> getIndexValue)
        {
            _type = type;
            _getIndexValue = getIndexValue;
        }

        public void Map(CsvImportModelIndex modelIndex, CsvImportRow row, ModelBase model)
        {
            var id = modelIndex.GetId(_type, _getIndexValue(row));
            // A key that is not found leaves the reference unset, without an error.
            if (id != null)
                _setReferenceIdDelegate.DynamicInvoke(model, id);
        }
    }

    /// <summary>
    /// TModel is the model being built, and TRef is the referenced type whose keys are searched.
    /// </summary>
    public class CsvImportReferenceMapping<TModel, TRef> : CsvImportReferenceMapping
        where TModel : ModelBase
        where TRef : ModelBase
    {
        public CsvImportReferenceMapping(Func<CsvImportRow, string> getIndexValue, Action<TModel, int> setReferenceId)
            : base(typeof(TRef), getIndexValue)
        {
            _setReferenceIdDelegate = setReferenceId;
        }
    }

    /// <summary>
    /// Copies one value from the row onto a model through two delegates supplied by the generic
    /// subclass; DynamicInvoke lets the untyped base call them.
    /// </summary>
    public abstract class CsvImportColumnMapping
    {
        protected Delegate _getRowValueDelegate;

        protected Delegate _setPropertyValueDelegate;

        public void Map(CsvImportRow row, ModelBase model)
        {
            _setPropertyValueDelegate.DynamicInvoke(model, _getRowValueDelegate.DynamicInvoke(row));
        }
    }

    public class CsvImportColumnMapping<TModel, TProperty> : CsvImportColumnMapping
        where TModel : ModelBase
    {
        public CsvImportColumnMapping(Func<CsvImportRow, TProperty> getRowValue, Action<TModel, TProperty> setPropertyValue)
        {
            _getRowValueDelegate = getRowValue;
            _setPropertyValueDelegate = setPropertyValue;
        }
    }

    public class CsvImporter<TModel> : InfrastructureService<ICsvImporter>,
        ICsvImporter<TModel> where TModel : ModelBase
    {
        private static char[] _delimChars = new char[] { ',', '"' };

        private readonly IServiceResolver _serviceResolver;

        private readonly IImportHandlerBuilder _handlerBuilder;

        private readonly ICsvImportSerializerBuilder<TModel> _serializerBuilder;

        /// <summary>
        /// Shared by all rows and kept across Import calls on the same instance, so keys imported
        /// by an earlier call count as already present in a later one.
        /// </summary>
        private readonly CsvImportModelIndex _modelIndex;

        public CsvImporter(IRepository repository, IAuthorizer authorizer, ILogger<ICsvImporter> logger, IServiceResolver serviceResolver, IImportHandlerBuilder handlerBuilder, ICsvImportSerializerBuilder<TModel> serializerBuilder)
            : base(repository, authorizer, logger)
        {
            _serviceResolver = serviceResolver;
            _handlerBuilder = handlerBuilder;
            _serializerBuilder = serializerBuilder;
            _modelIndex = new CsvImportModelIndex();
        }

        /// <summary>
        /// Returns the results gathered by the manager; errors are reported there rather than
        /// thrown. persistChanges goes to the manager, and it also decides whether each import is
        /// logged.
        /// </summary>
        public ImportResults Import(string filePath, bool persistChanges)
        {
            var handlerMap = _handlerBuilder.Build();
            var serializerList = _serializerBuilder.Build();
            // Each model type is handed to the manager once, even when several serializers produce
            // it.
            var types = serializerList.Select(s => s.Type).Distinct();
            var manager = new ImportModelManager(_serviceResolver, handlerMap, persistChanges, types);
            CsvImportRow headerRow;
            int linePosition;

            try
            {
                using (var sr = new StreamReader(filePath))
                {
                    headerRow = GetHeaderRow(sr);
                    // linePosition counts records, not physical lines: the header is 1, and a
                    // quoted value spanning several lines still advances it by one.
                    linePosition = 1;
                    while (!sr.EndOfStream)
                    {
                        try
                        {
                            linePosition++;
                            var row = ParseRow(sr);
                            // A blank line parses to an empty list and is skipped before SetRow.
                            if (row != null && row.Count > 0)
                            {
                                headerRow.SetRow(row);
                                ImportRow(headerRow, manager, serializerList);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A bad record is reported and the loop moves on to the next one.
                            manager.Messages.Add("Error parsing CSV row " + linePosition + ": " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures opening the file or reading the header end the import here, keeping
                // whatever was collected so far.
                manager.Messages.Add("Error importing CSV file: " + ex.Message);
            }

            var results = manager.GetResults();

            return results;
        }

        /// <summary>
        /// Runs passes over one record until the manager reports it complete. Within a pass,
        /// serializers run in list order, so a serializer whose references point at another type
        /// should come after the serializer that builds that type.
        /// </summary>
        private void ImportRow(CsvImportRow row, ImportModelManager manager, IEnumerable<CsvImportSerializer> serializers)
        {
            manager.Reset();
            while (!manager.IsComplete)
            {
                manager.PrePassProcess();

                foreach (var serializer in serializers)
                {
                    ImportModel(row, manager, serializer, _modelIndex);
                }

                manager.PostPassProcess();
            }
        }

        /// <summary>
        /// Builds one model for a serializer and queues its import. It skips a type the manager
        /// does not know or marks as not importable or already processed, a type with no handler,
        /// and a row that is filtered out or whose key is already mapped.
        /// </summary>
        private static void ImportModel(CsvImportRow row, ImportModelManager manager, CsvImportSerializer serializer, CsvImportModelIndex modelIndex)
        {
            var modelTypeMeta = manager.GetModelTypeMetaData(serializer.Type);
            if (modelTypeMeta != null && modelTypeMeta.Importable && !modelTypeMeta.Processed
                && modelTypeMeta.HandlerType != null && serializer.ShouldSerialized(modelIndex, row))
            {
                ModelBase model = null;
                try
                {
                    model = serializer.Serialize(modelIndex, row);
                }
                catch (Exception ex)
                {
                    // Serialization errors are recorded against the type's results, and nothing is
                    // queued.
                    modelTypeMeta.Results.AddError("Error deserializing " + modelTypeMeta.Type.GetDescription() + ": " + ex.Message);
                    return;
                }

                if (model != null && !manager.IsSkipping(model))
                    manager.Tasks.Add(Task.Run(() => ImportModel(manager, modelTypeMeta, model)));
            }
        }

        /// <summary>
        /// Imports one model through its type's handler inside a fresh service scope, so each model
        /// gets its own repository, logger and handler.
        /// </summary>
        private static void ImportModel(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
        {
            using (var ls = manager.ServiceResolver.GetSubScope())
            {
                var r = ls.GetService<IRepository>();
                var l = ls.GetService<ILogger>();

                try
                {
                    var h = (IImportHandler)ls.GetService(modelTypeMeta.HandlerType);
                    // The model the handler returns replaces the local one, and that is the
                    // instance that gets logged.
                    model = h.Import(manager, modelTypeMeta, model);

                    if (manager.PersistChanges)
                        l.Log(manager.CurrentUser.Id, modelTypeMeta.TargetId, (int)LogEvent.Import, model);
                }
                catch (Exception ex)
                {
                    // The entity's Name is added when available; if the handler threw, model is
                    // still the serialized instance.
                    modelTypeMeta.Results.AddError(
                        "Error importing " + modelTypeMeta.Type.GetDescription() + 
                        (model != null && model is IModelEntity ? " '" + ((IModelEntity)model).Name + "'" : string.Empty) + 
                        ": " + ex.Message);
                    // Drops whatever this scope's repository has pending, so a failed model leaves
                    // nothing staged in it.
                    r.Discard();
                }
            }
        }

        /// <summary>
        /// Parse errors and an empty first record both surface as exceptions, which Import reports
        /// as a file error.
        /// </summary>
        private static CsvImportRow GetHeaderRow(StreamReader sr)
        {
            IList<string> row;
            try
            {
                row = ParseRow(sr);
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing header row: " + ex.Message, ex);
            }

            if (row == null || row.Count == 0)
                throw new Exception("CSV file is empty or invalid.");

            return new CsvImportRow(row);
        }

        /// <summary>
        /// Reads one CSV record, which may cover several physical lines when a double-quoted value
        /// contains line breaks. Commas split columns; a column that starts with a double quote may
        /// contain commas and line breaks, and uses two quotes for a literal one. For example, the
        /// line a,"x,y",b yields three columns: 'a', 'x,y' and 'b'.
        /// </summary>
        private static IList<string> ParseRow(StreamReader sr)
        {
            var row = new List<string>();
            // multiline is true while inside a quoted column, and sb collects that column's text
            // across delimiters and lines.
            var multiline = false;
            var sb = new StringBuilder();

            do
            {
                var line = sr.ReadLine();
                // current is the start of the span being examined and next is the delimiter that
                // ends it; both restart at -1 for each physical line.
                var current = -1;
                var next = -1;

                if (line == null)
                {
                    if (multiline)
                        throw new Exception("File ended before double-quoted column was terminated.");
                    // At end of input outside quotes, the columns read so far are returned, which
                    // is an empty list when no line was left.
                    return row;
                }

                while (Advance(line, _delimChars, ref current, ref next))
                {
                    if (line[next] == ',')
                    {
                        // Inside quotes the span includes the comma, so it stays as text; outside
                        // quotes the comma ends a column.
                        if (multiline)
                            sb.Append(line.Substring(current, next - current + 1));
                        else
                            row.Add(line.Substring(current, next - current));
                    }
                    else
                    {
                        if (multiline)
                        {
                            sb.Append(line.Substring(current, next - current));
                            // Inside a quoted column a quote must be followed by another quote, a
                            // comma, or the end of the line, and end of line counts as a comma;
                            // "a""b" gives a"b. Incrementing next makes the following Advance skip
                            // that second quote or comma.
                            var p = ++next < line.Length ? line[next] : ',';
                            if (p == '"')
                                sb.Append("\"");
                            else if (p == ',')
                            {
                                row.Add(sb.ToString());
                                sb.Clear();
                                multiline = false;
                            }
                            else
                                throw new Exception("Single double-quotes must only exist at column boundaries.");
                        }
                        else
                        {
                            // An opening quote is accepted only as the first character of a
                            // column.
                            if (next == current)
                                multiline = true;
                            else
                                throw new Exception("Double quote found outside double-quoted column.");
                        }
                    }
                }

                // Text after the last delimiter is either the final column or, inside quotes, part
                // of a quoted value that continues on the next line.
                if (current >= 0 && current < line.Length)
                {
                    if (multiline)
                        sb.Append(line.Substring(current));
                    else
                        row.Add(line.Substring(current));
                }

                if (multiline)
                    sb.Append("\r\n");
                else if (line.Length > 0 && current == line.Length)
                    row.Add(string.Empty);
            } while (multiline);

            return row;
        }

        /// <summary>
        /// Moves current past the previous delimiter and finds the next comma or quote from there.
        /// Returns false when the line is used up or no delimiter remains; in the second case
        /// current still marks the trailing text and next is -1.
        /// </summary>
        private static bool Advance(string line, char[] delimChars, ref int current, ref int next)
        {
            current = next + 1;
            if (current < 0 || current >= line.Length)
                return false;

            next = line.IndexOfAny(delimChars, current);
            return next >= 0;
        }
    }
}
