/*
 * Wraps an NpgsqlCommand behind a SQL Server style interface. The connection comes from a
 * ServerConnection, and the command text is turned from a newline-separated T-SQL batch into
 * semicolon-separated statements before Npgsql gets it. Transaction, parameters and execution pass
 * straight through. The inner command is internal so DataAdapterBase can hand it to its adapter.
 */
using System.Data;
using Npgsql;

namespace DBAL.SQL.Client
{
    /// <summary>
    /// SQL Befehl auf einer ServerConnection
    /// </summary>
    public class SqlCommand
    {
        #region Privates
        private IDbConnection _Connection = null;
        private string _CommandText = "";
        internal readonly NpgsqlCommand NpgsqlCommand = new NpgsqlCommand();
        #endregion

        #region Properties
        public IDbConnection Connection
        {
            get { return _Connection; }
            set
            {
                _Connection = value;
                // The value must be a ServerConnection: any other type fails the cast, and null
                // fails on the member access.
                NpgsqlCommand.Connection = ((ServerConnection)value).NpgsqlConnection;
            }
        }

        public string CommandText
        {
            get { return _CommandText; }
            set
            {
                _CommandText = value;
                // The getter returns the text as set, while Npgsql receives the converted form.
                // For example, "SELECT 1\nSELECT 2" is sent as "SELECT 1;\nSELECT 2".
                NpgsqlCommand.CommandText = SqlServer.Batch(value);
            }
        }

        public IDbTransaction Transaction
        {
            get { return NpgsqlCommand.Transaction; }
            // Only Npgsql transactions pass this cast, such as those returned by
            // ServerConnection.BeginTransaction.
            set { NpgsqlCommand.Transaction = (NpgsqlTransaction)value; }
        }

        public NpgsqlParameterCollection Parameters
        {
            get { return NpgsqlCommand.Parameters; }
        }
        #endregion

        #region Functions
        public object ExecuteScalar()
        {
            return NpgsqlCommand.ExecuteScalar();
        }

        public int ExecuteNonQuery()
        {
            return NpgsqlCommand.ExecuteNonQuery();
        }
        #endregion
    }
}
