// Stand-in for the Visual FoxPro ODBC driver ({Microsoft Visual FoxPro Driver}, SourceType=DBF) reached through
// System.Data.Odbc, which cannot be had here. Compiled into each assembly that reads FoxPro free tables, where
// these types win over System.Data's. SourceDB names the folder of free tables; each table <name>.dbf is kept
// there as a SQLite file holding the table <name>, and all of them are attached under their names ('\' is
// read as '/'). The FoxPro SQL is handed to SQLite with ctod('MM/dd/yy') read as that date ('yyyy-MM-dd',
// compared with the stored text 'yyyy-MM-dd HH:mm:ss'); a column declared DATETIME comes back as a DateTime.
// The driver's other options are accepted and not used.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.Odbc
{
    internal class OdbcConnection
    {
        private SqliteConnection connection;

        public string ConnectionString { get; set; }

        internal SqliteConnection Engine
        {
            get { return connection; }
        }

        public void Open()
        {
            string sourceDB = null;
            foreach (string part in ConnectionString.Split(';'))
            {
                int i = part.IndexOf('=');
                if (i > 0 && part.Substring(0, i).Trim().Equals("SourceDB", StringComparison.OrdinalIgnoreCase))
                    sourceDB = part.Substring(i + 1).Trim().Replace('\\', '/');
            }
            if (sourceDB == null || !Directory.Exists(sourceDB))
                throw new DirectoryNotFoundException("Invalid path or file name: " + sourceDB);
            connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            foreach (string file in Directory.GetFiles(sourceDB))
            {
                if (Path.GetExtension(file).Equals(".dbf", StringComparison.OrdinalIgnoreCase))
                {
                    string sql = string.Format("ATTACH DATABASE '{0}' AS [{1}]", file.Replace("'", "''"), Path.GetFileNameWithoutExtension(file));
                    using (SqliteCommand command = new SqliteCommand(sql, connection))
                        command.ExecuteNonQuery();
                }
            }
        }

        public void Close()
        {
            if (connection != null)
                connection.Close();
        }

        public OdbcCommand CreateCommand()
        {
            OdbcCommand command = new OdbcCommand();
            command.Connection = this;
            return command;
        }
    }

    internal class OdbcCommand
    {
        private static readonly Regex Ctod = new Regex(@"ctod\(\s*'([^']*)'\s*\)", RegexOptions.IgnoreCase);

        public string CommandText { get; set; }

        public OdbcConnection Connection { get; set; }

        public OdbcDataReader ExecuteReader()
        {
            string sql = Ctod.Replace(CommandText, m => "'" + DateTime.ParseExact(m.Groups[1].Value, "MM/dd/yy",
                CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + "'");
            return new OdbcDataReader(new SqliteCommand(sql, Connection.Engine).ExecuteReader());
        }
    }

    internal class OdbcDataReader
    {
        private SqliteDataReader reader;

        internal OdbcDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public object this[string name]
        {
            get { return reader[name]; }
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
