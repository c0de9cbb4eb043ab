using System;
using System.IO;

namespace eCDFObjects
{
    /// <summary>
    /// Reads the value of a key in an INI file, as the Windows profile functions do: section and
    /// key names ignore case, the value is trimmed and a missing file, section or key reads "".
    /// </summary>
    public class CIniFile
    {
        #region Attributes
        private readonly string sgCheminFichier;
        #endregion

        #region Constructors
        public CIniFile(string _chemin)
        {
            sgCheminFichier = _chemin;
        }
        #endregion

        #region Methods
        public string Read(string _section, string _cle)
        {
            if (!File.Exists(sgCheminFichier))
            {
                return "";
            }
            bool bDansSection = false;
            foreach (string sLigne in File.ReadAllLines(sgCheminFichier))
            {
                string sMyLigne = sLigne.Trim();
                if (sMyLigne.StartsWith("[") && sMyLigne.EndsWith("]"))
                {
                    bDansSection = string.Equals(sMyLigne.Substring(1, sMyLigne.Length - 2).Trim(), _section, StringComparison.OrdinalIgnoreCase);
                }
                else if (bDansSection && !sMyLigne.StartsWith(";"))
                {
                    int iEgal = sMyLigne.IndexOf('=');
                    if ((iEgal > 0) && string.Equals(sMyLigne.Substring(0, iEgal).Trim(), _cle, StringComparison.OrdinalIgnoreCase))
                    {
                        return sMyLigne.Substring(iEgal + 1).Trim();
                    }
                }
            }
            return "";
        }
        #endregion
    }
}
