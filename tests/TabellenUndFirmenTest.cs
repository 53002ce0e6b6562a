/*
 * Tests creating the constants, address and article tables with their master entries, the
 * numbering of companies by table prefix, and the write-back of a changed text block table name
 * through FirmenDataAdapter.
 */
using System;
using System.Data;
using DAL.Masterdaten;
using DAL.Masterdaten.DBAL;
using Xunit;

namespace DAL.Master.Tests
{
    public class TabellenUndFirmenTest : DatenbankTest
    {
        private bool TabelleVorhanden(string Tabellenname)
        {
            // to_regclass yields NULL for a name that does not resolve to a relation, so the query
            // returns false instead of failing; unquoted names are folded to lower case by
            // PostgreSQL.
            return (bool)Abfrage("SELECT to_regclass(@p0) IS NOT NULL", Tabellenname);
        }

        [Fact]
        public void LegtDieDatentabellenAnUndTraegtSieEin()
        {
            MasterDaten Stammdaten = new MasterDaten(Datenbank);

            TabellenItemView Konstanten = Stammdaten.AddKonstantentabelle("Konstanten");
            Stammdaten.AddAdresstabelle("Adressen", Konstanten);
            Stammdaten.AddArtikeltabelle("Artikel", Konstanten);

            Assert.True(TabelleVorhanden("Konstanten"));
            Assert.True(TabelleVorhanden("Adressen"));
            Assert.True(TabelleVorhanden("Artikel"));
            // The expected order differs from the order of creation.
            Assert.Equal(new TabellenTyp[] { TabellenTyp.Adressen, TabellenTyp.Artikel, TabellenTyp.Konstanten },
                Array.ConvertAll(Stammdaten.Tabellen, t => t.Typ));
        }

        [Fact]
        public void NummeriertDieFirmenUndUeberspringt99()
        {
            MasterDaten Stammdaten = new MasterDaten(Datenbank);
            TabellenItemView Konstanten = Stammdaten.AddKonstantentabelle("Konstanten");
            TabellenItemView Adressen = Stammdaten.AddAdresstabelle("Adressen", Konstanten);
            TabellenItemView Artikel = Stammdaten.AddArtikeltabelle("Artikel", Konstanten);
            // The apostrophe checks that the name reaches Firma2_Berechtigungen unchanged.
            BenutzerItemView Administrator = Stammdaten.AddBenutzer("O'Neill", "");

            // The last argument steers the number: 0 gives Firma1, 5 gives Firma2, 99 gives
            // Firma99, and the next 0 gives Firma3, not Firma100.
            Assert.Equal("Firma1", Stammdaten.AddFirma("A", Konstanten, Adressen, Artikel, Administrator, 0).TabellenPräfix);
            Assert.Equal("Firma2", Stammdaten.AddFirma("B", Konstanten, Adressen, Artikel, Administrator, 5).TabellenPräfix);
            Assert.Equal("Firma99", Stammdaten.AddFirma("C", Konstanten, Adressen, Artikel, Administrator, 99).TabellenPräfix);
            Assert.Equal("Firma3", Stammdaten.AddFirma("D", Konstanten, Adressen, Artikel, Administrator, 0).TabellenPräfix);

            Assert.Equal(4, Stammdaten.Firmen.Length);
            // Adding a company also creates the text block table named after the article table.
            Assert.True(TabelleVorhanden("Artikel_Textbausteine"));
            Assert.True(TabelleVorhanden(Stammdaten.Firmen[1].Berechtigungstabelle));
            // The user passed to AddFirma is entered in the new company's permissions table.
            Assert.Equal("O'Neill", Abfrage("SELECT Benutzername FROM Firma2_Berechtigungen"));
        }

        [Fact]
        public void FirmenDataAdapterSchreibtDieTextbausteintabelleZurueck()
        {
            FirmaEintragen();
            FirmenDataAdapter DAFirmen = new FirmenDataAdapter(Verbindung);
            DataSet dsFirmen = new DataSet();
            DAFirmen.Fill(dsFirmen);

            // Changing a value marks the row as modified, so Update sends it through the adapter's
            // update command.
            dsFirmen.Tables["master_firmen"].Rows[0]["Textbausteine"] = "Artikel2_Textbausteine";
            DAFirmen.Update(dsFirmen);

            // A new MasterDaten instance reads the stored row, not anything held in memory.
            Assert.Equal("Artikel2_Textbausteine", new MasterDaten(Datenbank).Firmen[0].Textbausteintabelle);
        }
    }
}
