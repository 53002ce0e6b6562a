using DAL.Common;
using System.Data;

namespace DAL.Masterdaten
{
	public class BenutzerItemView: DALItemView
	{
		public readonly string Benutzername;
		public readonly string Passwort;
		
		public BenutzerItemView(DataRow drBerechtigung) : base(drBerechtigung)
		{
			Benutzername = drBerechtigung["Benutzername"].ToString();
			Passwort = drBerechtigung["Passwort"].ToString();
		}

		public override string ToString()
		{
			return Benutzername;
		}
	}
}
