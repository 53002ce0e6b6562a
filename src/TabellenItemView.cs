/*
 * Reads one table row into a type and a name. Only the type texts Artikel, Adressen and Konstanten
 * are accepted, and any other value throws. ToString returns the name.
 */
using System;
using System.Data;
using DAL.Common;

namespace DAL.Masterdaten
{
	public class TabellenItemView : DALItemRow
	{
        public readonly TabellenTyp Typ;
		public readonly string Name;

		internal TabellenItemView(DataRow drTabelle) : base(drTabelle)
		{
			string TabellenTypName = (string)drTabelle["Typ"];

			switch (TabellenTypName)
			{
				case "Artikel":
					Typ = TabellenTyp.Artikel;
					break;
				case "Adressen":
					Typ = TabellenTyp.Adressen;
					break;
				case "Konstanten":
					Typ = TabellenTyp.Konstanten;
					break;
				default:
					throw new Exception ("Falscher Tabellentyp der Datenbank (master_tabellen)");
			}

			Name = (string)drTabelle["Name"];
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
