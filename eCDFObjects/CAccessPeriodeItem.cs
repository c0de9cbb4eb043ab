using System;
using System.Globalization;

namespace eCDFObjects
{
    /// <summary>
    /// A start or end date of an accounting period, with the financial year it belongs to.
    /// </summary>
    public class CAccessPeriodeItem
    {
        internal CAccessPeriodeItem(int _annee, DateTime _datevaleur)
        {
            Annee = _annee;
            DateValeur = _datevaleur;
        }

        public int Annee { get; private set; }
        public DateTime DateValeur { get; private set; }

        public override string ToString()
        {
            return DateValeur.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }
    }
}
