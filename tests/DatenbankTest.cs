using System;
using System.IO;
using DBAL;
using DBAL.SQL.Client;
using DAL.Masterdaten;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DAL.Master.Tests
{
    /// <summary>
    /// Jeder Test beginnt mit einer neuen Masterdatenbank (CreateMaster.sql) in der Datenbank aus DAL_MASTER_CONNECTION
    /// </summary>
    public abstract class DatenbankTest : IDisposable
    {
        protected readonly ServerConnection Verbindung;
        protected readonly Database Datenbank;

        protected DatenbankTest()
        {
            Verbindung = new ServerConnection(
                new SqlConnection(Environment.GetEnvironmentVariable("DAL_MASTER_CONNECTION")));
            Datenbank = new Database(Verbindung);

            string CreateMaster = new StreamReader(typeof(MasterDaten).Assembly.GetManifestResourceStream(
                "DAL.Master.SqlScripts.CreateMaster.sql")).ReadToEnd();
            Datenbank.ExecuteSQLScript("DROP SCHEMA public CASCADE; CREATE SCHEMA public;\n" + CreateMaster);
        }

        /// <summary>
        /// Führt SQL mit den Werten als @p0, @p1, ... aus und gibt den ersten Wert zurück
        /// </summary>
        protected object Abfrage(string Sql, params object[] Werte)
        {
            SqlCommand Befehl = new SqlCommand();
            Befehl.Connection = Verbindung;
            Befehl.CommandText = Sql;
            for (int i = 0; i < Werte.Length; i++)
                Befehl.Parameters.Add(new SqlParameter("@p" + i, Werte[i]));
            return Befehl.ExecuteScalar();
        }

        /// <summary>
        /// Trägt die Firma "Muster GmbH" (Firma1) ohne Lizenz ein
        /// </summary>
        protected void FirmaEintragen()
        {
            Abfrage("INSERT INTO master_firmen VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", Guid.NewGuid(),
                "Muster GmbH", "Adressen", "Konstanten", "Artikel", "Artikel_Textbausteine", "Firma1", "", DateTime.Today);
        }

        public void Dispose()
        {
            Verbindung.Close();
        }
    }
}
