// Stand-in for the Access/Jet engine behind System.Data.OleDb (see OleDbConnection.cs): the data adapter fills
// a DataTable or DataSet through SQLite, opening and closing its connection as the OleDb one does. The command
// builder is only ever made for an adapter that is not updated, so it keeps the adapter and nothing more.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbDataAdapter
    {
        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
        {
            SelectCommand = new OleDbCommand();
            SelectCommand.CommandText = selectCommandText;
            SelectCommand.Connection = new OleDbConnection();
            SelectCommand.Connection.ConnectionString = selectConnectionString;
        }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            SelectCommand.Connection.Open();
            try
            {
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(SelectCommand.ToSqlite()))
                    return adapter.Fill(dataTable);
            }
            finally
            {
                SelectCommand.Connection.Close();
            }
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            SelectCommand.Connection.Open();
            try
            {
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(SelectCommand.ToSqlite()))
                    return adapter.Fill(dataSet, srcTable);
            }
            finally
            {
                SelectCommand.Connection.Close();
            }
        }
    }

    internal class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            DataAdapter = adapter;
        }

        public OleDbDataAdapter DataAdapter { get; set; }
    }
}
