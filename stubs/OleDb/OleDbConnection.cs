// Stand-in for the Access/Jet engine behind System.Data.OleDb, which Mono does not implement: the OleDb types
// the code calls hand their work on to SQLite through Mono.Data.Sqlite. Compiled into each assembly that uses
// OleDb (UsesOleDb=true in a plug-in csproj), where these types win over System.Data's.
// Data Source is a SQLite file (|DataDirectory| is the AppDomain's DataDirectory, else the program's folder;
// '\' is read as '/'). A file that is missing is made from the script of the same name ending in .sql beside
// it (bin/client.sql makes bin/client.mdb), else opening fails as Jet does. A Data Source that is a folder
// (Paradox tables, Extended Properties=Paradox 5.x) holds one SQLite file <table>.db per table: each is
// attached under its table name. Provider, passwords and Extended Properties are accepted and not used.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection
    {
        private SqliteConnection connection;

        public string ConnectionString { get; set; }

        internal SqliteConnection Engine
        {
            get { return connection; }
        }

        public void Open()
        {
            string source = null;
            foreach (string part in ConnectionString.Split(';'))
            {
                int i = part.IndexOf('=');
                if (i > 0 && part.Substring(0, i).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    source = part.Substring(i + 1).Trim();
            }
            if (string.IsNullOrEmpty(source))
                throw new InvalidOperationException("The ConnectionString names no Data Source.");
            string dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            source = source.Replace("|DataDirectory|", dataDirectory).Replace('\\', '/');

            if (Directory.Exists(source))
            {
                connection = new SqliteConnection("Data Source=:memory:");
                connection.Open();
                foreach (string file in Directory.GetFiles(source))
                {
                    if (Path.GetExtension(file).Equals(".db", StringComparison.OrdinalIgnoreCase))
                        Run(string.Format("ATTACH DATABASE '{0}' AS [{1}]", file.Replace("'", "''"), Path.GetFileNameWithoutExtension(file)));
                }
                return;
            }
            string script = Path.ChangeExtension(source, ".sql");
            bool create = !File.Exists(source);
            if (create && !File.Exists(script))
                throw new FileNotFoundException("Could not find file '" + source + "'.", source);
            connection = new SqliteConnection("Data Source=" + source);
            connection.Open();
            if (create)
                Run(File.ReadAllText(script));
        }

        public void Close()
        {
            if (connection != null)
                connection.Close();
        }

        public OleDbCommand CreateCommand()
        {
            OleDbCommand command = new OleDbCommand();
            command.Connection = this;
            return command;
        }

        private void Run(string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
                command.ExecuteNonQuery();
        }
    }
}
