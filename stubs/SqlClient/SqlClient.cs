// Stand-in for Microsoft SQL Server as reached through System.Data.SqlClient, which cannot be had here.
// Compiled into each assembly that reads a SQL Server database, where these types win over System.Data's.
// The local server keeps each database as a SQLite file, SqlServer/<Initial Catalog>.db under the working
// directory, read through Mono.Data.Sqlite; Data Source, User Id, Password and Integrated Security are
// accepted, since this server has no logins. The SQL and its @name parameters are handed on as they are.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal class SqlConnection
    {
        private SqliteConnection connection;

        public string ConnectionString { get; set; }

        internal SqliteConnection Connection
        {
            get { return connection; }
        }

        public void Open()
        {
            string catalog = null;
            foreach (string pair in ConnectionString.Split(';'))
            {
                string[] parts = pair.Split(new char[] { '=' }, 2);
                if (parts.Length == 2 && parts[0].Trim().Equals("Initial Catalog", StringComparison.OrdinalIgnoreCase))
                    catalog = parts[1].Trim();
            }
            if (string.IsNullOrEmpty(catalog))
                throw new InvalidOperationException("No Initial Catalog in the connection string.");
            string file = Path.Combine(Path.Combine(Environment.CurrentDirectory, "SqlServer"), catalog + ".db");
            connection = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True");
            connection.Open();
        }

        public SqlCommand CreateCommand()
        {
            return new SqlCommand(this);
        }

        public void Close()
        {
            if (connection != null)
                connection.Close();
        }
    }

    internal class SqlCommand
    {
        private SqliteCommand command;

        internal SqlCommand(SqlConnection connection)
        {
            command = connection.Connection.CreateCommand();
            Parameters = new SqlParameterCollection(command);
        }

        public string CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = value; }
        }

        public SqlParameterCollection Parameters { get; private set; }

        public SqlDataReader ExecuteReader()
        {
            return new SqlDataReader(command.ExecuteReader());
        }
    }

    internal class SqlParameterCollection
    {
        private SqliteCommand command;

        internal SqlParameterCollection(SqliteCommand command)
        {
            this.command = command;
        }

        public void AddWithValue(string parameterName, object value)
        {
            command.Parameters.AddWithValue(parameterName, value);
        }
    }

    internal class SqlDataReader
    {
        private SqliteDataReader reader;

        internal SqlDataReader(SqliteDataReader reader)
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
