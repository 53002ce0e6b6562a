using System.Data;

namespace DAL.Common
{
	/// <summary>
	/// Ansicht einer Tabellenzeile, mit ihrer ID
	/// </summary>
	public class DALItemRow : DALItemView
	{
		public DALItemRow(DataRow drItem) : base(drItem) {}
	}
}
