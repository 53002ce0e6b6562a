/*
 * Caches the master tables in one DataSet, filled on demand by a single batched select, and turns
 * their rows into arrays of item views. The getters and writers call Fill whenever their table is
 * missing from the cache. The add, delete and update methods change rows in the cache and push
 * them through a table-specific adapter on the same connection. They then replace the DataSet so
 * the next access refetches. Creating constants, address, article or company tables reads an
 * embedded SQL script, substitutes table names, runs it and records the result in a master table.
 */
#region Using

using System;
using System.IO;
using System.Data;
using System.Reflection;
using System.Diagnostics;
using DBAL;
using DAL.Common;
using DAL.Masterdaten.DBAL;
using DAL.Common.DBAL;
using System.Text;

#endregion

namespace DAL.Masterdaten
{
    public class MasterDaten
    {
        #region Privates
        /// <summary>
        /// Supplies the ServerConnection that every adapter and command in this class is created
        /// on.
        /// </summary>
        private global::DBAL.Database _Database = null;
        private MasterdatenDataAdapter DAMasterdaten = null;
        /// <summary>
        /// Created once and reused by TabellenVersion for every lookup.
        /// </summary>
        private TabellenversionCommand _TabellenversionCommand = null;
        #endregion

        #region Data
        /// <summary>
        /// Holds all five master tables. A table that is missing, not merely empty, is what makes a
        /// getter call Fill.
        /// </summary>
        private DataSet dsMasterDaten = new DataSet();
        #endregion

        #region Constructors
        /// <summary>
        /// Stores the database and binds the batch adapter and the version command to its
        /// ServerConnection. Nothing is read until a getter first needs data.
        /// </summary>
        public MasterDaten(global::DBAL.Database Database)
        {
            _Database = Database;
            DAMasterdaten = new MasterdatenDataAdapter(_Database.ServerConnection);
            _TabellenversionCommand = new TabellenversionCommand(_Database.ServerConnection);
        }
        #endregion

        #region Functions

        #region Clear
        /// <summary>
        /// Löscht die Daten
        /// </summary>
        public void Clear()
        {
            // Replacing the DataSet drops every table, so the next getter or writer finds its
            // table missing and refetches from the server.
            dsMasterDaten = new DataSet();
        }
        #endregion

        #region Fill
        /// <summary>
        /// Füllt das DataSet neu
        /// </summary>
        private void Fill()
        {
            try
            {
                // Rows are cleared first, so the batch fill reloads all five tables into the
                // existing DataSet instead of adding rows twice.
                dsMasterDaten.Clear();
                DAMasterdaten.Fill(dsMasterDaten);
            }
            catch (Exception )
            {
                // On failure the cache becomes an empty DataSet, so no partly filled tables are
                // used, and the original exception propagates.
                Clear();
                throw;
            }
        }
        #endregion

        #region UpdateURL
        /// <summary>
        /// Holt die URL für das Update
        /// </summary>
        public string UpdateURL
        {
            get
            {
                if (dsMasterDaten.Tables["master_pfade"] == null) Fill();

                DataTable tblPfade
                    = dsMasterDaten.Tables["master_pfade"];    
                Debug.Assert(tblPfade != null);

                try
                {
                    // Only the first row's UpdateURL is read. An empty table, a NULL or a
                    // non-string value ends in the catch and yields an empty string.
                    return (string)tblPfade.Rows[0]["UpdateURL"];
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        #endregion

        #region Firmen
        /// <summary>
        /// Holt die Firmenliste
        /// </summary>
        public FirmaItemView[] Firmen
        {
            get
            {
                // Reading this property can write to the database, because expired licences are
                // renewed inside the loop.
                if (dsMasterDaten.Tables["master_firmen"] == null) Fill();

                DataTable tblMasterFirmen
                    = dsMasterDaten.Tables["master_firmen"];
                Debug.Assert(tblMasterFirmen != null);

                int iAnzahlFirmen = tblMasterFirmen.Rows.Count;
                FirmaItemView[] myFirmen = new FirmaItemView[iAnzahlFirmen];
                for (int i = 0; i < iAnzahlFirmen; i++)
                {
                    // A licence is renewed only when its Ablaufdatum is before today and its
                    // LetzterZugriff is not today. For example, an Ablaufdatum of yesterday with a
                    // LetzterZugriff of last week renews, while a LetzterZugriff of today skips
                    // renewal.
                    FirmaItemView itmFirma = new FirmaItemView(tblMasterFirmen.Rows[i]);

                    // neue Lizenz erstellen falls diese abgelaufen
                    if (itmFirma.Lizenz != null
                        && itmFirma.Lizenz.Ablaufdatum < DateTime.Today
                        && itmFirma.Lizenz.LetzterZugriff != DateTime.Today)
                    {
                        // The Lizenz constructor derives the new key from the old licence, and the
                        // key is stored in the cached row's Lizenz column.
                        Lizenz myLizenz = new Lizenz(itmFirma.Lizenz);
                        tblMasterFirmen.Rows[i]["Lizenz"] = myLizenz.LizenzSchlüssel;

                        FirmenDataAdapter DAFirmen 
                            = new FirmenDataAdapter(_Database.ServerConnection);
                        // The company adapter writes the changed master_firmen rows. The view is
                        // then rebuilt from the row so the returned item carries the new key.
                        DAFirmen.Update(dsMasterDaten);
                        itmFirma = new FirmaItemView(tblMasterFirmen.Rows[i]);
                    }

                    myFirmen[i] = itmFirma;
                }
                return myFirmen;
            }
        }
        #endregion

        #region Tabellen
        /// <summary>
        /// Holt die tabellenliste
        /// </summary>
        public TabellenItemView[] Tabellen
        {
            get
            {
                if (dsMasterDaten.Tables["master_tabellen"] == null) Fill();

                DataTable tblMasterTabellen
                    = dsMasterDaten.Tables["master_tabellen"];
                Debug.Assert(tblMasterTabellen != null);

                int iAnzahlTabelle = tblMasterTabellen.Rows.Count;
                TabellenItemView[] myTabellen = new TabellenItemView[iAnzahlTabelle];
                // The order matches the cached rows, which the batch select sorted by Name.
                for (int i = 0; i < iAnzahlTabelle; i++)
                    myTabellen[i] = new TabellenItemView(tblMasterTabellen.Rows[i]);
                return myTabellen;
            }
        }

        #endregion

        #region Benutzer
        /// <summary>
        /// Holt die Benutzerliste
        /// </summary>
        public BenutzerItemView[] Benutzer
        {
            get
            {
                if (dsMasterDaten.Tables["master_benutzer"] == null) Fill();

                DataTable tblMasterBenutzer
                    = dsMasterDaten.Tables["master_benutzer"];
                Debug.Assert(tblMasterBenutzer != null);

                int iAnzahlBenutzer = tblMasterBenutzer.Rows.Count;
                BenutzerItemView[] myBenutzer = new BenutzerItemView[iAnzahlBenutzer];
                // The order matches the cached rows, which the batch select sorted by
                // Benutzername.
                for (int i = 0; i < iAnzahlBenutzer; i++)
                    myBenutzer[i] = new BenutzerItemView(tblMasterBenutzer.Rows[i]);
                return myBenutzer;
            }
        }
        #endregion

        #region Version
        /// <summary>
        /// Holt die aktuelle Version
        /// </summary>
        public VersionItemView Version
        {
            get
            {
                if (dsMasterDaten.Tables["master_version"] == null) Fill();

                DataTable tblMasterVersion
                    = dsMasterDaten.Tables["master_version"];

                // An empty version table is seeded with the entry assembly's version and today's
                // date. Removing the cached table makes the recursive call refill the cache and
                // then find that row.
                if (tblMasterVersion.Rows.Count == 0)
                {

                    VersionDataAdapter DAVersion 
                        = new VersionDataAdapter(_Database.ServerConnection);

                    DAVersion.AddVersion(Assembly.GetEntryAssembly().GetName().Version.ToString(),
                        DateTime.Today);

                    dsMasterDaten.Tables.Remove("master_version");
                    return Version;
                }
                else
                {
                    VersionItemView myVersion = new VersionItemView(tblMasterVersion.Rows[0]);
                    // Row 0 is only a starting point. The loop keeps the row with the highest
                    // Major, then Minor, then Build; for example, 2.3.0 beats 2.1.5 because Minor
                    // 3 is greater than 1. Revision is not compared, and ties keep the earlier
                    // row.
                    for (int i = 0; i < tblMasterVersion.Rows.Count; i++)
                    {
                        VersionItemView itm = new VersionItemView(tblMasterVersion.Rows[i]);
                        if (itm.Major > myVersion.Major || itm.Major == myVersion.Major && itm.Minor > myVersion.Minor ||
                            itm.Major == myVersion.Major && itm.Minor == myVersion.Minor && itm.Build > myVersion.Build)
                            myVersion = itm;
                    }
                    return myVersion;
                }
            }
        }
        #endregion

        #region private InsertTabelle
        /// <summary>
        /// Adds a row to the cached master_tabellen, writes it through TabellenDataAdapter, and
        /// then clears the whole cache.
        /// </summary>
        private TabellenItemView InsertTabelle(TabellenTyp Typ, string Name)
        {
            if (dsMasterDaten.Tables["master_tabellen"] == null) Fill();

            DataTable tblMasterTabellen
                = dsMasterDaten.Tables["master_tabellen"];

            DataRow row = tblMasterTabellen.NewRow();
            row["ID"] = Guid.NewGuid();

            // A TabellenTyp value outside the three cases leaves Typ unassigned.
            switch (Typ)
            {
                case TabellenTyp.Adressen:
                    row["Typ"] = "Adressen";
                    break;
                case TabellenTyp.Artikel:
                    row["Typ"] = "Artikel";
                    break;
                case TabellenTyp.Konstanten:
                    row["Typ"] = "Konstanten";
                    break;
            }

            row["Name"] = Name;

            tblMasterTabellen.Rows.Add(row);

            TabellenDataAdapter DATabellen
                = new TabellenDataAdapter(_Database.ServerConnection);
            DATabellen.Update(dsMasterDaten);

            // The view is built before Clear; the row object stays readable after the DataSet
            // holding it is replaced.
            TabellenItemView itmTabellen = new TabellenItemView(row);
            Clear();

            return itmTabellen;
        }
        #endregion

        #region ExecuteSQL
        /// <summary>
        /// Führt das SQL script aus
        /// </summary>
		private void ExecuteSQL(string script, params IDataParameter[] Parameters)
        {
            // SQL Script Ausführen, DBAL
            IDbTransaction myTransaction = _Database.ServerConnection.BeginTransaction();

            // Runs the script inside one transaction on ServerConnection. Any exception rolls the
            // transaction back and is rethrown to the caller.
            try
            {
                _Database.ExecuteSQLScript(script, myTransaction, Parameters);

                // Transaktion bestätigen
                myTransaction.Commit();
            }
            catch (Exception e)
            {
                myTransaction.Rollback();
                throw e;
            }
        }
        #endregion

        #region AddKonstantentabelle
        /// <summary>
        /// Fügt eine neue Konstantentabelle hinzu
        /// </summary>
        public TabellenItemView AddKonstantentabelle(string Konstantentabelle)
        {
            // Reads the embedded script, puts the given name in place of every $KONSTANTEN$, and
            // runs it directly through ExecuteSQLScript, outside ExecuteSQL's transaction. Only
            // after that succeeds is the table registered as Konstanten.
            Assembly myAssembly = Assembly.GetExecutingAssembly();

            TextReader myTextReader = new StreamReader(myAssembly.GetManifestResourceStream(
                "DAL.Master.SqlScripts.CreateKonstantenTabelle.sql"), Encoding.Default);

            string ScriptKonstantentabelle = myTextReader.ReadToEnd();

            ScriptKonstantentabelle = ScriptKonstantentabelle.Replace("$KONSTANTEN$", Konstantentabelle);

            _Database.ExecuteSQLScript(ScriptKonstantentabelle);

            return InsertTabelle(TabellenTyp.Konstanten, Konstantentabelle);
        }

        #endregion

        #region AddAdresstabelle
        /// <summary>
        /// Fügt eine neue Adresstabelle hinzu
        /// </summary>
        public TabellenItemView AddAdresstabelle(string Adresstabelle,
            TabellenItemView Konstantentabelle)
        {
            // The address script names both the new table and the existing constants table. It
            // runs in ExecuteSQL's transaction, so a failure rolls back and skips registration.
            Assembly myAssembly = Assembly.GetExecutingAssembly();

            TextReader myTextReader = new StreamReader(myAssembly.GetManifestResourceStream(
                "DAL.Master.SqlScripts.CreateAdressTabellen.sql"), Encoding.Default);

            string ScriptAdresstabelle = myTextReader.ReadToEnd();

            ScriptAdresstabelle = ScriptAdresstabelle.Replace("$ADRESSEN$", Adresstabelle);
            ScriptAdresstabelle = ScriptAdresstabelle.Replace("$KONSTANTEN$", Konstantentabelle.Name);


            ExecuteSQL(ScriptAdresstabelle);

            return InsertTabelle(TabellenTyp.Adressen, Adresstabelle);
        }
        #endregion

        #region AddArtikeltabelle
        /// <summary>
        /// Fügt eine neue Artikeltabelle hinzu
        /// </summary>
        public TabellenItemView AddArtikeltabelle(string Artikeltabelle,
            TabellenItemView Konstantentabelle)
        {
            // Follows the same pattern as AddAdresstabelle with $ARTIKEL$ and $KONSTANTEN$, and
            // registers the table as Artikel.
            Assembly myAssembly = Assembly.GetExecutingAssembly();

            TextReader myTextReader = new StreamReader(myAssembly.GetManifestResourceStream(
                "DAL.Master.SqlScripts.CreateArtikelTabelle.sql"), Encoding.Default);

            string ScriptArtikeltabelle = myTextReader.ReadToEnd();

            ScriptArtikeltabelle = ScriptArtikeltabelle.Replace("$ARTIKEL$", Artikeltabelle);
            ScriptArtikeltabelle = ScriptArtikeltabelle.Replace("$KONSTANTEN$", 
                Konstantentabelle.Name);

            ExecuteSQL(ScriptArtikeltabelle);

            return InsertTabelle(TabellenTyp.Artikel, Artikeltabelle);
        }
        #endregion

        #region AddFirma
        /// <summary>
        /// Fügt eine neue Firma hinzu
        /// </summary>
        public FirmaItemView AddFirma(string Firmaname,
            TabellenItemView Konstantentabelle,
            TabellenItemView Adresstabelle,
            TabellenItemView Artikeltabelle,
            BenutzerItemView Firmenadministrator,
            int FirmaNummer)
        {
            // Only 99 is kept as an explicit number; any other value means the next free number is
            // chosen.
            if (FirmaNummer != 99)
                FirmaNummer = 0;

            if (FirmaNummer == 0)
            {
                // höchste nummer suchen
                FirmaItemView[] Firmen = this.Firmen;
                // Reading Firmen may fill the cache and renew expired licences before numbering
                // starts.
                foreach (FirmaItemView itm in Firmen)
                {
                    try
                    {
                        // Prefixes are expected as Firma plus a number, so Firma12 gives 12; other
                        // prefixes throw in Parse and are skipped. An existing 99 counts as 0, so
                        // it never drives the sequence.
                        int i = int.Parse(itm.TabellenPräfix.Replace("Firma", ""));

                        if (i == 99) i = 0;

                        if (i > FirmaNummer)
                            FirmaNummer = i;
                    }
                    catch (Exception)
                    {
                    }
                }

                // For example, prefixes Firma1, Firma3 and Firma99 give a highest value of 3, so
                // the new number is 4. A highest value of 98 would give 99, which is moved to 100.
                FirmaNummer++;

                if (FirmaNummer == 99)
                    FirmaNummer = 100;
            }

            string FirmaPrefix = "Firma" + FirmaNummer.ToString();

            // The Textbausteine table is always named after the article table plus _Textbausteine,
            // both here and in the stored row.
            Tabellennamen itmTabellennamen = new Tabellennamen(FirmaPrefix, 
                Adresstabelle.Name, 
                Artikeltabelle.Name,
                Konstantentabelle.Name,
                Artikeltabelle.Name + "_Textbausteine"
                );

            Assembly myAssembly = Assembly.GetExecutingAssembly();

            TextReader myTextReader = new StreamReader(myAssembly.GetManifestResourceStream(
                    "DAL.Master.SqlScripts.CreateFirma.sql"), Encoding.Default);

            string ScriptFirma = myTextReader.ReadToEnd();

            ScriptFirma = itmTabellennamen.ReplaceTablenames(ScriptFirma);

            // The administrator name is passed as the @Benutzername parameter rather than being
            // replaced into the script text.
            ExecuteSQL(ScriptFirma,
                new global::DBAL.SQL.Client.SqlParameter("@Benutzername", Firmenadministrator.Benutzername));

            // The company row is written only after the script has committed.
            if (dsMasterDaten.Tables["master_firmen"] == null) Fill();

            DataTable tblMasterFirmen
                = dsMasterDaten.Tables["master_firmen"];

            DataRow myNew = tblMasterFirmen.NewRow();
            myNew["ID"] = Guid.NewGuid();
            myNew["Firmenbezeichnung"] = Firmaname;
            myNew["Konstanten"] = Konstantentabelle.Name;
            myNew["Adressen"] = Adresstabelle.Name;
            myNew["Artikel"] = Artikeltabelle.Name;
            myNew["Textbausteine"] = Artikeltabelle.Name + "_Textbausteine";
            myNew["TabellenPräfix"] = FirmaPrefix;
            // A new company starts with an empty licence and a LetzterZugriff of today.
            myNew["Lizenz"] = "";
            myNew["LetzterZugriff"] = DateTime.Today;

            tblMasterFirmen.Rows.Add(myNew);

            FirmenDataAdapter DAFirmen
                    = new FirmenDataAdapter(_Database.ServerConnection);
            DAFirmen.Update(dsMasterDaten);

            Clear();

            return new FirmaItemView(myNew);
        }
        #endregion

        #region AddBenutzer

        /// <summary>
        /// Returns null and writes nothing when a cached user already has this exact Benutzername.
        /// String == compares ordinally, so a name differing only in case counts as new.
        /// </summary>
        public BenutzerItemView AddBenutzer(string Benutzername, string Passwort)
        {
            if (dsMasterDaten.Tables["master_benutzer"] == null) Fill();

            DataTable tblMasterBenutzer
                = dsMasterDaten.Tables["master_benutzer"];

            foreach (DataRow row in tblMasterBenutzer.Rows)
                if ((string)row["Benutzername"] == Benutzername)
                    return null;

            DataRow myNew = tblMasterBenutzer.NewRow();
            myNew["ID"] = Guid.NewGuid();
            myNew["Benutzername"] = Benutzername;
            myNew["Passwort"] = Passwort;

            tblMasterBenutzer.Rows.Add(myNew);

            BenutzerDataAdapter DABenutzer
                    = new BenutzerDataAdapter(_Database.ServerConnection);
            // Update writes the added row, and Clear then forces the next read to refetch.
            DABenutzer.Update(dsMasterDaten);

            Clear();

            return new BenutzerItemView(myNew);
        }
        #endregion

        #region DeleteBenutzer

        public void DeleteBenutzer(Guid ID)
        {
            if (dsMasterDaten.Tables["master_benutzer"] == null) Fill();

            DataTable tblMasterBenutzer
                = dsMasterDaten.Tables["master_benutzer"];

            // Every row with this ID is marked deleted unless its name is Administrator. An
            // unknown ID leaves nothing to delete, though Update still runs.
            foreach (DataRow row in tblMasterBenutzer.Rows)
                if ((Guid)row["ID"] == ID && (string)row["Benutzername"] != "Administrator")
                    row.Delete();

            BenutzerDataAdapter DABenutzer
                = new BenutzerDataAdapter(_Database.ServerConnection);
            DABenutzer.Update(dsMasterDaten);

            Clear();
        }
        #endregion

        #region UpdateBenutzer

        public void UpdateBenutzer(Guid ID, string Benutzername, string Passwort)
        {
            if (dsMasterDaten.Tables["master_benutzer"] == null) Fill();

            DataTable tblMasterBenutzer
                = dsMasterDaten.Tables["master_benutzer"];

            foreach (DataRow row in tblMasterBenutzer.Rows)
                if ((Guid)row["ID"] == ID)
                {
                    // The Administrator keeps its name, but its password still changes.
                    if ((string)row["Benutzername"] != "Administrator")
                        row["Benutzername"] = Benutzername;
                    row["Passwort"] = Passwort;
                }

            BenutzerDataAdapter DABenutzer
                = new BenutzerDataAdapter(_Database.ServerConnection);
            DABenutzer.Update(dsMasterDaten);

            Clear();
        }
        #endregion

        #region UpdateLizenz

        public void UpdateLizenz(FirmaItemView Firma, string Lizenzschlüssel)
        {
            if (dsMasterDaten.Tables["master_firmen"] == null) Fill();

            DataTable tblMasterFirmen
                = dsMasterDaten.Tables["master_firmen"];

            // The key is parsed into a Lizenz before any row changes. Its Bezeichnung then
            // overwrites the company name of each row whose ID matches.
            Lizenz myLizenz = new Lizenz(Lizenzschlüssel);

            for (int i = 0; i < tblMasterFirmen.Rows.Count; i++)
                if ((Guid)tblMasterFirmen.Rows[i]["ID"] == Firma.ID)
                {
                    tblMasterFirmen.Rows[i]["Firmenbezeichnung"] = myLizenz.Bezeichnung;
                    tblMasterFirmen.Rows[i]["Lizenz"] = Lizenzschlüssel;
                }

            FirmenDataAdapter DAFirmen
                = new FirmenDataAdapter(_Database.ServerConnection);
            DAFirmen.Update(dsMasterDaten);

            Clear();
        }
        #endregion

        /// <summary>
        /// Returns the stored version of the named table, or -1 when none is recorded.
        /// </summary>
        public int TabellenVersion(string Tabellenname)
        {
            return _TabellenversionCommand.GetVersion(Tabellenname);
        }

        #endregion
    }
}
