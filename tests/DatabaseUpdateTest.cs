/*
 * Tests DatabaseUpdate.PerformUpdate. It checks that the master database moves from 1.0.0 to the
 * library's assembly version and that a second run is refused. It also checks that a failing step
 * leaves nothing behind, and that TabellenVersion returns -1 for a table without an entry.
 */
using System;
using DAL.Masterdaten;
using Xunit;

namespace DAL.Master.Tests
{
    public class DatabaseUpdateTest : DatenbankTest
    {
        private DAL.DatabaseUpdate.DatabaseUpdate Update(MasterDaten Stammdaten)
        {
            // The target version is taken from the assembly that contains MasterDaten, not from
            // the test assembly.
            return new DAL.DatabaseUpdate.DatabaseUpdate(Datenbank, Stammdaten, typeof(MasterDaten).Assembly.GetName());
        }

        [Fact]
        public void BringtDieDatenbankAufDieVersionDerBibliothek()
        {
            FirmaEintragen();
            MasterDaten Stammdaten = new MasterDaten(Datenbank);
            DAL.DatabaseUpdate.DatabaseUpdate DatabaseUpdate = Update(Stammdaten);

            // Because a company was entered first, the update also covers its table
            // Firma1_Berechtigungen.
            DatabaseUpdate.PerformUpdate();

            Stammdaten.Clear();
            Assert.Equal("1.1.0.0", Stammdaten.Version.Version);
            Assert.Equal(1, Stammdaten.TabellenVersion("master_firmen"));
            Assert.Equal(1, Stammdaten.TabellenVersion("Firma1_Berechtigungen"));

            // A second run throws with this message, and the row count of 2 (the initial row plus
            // the one the first run added) shows the second run wrote no version row.
            Exception Fehler = Assert.Throws<Exception>(() => DatabaseUpdate.PerformUpdate());
            Assert.Equal("Datenbankversion ist neuer als die Applikationsversion", Fehler.Message);
            Assert.Equal(2L, Abfrage("SELECT count(*) FROM master_version"));
        }

        [Fact]
        public void FehlerImUpdateNimmtAllesZurueck()
        {
            FirmaEintragen();
            // A version entry that already exists for the company's permissions table makes the
            // update fail partway.
            Abfrage("INSERT INTO master_tabellenversionen VALUES (@p0, @p1)", "Firma1_Berechtigungen", 1);
            MasterDaten Stammdaten = new MasterDaten(Datenbank);

            Assert.ThrowsAny<Exception>(() => Update(Stammdaten).PerformUpdate());

            Stammdaten.Clear();
            // Neither the version nor the master_firmen table version changed, so steps done
            // before the failure were undone as well.
            Assert.Equal("1.0.0", Stammdaten.Version.Version);
            Assert.Equal(-1, Stammdaten.TabellenVersion("master_firmen"));
        }

        [Fact]
        public void TabellenVersionOhneEintragIstMinusEins()
        {
            // Inserted by direct SQL before MasterDaten is created, so the new instance reads it.
            Abfrage("INSERT INTO master_tabellenversionen VALUES (@p0, @p1)", "Adressen", 3);
            MasterDaten Stammdaten = new MasterDaten(Datenbank);

            Assert.Equal(3, Stammdaten.TabellenVersion("Adressen"));
            Assert.Equal(-1, Stammdaten.TabellenVersion("Artikel"));
        }
    }
}
