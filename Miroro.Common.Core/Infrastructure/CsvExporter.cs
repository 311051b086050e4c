/*
 * Collects columns and rows for one model type and writes them as comma-separated text to a new
 * temporary file, returning its path. Each added row is checked for read permission against the
 * Target record matching the model type's name. Values are quoted by the usual CSV rules before
 * being joined, and rows and columns keep the order they were added in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
    public class CsvExporter<TModel>
        : InfrastructureService<IExporter>, ICsvExporter<TModel>
        where TModel : ModelBase
    {
        private readonly int _targetId;
        
        private readonly List<CsvExportColumn<TModel>> _columns;
        private readonly List<TModel> _rows;

        public CsvExporter(IRepository repository, IAuthorizer authorizer, ILogger<IExporter> logger) 
            : base(repository, authorizer, logger)
        {
            var typeName = typeof(TModel).Name;
            // Single throws unless exactly one Target has this type name, so the exporter cannot
            // be built for a model type without such a record.
            _targetId = _repository.GetAll<Target>(m => m.Type == typeName).Single().Id;

            _columns = new List<CsvExportColumn<TModel>>();
            _rows = new List<TModel>();
        }

        public void AddColumn(string header, Func<TModel, string> selector)
        {
            AddColumn(new CsvExportColumn<TModel>(header, selector));
        }
        public void AddColumn(CsvExportColumn<TModel> column)
        {
            _columns.Add(column);
        }
        public void AddColumns(IEnumerable<CsvExportColumn<TModel>> columns)
        {
            _columns.AddRange(columns);
        }
        public void AddRows(IEnumerable<TModel> models)
        {
            foreach (var model in models)
            {
                AddRow(model);
            }
        }
        public void AddRow(TModel model)
        {
            // Each row is checked on its own, against that model, before it is stored.
            _authorizer.AssertPermission(_targetId, (int)OperationType.Read, model);
            _rows.Add(model);
        }

        public string Export()
        {
            // GetTempFileName creates the empty file, which the writer then fills. The caller
            // receives the path and is left to delete the file.
            var tempFilePath = Path.GetTempFileName();
            
            using (var writer = new StreamWriter(tempFilePath))
            {
                writer.WriteLine(GetDelimitedHeaderValues());

                foreach (var entity in _rows)
                {
                    writer.WriteLine(GetDelimitedRow(entity));
                }
            }

            return tempFilePath;
        }

        private string GetDelimitedHeaderValues()
        {
            var headers = _columns.Select(c => EscapeValue(c.Header)).ToList();
            // A file starting with the bare letters ID is taken for SYLK format by Excel. For that
            // reason, a first header of exactly ID is written in quotes.
            if (headers.Count > 0 && headers[0] == "ID") headers[0] = "\"ID\"";
            
            return JoinValues(headers);
        }
        private string GetDelimitedRow(TModel model)
        {
            return JoinValues(_columns.Select(c => EscapeValue(c.GetValue(model))));
        }

        private static readonly char[] _escapableChars = { ',', '"', '\r', '\n' };
        /// <summary>
        /// Null and empty become empty. A value holding a comma, quote or line break is wrapped in
        /// quotes with inner quotes doubled, so a"b becomes "a""b".
        /// </summary>
        private static string EscapeValue(string value)
        {
            if (String.IsNullOrEmpty(value)) return String.Empty;
            else if (value.IndexOfAny(_escapableChars) >= 0) return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }

        private static string JoinValues(IEnumerable<string> escapedValues)
        {
            return String.Join(",", escapedValues);
        }
    }
}
