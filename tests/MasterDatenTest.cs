/*
 * Tests that MasterDaten reads companies, users, version, tables and update path from the database
 * and keeps them until Clear. It also checks that an empty master_version receives the running
 * program's version, both in memory and in the table.
 */
using System;
using System.Reflection;
using DAL.Masterdaten;
using Xunit;

namespace DAL.Master.Tests
{
    public class MasterDatenTest : DatenbankTest
    {
        [Fact]
        public void LiestAlleStammdatenInEinemBatch()
        {
            FirmaEintragen();
            Abfrage("INSERT INTO master_benutzer VALUES (@p0, @p1, @p2)", Guid.NewGuid(), "Meier", "geheim");
            // Both rows share the date @p2, and the expected 1.10.0 rules out plain string order,
            // under which 1.9.0 would sort last.
            Abfrage("INSERT INTO master_version VALUES (@p0, @p1, @p2), (@p3, @p4, @p2)",
                Guid.NewGuid(), "1.9.0", DateTime.Today, Guid.NewGuid(), "1.10.0");
            // @p1 is used twice, so two columns hold "Konstanten", which reads back as
            // TabellenTyp.Konstanten.
            Abfrage("INSERT INTO master_tabellen VALUES (@p0, @p1, @p1)", Guid.NewGuid(), "Konstanten");
            Abfrage("INSERT INTO master_pfade VALUES (@p0)", "http://localhost/update");

            MasterDaten Stammdaten = new MasterDaten(Datenbank);

            Assert.Equal("Firma1", Assert.Single(Stammdaten.Firmen).TabellenPräfix);
            Assert.Equal(new string[] { "Administrator", "Meier" },
                Array.ConvertAll(Stammdaten.Benutzer, b => b.Benutzername));
            Assert.Equal("1.10.0", Stammdaten.Version.Version);
            TabellenItemView Tabelle = Assert.Single(Stammdaten.Tabellen);
            Assert.Equal(TabellenTyp.Konstanten, Tabelle.Typ);
            Assert.Equal("http://localhost/update", Stammdaten.UpdateURL);

            Abfrage("INSERT INTO master_benutzer VALUES (@p0, @p1, @p2)", Guid.NewGuid(), "Schulz", "");
            // A user inserted after construction is not seen until Clear, because the lists are
            // held in memory.
            Assert.Equal(2, Stammdaten.Benutzer.Length);
            Stammdaten.Clear();
            Assert.Equal(3, Stammdaten.Benutzer.Length);
        }

        [Fact]
        public void NeueDatenbankBekommtDieVersionDesProgramms()
        {
            Abfrage("DELETE FROM master_version");

            MasterDaten Stammdaten = new MasterDaten(Datenbank);

            // The expected value is the version of the process's entry assembly.
            string Programmversion = Assembly.GetEntryAssembly().GetName().Version.ToString();
            Assert.Equal(Programmversion, Stammdaten.Version.Version);
            // The version is written to master_version, not only returned.
            Assert.Equal(Programmversion, Abfrage("SELECT Version FROM master_version"));
        }
    }
}
