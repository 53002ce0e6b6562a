/*
 * Holds a version string and date and splits the string into numeric major, minor and build parts;
 * "3.2.15" gives 3, 2 and 15. A string with fewer than three numeric parts sets all three to -1.
 */
using System;
using System.Data;
using DAL.Common;

namespace DAL.Masterdaten
{
	public class VersionItemView: DALItemView
	{
		public readonly string Version;
		public readonly DateTime Datum;

		public readonly int Major;
		public readonly int Minor;
		public readonly int Build;

		internal VersionItemView(string Version, DateTime Datum) : base (Guid.Empty)
		{
			this.Version = Version;
			this.Datum = Datum;

			try
			{
				string[] Dot = Version.Split ('.');
				Major = int.Parse (Dot[0]);
				Minor = int.Parse (Dot[1]);
				Build = int.Parse (Dot[2]);
			}
			catch (Exception)
			{
				Major = -1;
				Minor = -1;
				Build = -1;
			}
		}

        public VersionItemView(DataRow drVersion) : this((string)drVersion["Version"], (DateTime)drVersion["Datum"]) {}
	}
}
