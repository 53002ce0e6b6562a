// Stand-in for Microsoft SQL Server, which is not on these machines: PostgreSQL (through Npgsql) takes its place.
// It turns what only SQL Server understands into PostgreSQL's form: the keywords of a connection string,
// and a T-SQL batch whose statements follow one another on new lines without ';'.
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace DBAL.SQL.Client
{
    internal static class SqlServer
    {
        /// <summary>
        /// Connection String des SQL Servers in der Form von Npgsql
        /// </summary>
        internal static string ConnectionString(string SqlServerConnectionString)
        {
            DbConnectionStringBuilder SqlServerBuilder = new DbConnectionStringBuilder();
            SqlServerBuilder.ConnectionString = SqlServerConnectionString;

            NpgsqlConnectionStringBuilder NpgsqlBuilder = new NpgsqlConnectionStringBuilder();
            foreach (string Keyword in SqlServerBuilder.Keys)
            {
                switch (Keyword.ToLowerInvariant())
                {
                    case "connect timeout":
                        NpgsqlBuilder["Timeout"] = SqlServerBuilder[Keyword];
                        break;
                    case "data source":
                        NpgsqlBuilder["Host"] = SqlServerBuilder[Keyword];
                        break;
                    case "initial catalog":
                        NpgsqlBuilder["Database"] = SqlServerBuilder[Keyword];
                        break;
                    default:
                        NpgsqlBuilder[Keyword] = SqlServerBuilder[Keyword];
                        break;
                }
            }
            return NpgsqlBuilder.ConnectionString;
        }

        /// <summary>
        /// T-SQL Batch mit ';' zwischen den Anweisungen, die auf neuen Zeilen beginnen
        /// </summary>
        internal static string Batch(string TSqlBatch)
        {
            return Regex.Replace(TSqlBatch, @"(?<=[^;\s])[ \t]*\r?\n(?=(SELECT|INSERT|UPDATE|DELETE)\b)", ";\n",
                RegexOptions.IgnoreCase);
        }
    }
}
