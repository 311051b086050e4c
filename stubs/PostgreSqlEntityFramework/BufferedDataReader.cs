// Stand-in for SQL Server's Entity Framework 6 provider (System.Data.SqlClient / EntityFramework.SqlServer),
// on PostgreSQL through Npgsql: SQL Server lets a connection run a command while another command's reader is
// open (MultipleActiveResultSets: a query run while the rows of another are enumerated, lazy loading); Npgsql
// allows one open reader per connection. So every reader EF gets is read to its end into memory first (all its
// results), which frees the connection, and EF reads this copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace PostgreSqlEntityFramework
{
    internal sealed class BufferedDataReader : DbDataReader
    {
        private sealed class Result
        {
            public string[] Names;
            public Type[] Types;
            public string[] DataTypeNames;
            public readonly List<object[]> Rows = new List<object[]>();
        }

        private readonly List<Result> _results = new List<Result>();
        private readonly int _recordsAffected;
        private int _result;
        private int _row = -1;
        private bool _closed;

        public BufferedDataReader(DbDataReader reader)
        {
            using (reader)
            {
                do
                {
                    Result result = new Result
                    {
                        Names = new string[reader.FieldCount],
                        Types = new Type[reader.FieldCount],
                        DataTypeNames = new string[reader.FieldCount]
                    };
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        result.Names[i] = reader.GetName(i);
                        result.Types[i] = reader.GetFieldType(i);
                        result.DataTypeNames[i] = reader.GetDataTypeName(i);
                    }
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        result.Rows.Add(values);
                    }
                    _results.Add(result);
                }
                while (reader.NextResult());
                _recordsAffected = reader.RecordsAffected;
            }
        }

        private Result Current
        {
            get { return _results[_result]; }
        }

        private object[] Row
        {
            get
            {
                if (_row < 0 || _row >= Current.Rows.Count)
                {
                    throw new InvalidOperationException("No row is available.");
                }
                return Current.Rows[_row];
            }
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return Current.Names.Length; }
        }

        public override bool HasRows
        {
            get { return Current.Rows.Count > 0; }
        }

        public override bool IsClosed
        {
            get { return _closed; }
        }

        public override int RecordsAffected
        {
            get { return _recordsAffected; }
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        /// <summary>
        /// This only sets a flag, and rows stay readable afterwards. SqlDataReader throws
        /// InvalidOperationException on reads after Close. The source reader was already disposed
        /// by the constructor.
        /// </summary>
        public override void Close()
        {
            _closed = true;
        }

        /// <summary>
        /// SqlDataReader returns a DataTable describing the columns. Here it throws, so only the
        /// names, field types and data type names stored per result can be read.
        /// </summary>
        public override DataTable GetSchemaTable()
        {
            throw new NotSupportedException();
        }

        public override bool NextResult()
        {
            if (_result + 1 >= _results.Count)
            {
                return false;
            }
            _result++;
            _row = -1;
            return true;
        }

        public override bool Read()
        {
            if (_row + 1 >= Current.Rows.Count)
            {
                _row = Current.Rows.Count;
                return false;
            }
            _row++;
            return true;
        }

        public override string GetName(int ordinal)
        {
            return Current.Names[ordinal];
        }

        public override int GetOrdinal(string name)
        {
            int ordinal = Array.IndexOf(Current.Names, name);
            if (ordinal < 0)
            {
                ordinal = Array.FindIndex(Current.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            }
            if (ordinal < 0)
            {
                throw new IndexOutOfRangeException(name);
            }
            return ordinal;
        }

        public override Type GetFieldType(int ordinal)
        {
            return Current.Types[ordinal];
        }

        public override string GetDataTypeName(int ordinal)
        {
            return Current.DataTypeNames[ordinal];
        }

        public override object GetValue(int ordinal)
        {
            return Row[ordinal];
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            Array.Copy(Row, values, count);
            return count;
        }

        public override bool IsDBNull(int ordinal)
        {
            return Row[ordinal] == null || Row[ordinal] is DBNull;
        }

        public override bool GetBoolean(int ordinal)
        {
            return Convert.ToBoolean(Row[ordinal]);
        }

        public override byte GetByte(int ordinal)
        {
            return Convert.ToByte(Row[ordinal]);
        }

        public override char GetChar(int ordinal)
        {
            return Convert.ToChar(Row[ordinal]);
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return (DateTime)Row[ordinal];
        }

        public override decimal GetDecimal(int ordinal)
        {
            return Convert.ToDecimal(Row[ordinal]);
        }

        public override double GetDouble(int ordinal)
        {
            return Convert.ToDouble(Row[ordinal]);
        }

        public override float GetFloat(int ordinal)
        {
            return Convert.ToSingle(Row[ordinal]);
        }

        public override Guid GetGuid(int ordinal)
        {
            return (Guid)Row[ordinal];
        }

        public override short GetInt16(int ordinal)
        {
            return Convert.ToInt16(Row[ordinal]);
        }

        public override int GetInt32(int ordinal)
        {
            return Convert.ToInt32(Row[ordinal]);
        }

        public override long GetInt64(int ordinal)
        {
            return Convert.ToInt64(Row[ordinal]);
        }

        public override string GetString(int ordinal)
        {
            return (string)Row[ordinal];
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte[] data = (byte[])Row[ordinal];
            if (buffer == null)
            {
                return data.Length;
            }
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            string data = (string)Row[ordinal];
            if (buffer == null)
            {
                return data.Length;
            }
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            data.CopyTo((int)dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }
    }
}
