/*
 * Reads one table's stored version number from master_tabellenversionen by table name, using a
 * single reusable command.
 */
using System;

using System.Data;
using DBAL;

namespace DAL.Masterdaten.DBAL
{
    public class TabellenversionCommand : global::DBAL.SQL.Client.SqlCommand
    {
        public TabellenversionCommand(IDbConnection DbConnection)
        {
            Connection = DbConnection;

            CommandText = "SELECT Version FROM master_tabellenversionen WHERE Tabellenname = @Tabellenname";
        }

        public int GetVersion(string Tabellenname)
        {
            this.Parameters.Clear();
            this.Parameters.Add(new global::DBAL.SQL.Client.SqlParameter("@Tabellenname", Tabellenname));
            object o = ExecuteScalar();
            // No row or a NULL Version gives -1; for example, an unknown table name returns -1.
            return (o == null || o == DBNull.Value) ? -1 : (int)o;
        }
    }
}
