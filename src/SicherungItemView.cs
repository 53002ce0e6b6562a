/*
 * Wraps one data row and exposes its Pfad column as a read-only string.
 */
using System.Data;
using DAL.Common;

namespace DAL.Masterdaten
{
	public class SicherungItemView: DALItemView
	{
		public readonly string Pfad;

        internal SicherungItemView(DataRow drSicherung) : base (drSicherung)
		{
			Pfad = (string)drSicherung["Pfad"];
		}
	}
}
