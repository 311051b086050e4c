// Stand-in for WebEOC's SOAP API (api.asmx): the boards it holds, kept in memory.
// A board holds tables (one per view name IRIS uses: its WebEocType names and "JoinField"); a table holds records
// numbered by dataid (from 1, per table); a record holds its fields in the order written and, for a related record,
// the table and dataid of its parent. Each board starts with the JoinField record (dataid 1) that WebEocClient
// reads to learn, per child-join type, the name of the field holding the joined record's dataid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WebEoc
{
    internal class Record
    {
        public int DataId;
        public readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
        public string RelatedTable;
        public int? RelatedDataId;

        public string Get(string name)
        {
            foreach (var field in Fields)
            {
                if (string.Equals(field.Key, name, StringComparison.OrdinalIgnoreCase)) return field.Value;
            }
            return null;
        }

        public void Set(string name, string value)
        {
            var i = Fields.FindIndex(f => string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase));
            if (i >= 0) Fields[i] = new KeyValuePair<string, string>(Fields[i].Key, value);
            else Fields.Add(new KeyValuePair<string, string>(name, value));
        }
    }

    internal class Table
    {
        public int NextDataId = 1;
        public readonly SortedDictionary<int, Record> Records = new SortedDictionary<int, Record>();
    }

    internal class Board
    {
        // Child-join types of WebEocTypeInfo (not internal) and the type they join: JoinField_<child> = <child>_<join>.
        private static readonly string[][] JoinTypes =
        {
            new[] { "ResourceCertification", "Certification" },
            new[] { "ResourceContact", "Contact" },
            new[] { "ResourceContactGroup", "ContactGroup" },
            new[] { "ResourceContract", "Contract" },
            new[] { "ResourceCustomAttributeValue", "CustomAttributeValue" },
        };

        public readonly string Name;
        private readonly Dictionary<string, Table> _tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);

        public Board(string name)
        {
            Name = name;
            var joinField = new Record();
            foreach (var t in JoinTypes) joinField.Set("JoinField_" + t[0], t[0] + "_" + t[1]);
            Add("JoinField", joinField);
        }

        private Table GetTable(string view, bool create)
        {
            Table table;
            if (!_tables.TryGetValue(view ?? "", out table) && create)
            {
                table = new Table();
                _tables.Add(view, table);
            }
            return table;
        }

        public Record Find(string view, int dataId)
        {
            var table = GetTable(view, false);
            Record record;
            return table != null && table.Records.TryGetValue(dataId, out record) ? record : null;
        }

        private Record FindOrFail(string view, int dataId)
        {
            var record = Find(view, dataId);
            if (record == null) throw new SoapFault($"Record {dataId} does not exist in view \"{view}\" of board \"{Name}\"");
            return record;
        }

        public int Add(string view, Record record)
        {
            if (string.IsNullOrEmpty(view)) throw new SoapFault("A view name is required");
            var table = GetTable(view, true);
            record.DataId = table.NextDataId++;
            table.Records.Add(record.DataId, record);
            return record.DataId;
        }

        public int AddRelated(string view, Record record, string relatedTable, int relatedDataId)
        {
            FindOrFail(relatedTable, relatedDataId);
            record.RelatedTable = relatedTable;
            record.RelatedDataId = relatedDataId;
            return Add(view, record);
        }

        public int Update(string view, int dataId, IEnumerable<KeyValuePair<string, string>> fields)
        {
            var record = FindOrFail(view, dataId);
            foreach (var field in fields) record.Set(field.Key, field.Value);
            return dataId;
        }

        // A related data id of 0 unlinks the record from its parent (WebEocClient's delete of a child record sends 0).
        public int UpdateRelated(string view, int dataId, IEnumerable<KeyValuePair<string, string>> fields, string relatedTable, int relatedDataId)
        {
            var record = FindOrFail(view, dataId);
            if (relatedDataId != 0) FindOrFail(relatedTable, relatedDataId);
            foreach (var field in fields) record.Set(field.Key, field.Value);
            record.RelatedTable = relatedTable;
            record.RelatedDataId = relatedDataId;
            return dataId;
        }

        // Records of a view whose fields equal every field of the filter (compared as SQL Server would: case-insensitively).
        public IEnumerable<Record> Filter(string view, IList<KeyValuePair<string, string>> filter)
        {
            var table = GetTable(view, false);
            if (table == null) return Enumerable.Empty<Record>();
            // Both values are trimmed at both ends, and a field the record lacks counts as empty.
            // SQL Server's = ignores only trailing blanks, and a NULL column equals nothing.
            return table.Records.Values.Where(r => filter.All(f => string.Equals((r.Get(f.Key) ?? "").Trim(), (f.Value ?? "").Trim(), StringComparison.OrdinalIgnoreCase)));
        }

        // WebEOC's data answer: <data><record dataid="…" Field="…" …/></data>; a related record also names its parent.
        public static string ToXml(IEnumerable<Record> records)
        {
            var doc = new XmlDocument();
            var data = doc.AppendChild(doc.CreateElement("data"));
            foreach (var record in records)
            {
                var element = (XmlElement)data.AppendChild(doc.CreateElement("record"));
                element.SetAttribute("dataid", record.DataId.ToString());
                if (record.RelatedTable != null)
                {
                    element.SetAttribute("relatedtable", record.RelatedTable);
                    element.SetAttribute("relateddataid", record.RelatedDataId.ToString());
                }
                foreach (var field in record.Fields)
                {
                    if (element.HasAttribute(field.Key)) continue;
                    element.SetAttribute(field.Key, field.Value ?? "");
                }
            }
            return doc.OuterXml;
        }

        // The XmlData / XmlUserFilter a caller sends: <data><Field>value</Field>…</data>.
        public static List<KeyValuePair<string, string>> ParseFields(string xml)
        {
            var fields = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrWhiteSpace(xml)) return fields;
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                throw new SoapFault("Invalid XML data: " + ex.Message);
            }
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element) fields.Add(new KeyValuePair<string, string>(node.LocalName, node.InnerText));
            }
            return fields;
        }

        public static Record NewRecord(string xml)
        {
            var record = new Record();
            foreach (var field in ParseFields(xml)) record.Set(field.Key, field.Value);
            return record;
        }
    }

    internal class SoapFault : Exception
    {
        public SoapFault(string message) : base(message) { }
    }
}
