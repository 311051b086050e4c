/*
 * Turns the public properties of a model type into CSV export columns by reflection. A foreign-key
 * scalar property is dropped in favour of the reference property that names it. That reference
 * takes the key's column order and is exported as the referenced entity's Name. Columns are sorted
 * by ColumnAttribute order, and each holds a closure that reads its property from a model at
 * export time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Infrastructure
{
    public class CsvExportColumnBuilder<TModel>
        : ICsvExportColumnBuilder<TModel>
        where TModel : ModelBase
    {
        public IEnumerable<CsvExportColumn<TModel>> Build(IEnumerable<TModel> models)
        {
            var notMappedType = typeof(NotMappedAttribute);
            var foreignKeyType = typeof(ForeignKeyAttribute);
            var collectionType = typeof(ICollection<>);
            var modelEntityType = typeof(IModelEntity);

            var properties = typeof(TModel).GetProperties();
            var propertyCount = properties.Count();
            var columns = new List<CsvExportColumn<TModel>>(propertyCount);

            // Maps a foreign key property name to the reference property carrying its
            // ForeignKeyAttribute. For example, a Customer property marked
            // [ForeignKey("CustomerId")] gives CustomerId -> Customer. Two references naming the
            // same key make ToDictionary throw.
            var foreignKeyMap = properties
                .Select(p => new { p, fk = (ForeignKeyAttribute)Attribute.GetCustomAttribute(p, foreignKeyType, true) })
                .Where(c => !c.p.PropertyType.IsValueType && c.fk != null)
                .Select(c => new { Name = c.fk.Name, ReferenceName = c.p.Name })
                .ToDictionary(m => m.Name, m => m.ReferenceName);
            // Carries the key's ColumnAttribute over to its reference, so a CustomerId with Order
            // 2 gives Customer -> that attribute, and Customer is then sorted at position 2.
            var foreignRefColumnMap = properties
                .Select(p => new { p, column = p.GetCustomAttribute<ColumnAttribute>(true) })
                .Where(c => foreignKeyMap.ContainsKey(c.p.Name) && c.column != null)
                .Select(c => new { Name = foreignKeyMap[c.p.Name], Column = c.column })
                .ToDictionary(m => m.Name, m => m.Column);

            var properties2 = properties
                .Select(p => new { p, column = foreignRefColumnMap.ContainsKey(p.Name) ? foreignRefColumnMap[p.Name] : p.GetCustomAttribute<ColumnAttribute>(true) })
                .Where(c => c.p.CanRead && c.p.CanWrite 
                    && !Attribute.IsDefined(c.p, notMappedType, true) 
                    && !foreignKeyMap.ContainsKey(c.p.Name) && c.p.Name != "Id"
                    && !collectionType.IsAssignableFromGeneric(c.p.PropertyType))
                .OrderBy(c => c.column != null ? c.column.Order : propertyCount)
                .Select(c => c.p);

            foreach (var property in properties2)
            {
                var attributes = property.GetCustomAttributes(typeof(DisplayAttribute), true);
                var header = attributes.Length > 0 ? ((DisplayAttribute)attributes[0]).Name : property.Name;

                // A reference to an IModelEntity exports its Name. Null references and null values
                // export as an empty string rather than failing.
                if (!property.PropertyType.IsValueType && modelEntityType.IsAssignableFrom(property.PropertyType))
                    columns.Add(new CsvExportColumn<TModel>(header, m => { var p = (IModelEntity)property.GetValue(m); return p != null ? p.Name : string.Empty; }));
                else columns.Add(new CsvExportColumn<TModel>(header, m => (property.GetValue(m) ?? string.Empty).ToString()));
            }

            return columns;
        }
    }
}
