/*
 * Configures a data adapter for master_tabellen, whose rows hold an ID, a Typ and a Name. Rows are
 * selected sorted by Name. The insert, update and delete commands bind parameters to the row
 * columns of the same name and use ID as the key.
 */
#region Using

using System.Data;
using DBAL.SQL.Client;
using DAL.Common.DBAL;
#endregion

namespace DAL.Masterdaten.DBAL
{    
    /// <summary>
    /// Zusammenfassung für TabellenDataAdapter.
    /// </summary>
    public class TabellenDataAdapter : DataAdapterBase
    {
        #region Constructors
        public TabellenDataAdapter(IDbConnection DbConnection)
            : base(DbConnection)
        {
            // 
            // SelectCommand
            // 
            SelectCommand.CommandText = @"select * from master_tabellen order by Name";
            // 
            // InsertCommand
            // 
            this.InsertCommand.CommandText = "INSERT INTO master_tabellen(ID, Typ, Name) VALUES (@ID, @Typ, @Name)";
            // Typ and Name are 35-character texts; InsertTabelle writes Typ as one of the three
            // TabellenTyp names.
            this.InsertCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Typ", System.Data.SqlDbType.NVarChar, 35, "Typ"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Name", System.Data.SqlDbType.NVarChar, 35, "Name"));
            // 
            // UpdateCommand
            // 
            this.UpdateCommand.CommandText = "UPDATE master_tabellen SET ID = @ID, Typ = @Typ, Name = @Name WHERE (ID = @ID)";
            // The update finds the row by @ID and writes ID back unchanged.
            this.UpdateCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Typ", System.Data.SqlDbType.NVarChar, 35, "Typ"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Name", System.Data.SqlDbType.NVarChar, 35, "Name"));
            // 
            // DeleteCommand
            // 
            this.DeleteCommand.CommandText = "DELETE FROM master_tabellen WHERE (ID = @ID)";
            this.DeleteCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));

            // Maps the single result set to master_tabellen, the name MasterDaten uses for this
            // table.
            _DbDataAdapter.TableMappings.Add("Table", "master_tabellen");
        }
        #endregion
    }
}
