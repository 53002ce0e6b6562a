/*
 * Configures a data adapter for master_firmen, whose rows hold an ID plus Firmenbezeichnung,
 * Adressen, Konstanten, Textbausteine, TabellenPräfix, Lizenz, Artikel and LetzterZugriff. The
 * select reads all rows in no set order. The insert, update and delete commands bind each
 * parameter to the row column of the same name and identify rows by ID, so a DataSet update can
 * write added, changed and deleted company rows.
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
    /// Zusammenfassung für FirmenDataAdapter.
    /// </summary>
    public class FirmenDataAdapter : DataAdapterBase
    {
        #region Constructors
        /// <summary>
        /// Builds all four commands for the connection passed to the base class; no query runs
        /// here.
        /// </summary>
        public FirmenDataAdapter(IDbConnection DbConnection)
            : base(DbConnection)
        {
            // 
            // SelectCommand
            // 
            this.SelectCommand.CommandText = "SELECT * FROM master_firmen";
            // 
            // InsertCommand
            // 
            this.InsertCommand.CommandText = "INSERT INTO master_firmen(ID, Firmenbezeichnung, Adressen, Konstanten, Textbausteine, TabellenPräfix, Lizenz, Artikel, LetzterZugriff) VALUES (@ID, @Firmenbezeichnung, @Adressen, @Konstanten, @Textbausteine, @TabellenPräfix, @Lizenz, @Artikel, @LetzterZugriff)";
            // Parameters follow the column order of the INSERT text, and each reads the row column
            // named in its last argument, so a new master_firmen row supplies all nine values.
            this.InsertCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Firmenbezeichnung", System.Data.SqlDbType.NVarChar, 50, "Firmenbezeichnung"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Adressen", System.Data.SqlDbType.NVarChar, 50, "Adressen"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Konstanten", System.Data.SqlDbType.NVarChar, 50, "Konstanten"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Textbausteine", System.Data.SqlDbType.NVarChar, 50, "Textbausteine"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@TabellenPräfix", System.Data.SqlDbType.NVarChar, 50, "TabellenPräfix"));
            // Lizenz is the only text column sized 1000, while the other text columns are 50, so
            // licence keys have far more room than names and prefixes.
            this.InsertCommand.Parameters.Add(new SqlParameter("@Lizenz", System.Data.SqlDbType.NVarChar, 1000, "Lizenz"));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Artikel", System.Data.SqlDbType.NVarChar, 50, "Artikel"));
            // LetzterZugriff is a DateTime of size 8, the storage size of a SQL Server datetime.
            this.InsertCommand.Parameters.Add(new SqlParameter("@LetzterZugriff", System.Data.SqlDbType.DateTime, 8, "LetzterZugriff"));
            // 
            // UpdateCommand
            // 
            this.UpdateCommand.CommandText = @"UPDATE master_firmen SET ID = @ID, Firmenbezeichnung = @Firmenbezeichnung, Adressen = @Adressen, Konstanten = @Konstanten, Textbausteine = @Textbausteine, TabellenPräfix = @TabellenPräfix, Lizenz = @Lizenz, Artikel =@Artikel, LetzterZugriff = @LetzterZugriff WHERE (ID = @ID)";
            // The update sets every column, including ID, and finds the row by that same @ID, so
            // the key is written back unchanged.
            this.UpdateCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Firmenbezeichnung", System.Data.SqlDbType.NVarChar, 50, "Firmenbezeichnung"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Adressen", System.Data.SqlDbType.NVarChar, 50, "Adressen"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Konstanten", System.Data.SqlDbType.NVarChar, 50, "Konstanten"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Textbausteine", System.Data.SqlDbType.NVarChar, 50, "Textbausteine"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@TabellenPräfix", System.Data.SqlDbType.NVarChar, 50, "TabellenPräfix"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Lizenz", System.Data.SqlDbType.NVarChar, 1000, "Lizenz"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Artikel", System.Data.SqlDbType.NVarChar, 50, "Artikel"));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@LetzterZugriff", System.Data.SqlDbType.DateTime, 8, "LetzterZugriff"));
            // 
            // DeleteCommand
            // 
            this.DeleteCommand.CommandText = "DELETE FROM master_firmen WHERE (ID = @ID)";
            // Deleting needs only the key column.
            this.DeleteCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID"));

            // Maps the single result set to master_firmen, the table name MasterDaten reads and
            // updates.
            _DbDataAdapter.TableMappings.Add("Table", "master_firmen");
        }
        #endregion
    }
}
