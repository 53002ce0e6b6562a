using System;
using System.Data;

namespace DAL.Common
{
	/// <summary>
	/// Grundlage der Ansichten eines Datensatzes, mit seiner ID
	/// </summary>
	public class DALItemView
	{
		public readonly Guid ID;

		public DALItemView(Guid ID)
		{
			this.ID = ID;
		}

		public DALItemView(DataRow drItem) : this((Guid)drItem["ID"]) {}
	}
}
