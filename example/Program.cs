/*
 * Reads a connection string from the DAL_MASTER_CONNECTION environment variable and opens it
 * through the Database wrapper. It then prints the master data to the console: version, update
 * address, users, tables, and companies with their licence text. Finally it closes the connection.
 */
using System;
using DBAL;
using DBAL.SQL.Client;
using DAL.Masterdaten;

namespace Example
{
    /// <summary>
    /// Gibt die Stammdaten der Datenbank aus, deren Connection String in DAL_MASTER_CONNECTION steht
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            // SqlConnection reads the string with SQL Server keywords such as Data Source and
            // Initial Catalog, and converts them to their Npgsql names before the connection is
            // built.
            ServerConnection Verbindung = new ServerConnection(
                new SqlConnection(Environment.GetEnvironmentVariable("DAL_MASTER_CONNECTION")));
            // Building the Database opens the connection if it is not already open, so nothing
            // here calls Open.
            MasterDaten Stammdaten = new MasterDaten(new Database(Verbindung));

            Console.WriteLine("Version: " + Stammdaten.Version.Version);
            Console.WriteLine("Update URL: " + Stammdaten.UpdateURL);
            foreach (BenutzerItemView Benutzer in Stammdaten.Benutzer)
                Console.WriteLine("Benutzer: " + Benutzer.Benutzername);
            foreach (TabellenItemView Tabelle in Stammdaten.Tabellen)
                Console.WriteLine("Tabelle: " + Tabelle.Name + " (" + Tabelle.Typ + ")");
            foreach (FirmaItemView Firma in Stammdaten.Firmen)
                Console.WriteLine("Firma: " + Firma.Bezeichnung + " (" + Firma.TabellenPräfix + "): "
                    + Firma.Lizenz.LizenzText);

            // Nothing in this method disposes the connection, so it is closed explicitly here.
            Verbindung.Close();
        }
    }
}
