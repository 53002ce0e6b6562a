/*
 * Configures a data adapter for master_benutzer. The select reads every user sorted by
 * Benutzername. The insert, update and delete commands bind each parameter to the row column named
 * in its last argument, and use the ID column as the key.
 */
#region Using

using System.Data;
using DBAL.SQL.Client;
using DAL.Common.DBAL;
#endregion

namespace DAL.Masterdaten.DBAL
{    
    /// <summary>
    /// Zusammenfassung für BenutzerDataAdapter.
    /// </summary>
    public class BenutzerDataAdapter : DataAdapterBase
    {
        #region Constructors
        public BenutzerDataAdapter(IDbConnection DbConnection)
            : base(DbConnection)
        {
            // 
            // SelectCommand
            // 
            SelectCommand.CommandText = @"select * from master_benutzer order by Benutzername";
            // 
            // InsertCommand
            // 
            this.InsertCommand.CommandText = "INSERT INTO master_benutzer(ID, Benutzername, Passwort) VALUES (@ID, @Benutzername, @Passwort)";
            // Sizes follow the columns: 16 bytes for the uniqueidentifier ID, and 35 characters
            // each for Benutzername and Passwort.
            this.InsertCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Benutzername", System.Data.SqlDbType.NVarChar, 35, "Benutzername"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Passwort", System.Data.SqlDbType.NVarChar, 35, "Passwort"));
            // 
            // UpdateCommand
            // 
            this.UpdateCommand.CommandText = "UPDATE master_benutzer SET ID = @ID, Benutzername = @Benutzername, Passwort = @Passwort WHERE (ID = @ID)";
            // The update rewrites ID with its own value and finds the row by that same @ID, so one
            // parameter serves both roles.
            this.UpdateCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Benutzername", System.Data.SqlDbType.NVarChar, 35, "Benutzername"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Passwort", System.Data.SqlDbType.NVarChar, 35, "Passwort"));
            // 
            // DeleteCommand
            // 
            this.DeleteCommand.CommandText = "DELETE FROM master_benutzer WHERE (ID = @ID)";
            this.DeleteCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));

            // Mapping the default result name Table to master_benutzer puts filled rows in a table
            // of that name, which is the name MasterDaten looks up.
            _DbDataAdapter.TableMappings.Add("Table", "master_benutzer");
        }
        #endregion
    }
}
