using Npgsql;

namespace DBAL.SQL.Client
{
    /// <summary>
    /// Verbindung zum Server, aus einem Connection String in der Form des SQL Servers
    /// </summary>
    public class SqlConnection
    {
        public readonly string ConnectionString;
        internal readonly NpgsqlConnection NpgsqlConnection;

        public SqlConnection(string ConnectionString)
        {
            this.ConnectionString = SqlServer.ConnectionString(ConnectionString);
            NpgsqlConnection = new NpgsqlConnection(this.ConnectionString);
        }
    }
}
