/*
 * Holds one company's table prefix and the names of its address, article, constants and text block
 * tables. It inserts them into a SQL script by replacing the $...$ placeholder tokens as plain
 * text.
 */
namespace DAL.Common
{
    /// <summary>
    /// Die Tabellennamen einer Firma, für die Platzhalter der SQL Scripte
    /// </summary>
    public class Tabellennamen
    {
        #region Privates
        private string _TabellenPräfix;
        private string _Adresstabelle;
        private string _Artikeltabelle;
        private string _Konstantentabelle;
        private string _Textbausteintabelle;
        #endregion

        #region Constructors
        public Tabellennamen(string TabellenPräfix, string Adresstabelle, string Artikeltabelle,
            string Konstantentabelle, string Textbausteintabelle)
        {
            _TabellenPräfix = TabellenPräfix;
            _Adresstabelle = Adresstabelle;
            _Artikeltabelle = Artikeltabelle;
            _Konstantentabelle = Konstantentabelle;
            _Textbausteintabelle = Textbausteintabelle;
        }
        #endregion

        #region ReplaceTablenames
        /// <summary>
        /// Setzt die Tabellennamen der Firma in die Platzhalter des Scripts ein
        /// </summary>
        public string ReplaceTablenames(string Script)
        {
            // Every occurrence of each token is replaced, and tokens that do not occur are left
            // alone. For example, with prefix Firma2, "CREATE TABLE $PRÄFIX$_Berechtigungen"
            // becomes "CREATE TABLE Firma2_Berechtigungen".
            return Script.Replace("$PRÄFIX$", _TabellenPräfix)
                .Replace("$ADRESSEN$", _Adresstabelle)
                .Replace("$ARTIKEL$", _Artikeltabelle)
                .Replace("$KONSTANTEN$", _Konstantentabelle)
                .Replace("$TEXTBAUSTEINE$", _Textbausteintabelle);
        }
        #endregion
    }
}
