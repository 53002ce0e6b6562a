/*
 * Npgsql parameter that can be built with a SQL Server SqlDbType. It maps UniqueIdentifier to Uuid
 * and DateTime to Timestamp, and every other type to Varchar.
 */
using System.Data;
using Npgsql;
using NpgsqlTypes;

namespace DBAL.SQL.Client
{
    /// <summary>
    /// Parameter eines SqlCommand, der Typ des SQL Servers auf den von PostgreSQL abgebildet
    /// </summary>
    public class SqlParameter : NpgsqlParameter
    {
        public SqlParameter(string ParameterName, object Value)
            : base(ParameterName, Value)
        {
        }

        /// <summary>
        /// SourceColumn ties the parameter to a DataSet column, so adapter updates take the value
        /// from the changed row.
        /// </summary>
        public SqlParameter(string ParameterName, SqlDbType DbType, int Size, string SourceColumn)
            : base(ParameterName, NpgsqlTyp(DbType), Size, SourceColumn)
        {
        }

        private static NpgsqlDbType NpgsqlTyp(SqlDbType DbType)
        {
            switch (DbType)
            {
                case SqlDbType.UniqueIdentifier:
                    return NpgsqlDbType.Uuid;
                case SqlDbType.DateTime:
                    return NpgsqlDbType.Timestamp;
                // Numeric SQL Server types such as Int also end up here as Varchar.
                default:
                    return NpgsqlDbType.Varchar;
            }
        }
    }
}
