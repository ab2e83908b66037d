// Stand-in for the Access/Jet engine behind System.Data.OleDb (see OleDbConnection.cs): a command and its
// parameters, run by SQLite. The Jet SQL that SQLite does not take is translated: parameters are bound by
// position whatever their names ('?' or '@name'), a #date# literal (written in the current culture) becomes
// the stored text 'yyyy-MM-dd HH:mm:ss', and SELECT TOP n becomes LIMIT n. DateTime values are bound as that
// same text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal enum OleDbType
    {
        Integer,
        Date
    }

    internal class OleDbParameter
    {
        public object Value { get; set; }
    }

    internal class OleDbParameterCollection : List<OleDbParameter>
    {
        public OleDbParameter Add(string name, OleDbType type)
        {
            return AddWithValue(name, null);
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            OleDbParameter parameter = new OleDbParameter();
            parameter.Value = value;
            Add(parameter);
            return parameter;
        }
    }

    internal class OleDbCommand
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
        private OleDbParameterCollection parameters = new OleDbParameterCollection();

        public string CommandText { get; set; }

        public OleDbConnection Connection { get; set; }

        public OleDbParameterCollection Parameters
        {
            get { return parameters; }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
                return command.ExecuteNonQuery();
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(ToSqlite().ExecuteReader());
        }

        /// <summary>The command in SQLite's SQL, its parameters bound by position as @p0, @p1, ...</summary>
        internal SqliteCommand ToSqlite()
        {
            StringBuilder sql = new StringBuilder();
            int count = 0;
            string text = CommandText;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    int end = text.IndexOf(c == '[' ? ']' : c, i + 1);
                    end = end < 0 ? text.Length - 1 : end;
                    sql.Append(text, i, end - i + 1);
                    i = end;
                }
                else if (c == '?' || (c == '@' && i + 1 < text.Length && (char.IsLetterOrDigit(text[i + 1]) || text[i + 1] == '_')))
                {
                    while (c == '@' && i + 1 < text.Length && (char.IsLetterOrDigit(text[i + 1]) || text[i + 1] == '_'))
                        i++;
                    sql.Append("@p").Append(count++);
                }
                else if (c == '#' && text.IndexOf('#', i + 1) > i)
                {
                    int end = text.IndexOf('#', i + 1);
                    DateTime date = DateTime.Parse(text.Substring(i + 1, end - i - 1), CultureInfo.CurrentCulture);
                    sql.Append('\'').Append(date.ToString(DateFormat, CultureInfo.InvariantCulture)).Append('\'');
                    i = end;
                }
                else
                {
                    sql.Append(c);
                }
            }
            Match top = Top.Match(sql.ToString());
            if (top.Success)
                sql.Remove(top.Index, top.Length).Insert(0, "SELECT ").Append(" LIMIT ").Append(top.Groups[1].Value);

            SqliteCommand command = new SqliteCommand(sql.ToString(), Connection.Engine);
            for (int i = 0; i < count && i < parameters.Count; i++)
            {
                object value = parameters[i].Value ?? DBNull.Value;
                if (value is DateTime)
                    value = ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
                command.Parameters.AddWithValue("@p" + i, value);
            }
            return command;
        }
    }
}
