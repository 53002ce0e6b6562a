/*
 * Configures a data adapter for master_version with row-bound insert, update and delete commands.
 * It also adds AddVersion, which inserts one version entry directly with a new GUID instead of
 * going through a DataSet.
 */
#region Using

using System;
using System.Data;
using DBAL.SQL.Client;
using DAL.Common.DBAL;
#endregion

namespace DAL.Masterdaten.DBAL
{    
    /// <summary>
    /// Zusammenfassung für VersionDataAdapter.
    /// </summary>
    public class VersionDataAdapter : DataAdapterBase
    {
        #region Constructors
        /// <summary>
        /// The select sorts by Version descending, but MasterDaten compares the version parts
        /// itself rather than relying on this order.
        /// </summary>
        public VersionDataAdapter(IDbConnection DbConnection)
            : base(DbConnection)
        {
            // 
            // SelectCommand
            // 
            SelectCommand.CommandText = @"select * from master_version order by Version DESC";
            // 
            // InsertCommand
            // 
            this.InsertCommand.CommandText = "INSERT INTO master_version(ID, Version, Datum) VALUES (@ID, @Version, @Datum)";
            this.InsertCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));
            // Version is stored as text of up to 100 characters, such as the dotted string
            // MasterDaten builds from an assembly version.
            this.InsertCommand.Parameters.Add(new SqlParameter("@Version", System.Data.SqlDbType.NVarChar, 100, "Version"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Datum", System.Data.SqlDbType.DateTime, 8, "Datum"));
            // 
            // UpdateCommand
            // 
            this.UpdateCommand.CommandText = "UPDATE master_version SET ID = @ID, Version = @Version, Datum = @Datum WHERE (ID = @ID)";
            this.UpdateCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Version", System.Data.SqlDbType.NVarChar, 100, "Version"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Datum", System.Data.SqlDbType.DateTime, 8, "Datum"));
            // 
            // DeleteCommand
            // 
            this.DeleteCommand.CommandText = "DELETE FROM master_version WHERE (ID = @ID)";
            this.DeleteCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));

            _DbDataAdapter.TableMappings.Add("Table", "master_version");
        }
        #endregion

        #region AddVersion
        /// <summary>
		/// Fügt einen Eintrag hinzu
		/// </summary>
        public void AddVersion(string Version,
            DateTime Datum)
        {
            // Resets the text to the same INSERT, then replaces the constructor's column-bound
            // parameters with fixed values. After this call the InsertCommand no longer reads from
            // rows.
            InsertCommand.CommandText = "INSERT INTO master_version(ID, Version, Datum) VALUES (@ID, @Version, @Datum)";
						
            // 
            // AddParameter
            // 
            this.InsertCommand.Parameters.Clear();

            // A fresh GUID on each call means repeated calls add separate entries and never
            // overwrite an existing one.
            this.InsertCommand.Parameters.Add(
                new SqlParameter("@ID",
                                 System.Guid.NewGuid()));
            this.InsertCommand.Parameters.Add(
                new SqlParameter("@Version",
                                 Version));
            // Datum is passed as given; MasterDaten passes today's date without a time, and the
            // insert runs at once on the constructor's connection.
            this.InsertCommand.Parameters.Add(
                new SqlParameter("@Datum",
                                 Datum));

            // Insert aufrufen
            this.InsertCommand.ExecuteNonQuery();        
        }
        #endregion
    }
}
