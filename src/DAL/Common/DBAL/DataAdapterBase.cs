/*
 * Binds four command wrappers to one connection and gives their inner Npgsql commands to a single
 * NpgsqlDataAdapter. Fill then runs the select command, and Update runs the insert, update or
 * delete command for each changed row. Subclasses set command texts and parameters on the public
 * command fields. The adapter sees those settings because it holds the same Npgsql command objects
 * the fields wrap.
 */
#region Using

using System.Data;
using Npgsql;
using DBAL.SQL.Client;
#endregion

namespace DAL.Common.DBAL
{
    /// <summary>
    /// Grundlage der DataAdapter: Select, Insert, Update und Delete auf einer Verbindung
    /// </summary>
    public class DataAdapterBase
    {
        #region Privates
        protected NpgsqlDataAdapter _DbDataAdapter = new NpgsqlDataAdapter();
        #endregion

        #region Commands
        public readonly SqlCommand SelectCommand = new SqlCommand();
        public readonly SqlCommand InsertCommand = new SqlCommand();
        public readonly SqlCommand UpdateCommand = new SqlCommand();
        public readonly SqlCommand DeleteCommand = new SqlCommand();
        #endregion

        #region Constructors
        public DataAdapterBase(IDbConnection DbConnection)
        {
            // The Connection setter casts to ServerConnection, so an IDbConnection of any other
            // type throws here.
            SelectCommand.Connection = DbConnection;
            InsertCommand.Connection = DbConnection;
            UpdateCommand.Connection = DbConnection;
            DeleteCommand.Connection = DbConnection;

            // Each wrapper's command object itself is assigned, so CommandText and parameters set
            // later on the public fields take effect for Fill and Update.
            _DbDataAdapter.SelectCommand = SelectCommand.NpgsqlCommand;
            _DbDataAdapter.InsertCommand = InsertCommand.NpgsqlCommand;
            _DbDataAdapter.UpdateCommand = UpdateCommand.NpgsqlCommand;
            _DbDataAdapter.DeleteCommand = DeleteCommand.NpgsqlCommand;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Füllt das DataSet
        /// </summary>
        public int Fill(DataSet DataSet)
        {
            // Returns the number of rows added or refreshed in the DataSet, as DbDataAdapter.Fill
            // reports it.
            return _DbDataAdapter.Fill(DataSet);
        }

        /// <summary>
        /// Schreibt die Änderungen des DataSets in die Datenbank
        /// </summary>
        public int Update(DataSet DataSet)
        {
            // Sends only rows whose state is added, modified or deleted, and returns how many rows
            // were affected.
            return _DbDataAdapter.Update(DataSet);
        }
        #endregion
    }
}
