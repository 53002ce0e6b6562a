/*
 * Loads all five master tables in one round trip. The select text is a batch of five statements,
 * each on its own line, and the table mappings give each result set its name.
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
    /// Zusammenfassung für MasterdatenDataAdapter.
    /// </summary>
    public class MasterdatenDataAdapter : DataAdapterBase
    {
        #region Constructors
        public MasterdatenDataAdapter(IDbConnection DbConnection)
            : base(DbConnection)
        {
            // 
            // SelectCommand
            // 
            SelectCommand.CommandText = "SELECT * FROM master_firmen\n";
            SelectCommand.CommandText += "SELECT * FROM master_benutzer ORDER BY Benutzername\n";
            SelectCommand.CommandText += "SELECT * FROM master_version ORDER BY Version DESC\n";
            SelectCommand.CommandText += "SELECT * FROM master_tabellen ORDER BY Name\n";
            SelectCommand.CommandText += "SELECT * FROM master_pfade";

            // Result sets arrive as Table, then Table1 through Table4 in statement order, so
            // reordering the SELECTs needs the same reordering here.
            _DbDataAdapter.TableMappings.Add("Table", "master_firmen");
            _DbDataAdapter.TableMappings.Add("Table1", "master_benutzer");
            _DbDataAdapter.TableMappings.Add("Table2", "master_version");
            _DbDataAdapter.TableMappings.Add("Table3", "master_tabellen");
            _DbDataAdapter.TableMappings.Add("Table4", "master_pfade");
        }
        #endregion
    }
}
