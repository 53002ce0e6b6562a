/*
 * Wraps one data row as a read-only user entry, copying its Benutzername and Passwort columns as
 * text; ToString returns the name.
 */
using DAL.Common;
using System.Data;

namespace DAL.Masterdaten
{
	public class BenutzerItemView: DALItemView
	{
		public readonly string Benutzername;
		public readonly string Passwort;
		
		public BenutzerItemView(DataRow drBenutzer) : base(drBenutzer)
		{
			Benutzername = drBenutzer["Benutzername"].ToString();
			Passwort = drBenutzer["Passwort"].ToString();
		}

		public override string ToString()
		{
			return Benutzername;
		}
	}
}
