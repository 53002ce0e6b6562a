/*
 * Implements IDbConnection over the Npgsql connection held inside a SqlConnection. Most members
 * delegate directly to that Npgsql connection. The ConnectionString setter converts SQL Server
 * keywords first, and Info parses the converted string kept by the SqlConnection into host and
 * credentials. ExecuteSQLScript runs a whole script as one command, with an optional transaction
 * and parameters, on the open connection that Database ensures.
 */
using System.Data;
using Npgsql;
using DBAL.SQL.Client;

namespace DBAL
{
    /// <summary>
    /// Verbindung zum Server, über eine SqlConnection
    /// </summary>
    public class ServerConnection : IDbConnection
    {
        #region Privates
        private SqlConnection _SqlConnection;
        #endregion

        #region Constructors
        public ServerConnection(SqlConnection SqlConnection)
        {
            _SqlConnection = SqlConnection;
        }
        #endregion

        #region Properties
        internal NpgsqlConnection NpgsqlConnection
        {
            // SqlCommand and DataAdapterBase reach Npgsql through this internal property.
            get { return _SqlConnection.NpgsqlConnection; }
        }

        /// <summary>
        /// Server und Anmeldung, aus dem Connection String
        /// </summary>
        public ServerConnectionInfo Info
        {
            get
            {
                // Parses the string the SqlConnection converted when it was constructed, so a
                // later ConnectionString assignment is not reflected here.
                NpgsqlConnectionStringBuilder Builder
                    = new NpgsqlConnectionStringBuilder(_SqlConnection.ConnectionString);
                // Host comes from the original Data Source and Username from the login name; the
                // result is a UserInfo held as LoginInfo.
                return new ServerConnectionInfo(Builder.Host, new UserInfo(Builder.Username, Builder.Password));
            }
        }

        public string ConnectionString
        {
            get { return NpgsqlConnection.ConnectionString; }
            set { NpgsqlConnection.ConnectionString = SqlServer.ConnectionString(value); }
        }

        public int ConnectionTimeout
        {
            get { return NpgsqlConnection.ConnectionTimeout; }
        }

        /// <summary>
        /// Implemented explicitly, so it can only be read through an IDbConnection reference.
        /// </summary>
        string IDbConnection.Database
        {
            get { return NpgsqlConnection.Database; }
        }

        public ConnectionState State
        {
            get { return NpgsqlConnection.State; }
        }
        #endregion

        #region Functions
        public void Open()
        {
            NpgsqlConnection.Open();
        }

        public void Close()
        {
            NpgsqlConnection.Close();
        }

        public void Dispose()
        {
            NpgsqlConnection.Dispose();
        }

        public IDbTransaction BeginTransaction()
        {
            // The returned NpgsqlTransaction is what SqlCommand.Transaction and ExecuteSQLScript
            // cast back to.
            return NpgsqlConnection.BeginTransaction();
        }

        public IDbTransaction BeginTransaction(IsolationLevel IsolationLevel)
        {
            return NpgsqlConnection.BeginTransaction(IsolationLevel);
        }

        public void ChangeDatabase(string DatabaseName)
        {
            NpgsqlConnection.ChangeDatabase(DatabaseName);
        }

        public IDbCommand CreateCommand()
        {
            return NpgsqlConnection.CreateCommand();
        }

        /// <summary>
        /// Führt das SQL Script mit den Parametern in der Transaktion aus
        /// </summary>
        public void ExecuteSQLScript(string Script, IDbTransaction Transaction, params IDataParameter[] Parameters)
        {
            // Unlike SqlCommand.CommandText, the script skips the batch conversion, so its
            // statements need their own semicolons; a null transaction runs the script outside any
            // transaction.
            NpgsqlCommand Command = new NpgsqlCommand(Script, NpgsqlConnection, (NpgsqlTransaction)Transaction);
            // With no parameters the params array is empty and nothing is added.
            Command.Parameters.AddRange(Parameters);
            // Any result sets and the affected row count are discarded.
            Command.ExecuteNonQuery();
        }
        #endregion
    }
}
