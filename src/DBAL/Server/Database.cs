using System.Data;

namespace DBAL
{
    /// <summary>
    /// Datenbank auf dem Server, hält ihre ServerConnection offen
    /// </summary>
    public class Database
    {
        public readonly ServerConnection ServerConnection;

        #region Constructors
        public Database(ServerConnection ServerConnection)
        {
            this.ServerConnection = ServerConnection;

            if (ServerConnection.State != ConnectionState.Open)
                ServerConnection.Open();
        }
        #endregion

        #region ExecuteSQLScript
        /// <summary>
        /// Führt das SQL Script aus
        /// </summary>
        public void ExecuteSQLScript(string Script)
        {
            ExecuteSQLScript(Script, null);
        }

        /// <summary>
        /// Führt das SQL Script mit den Parametern in der Transaktion aus
        /// </summary>
        public void ExecuteSQLScript(string Script, IDbTransaction Transaction, params IDataParameter[] Parameters)
        {
            ServerConnection.ExecuteSQLScript(Script, Transaction, Parameters);
        }
        #endregion
    }
}
