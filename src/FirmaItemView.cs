/*
 * Reads one company row into its name, table prefix and the names of its address, constant, text
 * and article tables, and derives the permission table name from the prefix. If the license cannot
 * be built from the Lizenz column, Lizenz is left null instead of failing the row.
 */
using System;
using System.Data;
using DAL.Common;

namespace DAL.Masterdaten
{
	public class FirmaItemView : DALItemRow
	{
		public readonly string Bezeichnung;
		public readonly string Adresstabelle;
		public readonly string Berechtigungstabelle;
		public readonly string Konstantentabelle;
		public readonly string Textbausteintabelle;
		public readonly string Artikeltabelle;
        public readonly string TabellenPräfix;
		public readonly Lizenz Lizenz;

		internal FirmaItemView(DataRow drFirma) : base(drFirma)
		{
			Bezeichnung = (string)drFirma["Firmenbezeichnung"];
			
			Adresstabelle = (string)drFirma["Adressen"];
			Konstantentabelle = (string)drFirma["Konstanten"];
			Textbausteintabelle = (string)drFirma["Textbausteine"];			
			Artikeltabelle = (string)drFirma["Artikel"];
            TabellenPräfix = (string)drFirma["TabellenPräfix"];
			// A prefix "F1" gives "F1_Berechtigungen".
			Berechtigungstabelle = TabellenPräfix + "_Berechtigungen";

			try
			{
				this.Lizenz = new Lizenz (Bezeichnung, (string)drFirma["Lizenz"]);
			}
			catch (Exception)
			{
				this.Lizenz = null;
			}
		}
	}
}
