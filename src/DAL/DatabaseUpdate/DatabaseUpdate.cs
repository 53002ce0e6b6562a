/*
 * Brings a database up to the assembly's version by running SQL scripts embedded as manifest
 * resources. The constructor keeps only scripts newer than the version stored in MasterDaten, in
 * two lists sorted by version: general scripts and per-company scripts. PerformUpdate opens its
 * own connection and runs each general script in order. After each one it runs the post-update
 * script, then any matching per-company script once per company with that company's table names
 * substituted. It finishes by recording the assembly version, all inside one transaction unless
 * WithTransaction is false.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using DAL.Common;
using DAL.Masterdaten.DBAL;
using DAL.Masterdaten;
using DBAL;

namespace DAL.DatabaseUpdate
{
    public class DatabaseUpdate
    {
        protected AssemblyName AssemblyName;
        protected DBAL.Database Database;
        protected MasterDaten MasterDaten;
        /// <summary>
        /// Keyed by Version, so the lists enumerate in ascending major/minor order; two scripts
        /// with the same major and minor in one list make Add throw.
        /// </summary>
        private SortedList DatabaseUpdateSQLScripts = new SortedList ();
        private SortedList FirmaUpdateSQLScripts = new SortedList ();

        public DatabaseUpdate(DBAL.Database Database, MasterDaten MasterDaten, AssemblyName AssemblyName)
        {
            this.AssemblyName = AssemblyName;
            this.Database = Database;
            this.MasterDaten = MasterDaten;

            string[] ResourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            string DatabaseUpdateRessourceName = Assembly.GetExecutingAssembly().GetName().Name + ".SqlScripts.DatabaseUpdate";
            string FirmaUpdateRessourceName = Assembly.GetExecutingAssembly().GetName().Name + ".SqlScripts.FirmaUpdate";

            foreach (string ResourceName in ResourceNames)
            {
                if ((!ResourceName.StartsWith (DatabaseUpdateRessourceName))
                    && (!ResourceName.StartsWith (FirmaUpdateRessourceName)))
                    continue;

                if (!ResourceName.EndsWith (".sql"))
                    continue;

                // A name ending in Update.3.2.sql is cut to "Update.3.2.sql", whose split parts 1
                // and 2 give major 3 and minor 2; non-numeric parts make int.Parse throw out of
                // the constructor.
                string ScriptName = ResourceName.Substring (ResourceName.LastIndexOf ("Update"));
                string[] ScriptVersion = ScriptName.Split ('.');
                int ScriptMajor = int.Parse (ScriptVersion[1]);
                int ScriptMinor = int.Parse (ScriptVersion[2]);

                // Keeps only scripts strictly newer than the database: with database 3.2, scripts
                // 2.9 and 3.2 are skipped, and 3.3 and 4.0 are kept.
                if (ScriptMajor < MasterDaten.Version.Major)
                    continue;

                if ((ScriptMajor == MasterDaten.Version.Major)
                    && (ScriptMinor <= MasterDaten.Version.Minor))
                    continue;

                if (ResourceName.StartsWith (DatabaseUpdateRessourceName))
                    DatabaseUpdateSQLScripts.Add (new Version (ScriptMajor, ScriptMinor), ResourceName);
                else
                    FirmaUpdateSQLScripts.Add (new Version (ScriptMajor, ScriptMinor), ResourceName);
            }
        }

        public void PerformUpdate()
        {
            PerformUpdate (true);
        }

        public void PerformUpdate(bool WithTransaction)
        {
            // The update runs only when the database's major/minor is strictly lower than the
            // assembly's; equal versions also throw.
            if (MasterDaten.Version.Major > AssemblyName.Version.Major)
                throw new Exception ("Datenbankversion ist neuer als die Applikationsversion");

            if ((MasterDaten.Version.Major == AssemblyName.Version.Major)
                && (MasterDaten.Version.Minor >= AssemblyName.Version.Minor))
                throw new Exception ("Datenbankversion ist neuer als die Applikationsversion");
            
            FirmaItemView[] Firmen = MasterDaten.Firmen;
            ServerConnectionInfo ServerConnectionInfo = Database.ServerConnection.Info;
            // The LoginInfo must be a UserInfo or the cast throws; the scripts then run on this
            // new connection rather than on Database.ServerConnection.
            String ADOConnectionString = "user id=" + ((UserInfo)ServerConnectionInfo.LoginInfo).LoginName + ";password="
                + ServerConnectionInfo.LoginInfo.Password + ";server=" + ServerConnectionInfo.Server + ";Connect Timeout=300";

            ServerConnection DBConnection = new ServerConnection(new DBAL.SQL.Client.SqlConnection(ADOConnectionString));
            DBConnection.Open();
            IDbTransaction UpdateTransaction = null;

            // Without a transaction, UpdateTransaction stays null and nothing is rolled back on
            // failure.
            if (WithTransaction)
                UpdateTransaction = DBConnection.BeginTransaction ();
            
            try
            {
                Assembly Assembly = Assembly.GetExecutingAssembly();

                foreach (string ScriptName in DatabaseUpdateSQLScripts.Values)
                {
                    string SqlScript = new StreamReader (Assembly.GetManifestResourceStream (ScriptName), Encoding.Default).ReadToEnd ();
                    DBConnection.ExecuteSQLScript (SqlScript, UpdateTransaction);

                    // Runs after every general script, not once at the end; if the resource is
                    // absent, GetManifestResourceStream returns null and the StreamReader throws.
                    string PostUpdateScriptName = Assembly.GetExecutingAssembly().GetName().Name + ".SqlScripts.PostDatabaseUpdate.sql";
                    string PostUpdateSqlScript = new StreamReader (Assembly.GetManifestResourceStream (PostUpdateScriptName), Encoding.Default).ReadToEnd ();
                    DBConnection.ExecuteSQLScript (PostUpdateSqlScript, UpdateTransaction);

                    // Per-company scripts are matched by the shared "Update.major.minor.sql" tail,
                    // so a per-company Update.3.3.sql runs right after the general Update.3.3.sql;
                    // one with no general script of the same version never runs.
                    string FirmaUpdateScriptName = ScriptName.Substring (ScriptName.LastIndexOf ("Update"));

                    foreach (string FirmaScriptName in FirmaUpdateSQLScripts.Values)
                    {
                        if (FirmaScriptName.IndexOf (FirmaUpdateScriptName) == -1)
                            continue;

                        foreach (FirmaItemView Firma in Firmen)
                        {
                            Tabellennamen Tabellennamen = new Tabellennamen (Firma.TabellenPräfix,
                                Firma.Adresstabelle, Firma.Artikeltabelle, Firma.Konstantentabelle, Firma.Textbausteintabelle);

                            // Reread for each company because ReplaceTablenames rewrites the text
                            // with that company's names.
                            string FirmenSqlScript = new StreamReader (Assembly.GetManifestResourceStream (FirmaScriptName), Encoding.Default).ReadToEnd ();
                            FirmenSqlScript = Tabellennamen.ReplaceTablenames (FirmenSqlScript);
                            DBConnection.ExecuteSQLScript (FirmenSqlScript, UpdateTransaction);
                        }
                    }
                }

                // Written on the same connection and transaction, so the version row commits or
                // rolls back with the scripts.
                PerformVersionUpdate (UpdateTransaction, DBConnection);

                if (UpdateTransaction != null)
                    UpdateTransaction.Commit ();
            }
            catch (Exception Ex)
            {
                if (UpdateTransaction != null)
                    UpdateTransaction.Rollback ();
                throw Ex;
            }
            finally
            {
                DBConnection.Close ();
            }
        }

        /// <summary>
        /// Records the assembly version with today's date over the main Database connection; a
        /// given transaction must belong to that connection.
        /// </summary>
        public void PerformVersionUpdate(IDbTransaction UpdateTransaction)
        {
            VersionDataAdapter DAVersion = new VersionDataAdapter (Database.ServerConnection);
            if (UpdateTransaction != null)
                DAVersion.InsertCommand.Transaction = UpdateTransaction;
            DAVersion.AddVersion (AssemblyName.Version.ToString (), DateTime.Today);
        }

        /// <summary>
        /// PerformUpdate uses this overload so the insert joins its own connection's transaction.
        /// </summary>
        public void PerformVersionUpdate(IDbTransaction UpdateTransaction, ServerConnection ServerConnection)
        {
            VersionDataAdapter DAVersion = new VersionDataAdapter (ServerConnection);
            if (UpdateTransaction != null)
                DAVersion.InsertCommand.Transaction = UpdateTransaction;
            DAVersion.AddVersion (AssemblyName.Version.ToString (), DateTime.Today);
        }
    }
}
