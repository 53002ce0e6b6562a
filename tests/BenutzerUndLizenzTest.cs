/*
 * Tests creating, renaming and deleting users, the protection of the first user of a new master
 * database, and how an undecryptable licence key is stored and read back. Each test starts from
 * the fresh master schema its base class creates.
 */
using System;
using DAL.Masterdaten;
using Xunit;

namespace DAL.Master.Tests
{
    public class BenutzerUndLizenzTest : DatenbankTest
    {
        private BenutzerItemView Benutzer(MasterDaten Stammdaten, Guid ID)
        {
            // Array.Find returns null when no user has the ID, which the deletion check relies on.
            return Array.Find(Stammdaten.Benutzer, b => b.ID == ID);
        }

        [Fact]
        public void LegtBenutzerAnAendertUndLoeschtSie()
        {
            MasterDaten Stammdaten = new MasterDaten(Datenbank);

            BenutzerItemView Meier = Stammdaten.AddBenutzer("Meier", "geheim");
            Stammdaten.UpdateBenutzer(Meier.ID, "Müller", "neu");
            // The change is visible without Clear, so the update reaches the list that MasterDaten
            // holds in memory.
            Assert.Equal("Müller", Benutzer(Stammdaten, Meier.ID).Benutzername);
            Assert.Equal("neu", Benutzer(Stammdaten, Meier.ID).Passwort);
            // A name already in use, here taken over by the rename, makes AddBenutzer return null
            // instead of throwing.
            Assert.Null(Stammdaten.AddBenutzer("Müller", "anders"));

            BenutzerItemView Schulz = Stammdaten.AddBenutzer("Schulz", "");
            Stammdaten.DeleteBenutzer(Schulz.ID);
            Assert.Null(Benutzer(Stammdaten, Schulz.ID));
            // The two remaining users are the user the new master database already holds and
            // Müller.
            Assert.Equal(2, Stammdaten.Benutzer.Length);
        }

        [Fact]
        public void AdministratorBehaeltSeinenNamenUndBleibt()
        {
            // The ID is read through a separate instance, so the instance under test is not the
            // one that loaded the list.
            Guid Administrator = new MasterDaten(Datenbank).Benutzer[0].ID;
            MasterDaten Stammdaten = new MasterDaten(Datenbank);

            Stammdaten.UpdateBenutzer(Administrator, "Chef", "neu");
            Stammdaten.DeleteBenutzer(Administrator);

            // For the first user the rename and the delete are both ignored, while the password
            // change is kept.
            Assert.Equal("Administrator", Benutzer(Stammdaten, Administrator).Benutzername);
            Assert.Equal("neu", Benutzer(Stammdaten, Administrator).Passwort);
        }

        [Fact]
        public void SchluesselDerNichtEntschluesseltIstNieLizensiert()
        {
            FirmaEintragen();
            MasterDaten Stammdaten = new MasterDaten(Datenbank);
            FirmaItemView Firma = Stammdaten.Firmen[0];
            // Clear discards the lists loaded so far, so the Firmen read after the licence update
            // comes from the database again.
            Stammdaten.Clear();

            Stammdaten.UpdateLizenz(Firma, "kein gültiger Schlüssel");

            // The key text is stored exactly as given.
            Assert.Equal("kein gültiger Schlüssel", Abfrage("SELECT Lizenz FROM master_firmen"));
            Firma = Stammdaten.Firmen[0];
            // With an undecryptable key the company name reads as empty, although it was inserted
            // as "Muster GmbH", and the licence reads as unlicensed and expired.
            Assert.Equal("", Firma.Bezeichnung);
            Assert.False(Firma.Lizenz.Lizensiert);
            Assert.Equal("Die Lizenz ist abgelaufen.", Firma.Lizenz.LizenzText);
        }
    }
}
