// Stand-in for the Access/Jet engine behind System.Data.OleDb (see OleDbConnection.cs): a reader over SQLite's.
// As in Jet, a column name that a join returns twice is read as table.column; a column declared DATETIME
// comes back as a DateTime.
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbDataReader
    {
        private SqliteDataReader reader;
        private Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                if (ordinals.ContainsKey(name))
                {
                    DataRowCollection columns = reader.GetSchemaTable().Rows;
                    ordinals[columns[ordinals[name]]["BaseTableName"] + "." + name] = ordinals[name];
                    ordinals[columns[i]["BaseTableName"] + "." + name] = i;
                }
                else
                {
                    ordinals[name] = i;
                }
            }
        }

        public object this[string name]
        {
            get
            {
                int i;
                if (!ordinals.TryGetValue(name, out i))
                    throw new IndexOutOfRangeException(name);
                return reader.GetValue(i);
            }
        }

        public object this[int i]
        {
            get { return reader.GetValue(i); }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
