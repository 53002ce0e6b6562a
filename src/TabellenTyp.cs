/*
 * Kinds of table that InsertTabelle records by name in master_tabellen.
 */
namespace DAL.Masterdaten
{
    public enum TabellenTyp
    {
        Konstanten = 0,
        Adressen = 1,
        Artikel = 2
    }
}
