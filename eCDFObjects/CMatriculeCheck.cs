/*
 * Checks a 13-character national number. Null, any length other than 13, or any character outside
 * '0'..'9' gives false. Otherwise CleLuhn and CleVerhoeff each compute a check digit from the
 * first 11 digits, and these are compared with the 12th and 13th characters.
 */
namespace eCDFObjects
{
    /// <summary>
    /// Check of a Luxembourg national number of 13 digits: the 12th digit is the Luhn check
    /// digit and the 13th the Verhoeff check digit, both computed over the first 11 digits.
    /// </summary>
    public static class CMatriculeCheck
    {
        #region Verhoeff tables
        private static readonly int[,] tMultiplication = new int[,]
        {
            { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, { 1, 2, 3, 4, 0, 6, 7, 8, 9, 5 },
            { 2, 3, 4, 0, 1, 7, 8, 9, 5, 6 }, { 3, 4, 0, 1, 2, 8, 9, 5, 6, 7 },
            { 4, 0, 1, 2, 3, 9, 5, 6, 7, 8 }, { 5, 9, 8, 7, 6, 0, 4, 3, 2, 1 },
            { 6, 5, 9, 8, 7, 1, 0, 4, 3, 2 }, { 7, 6, 5, 9, 8, 2, 1, 0, 4, 3 },
            { 8, 7, 6, 5, 9, 3, 2, 1, 0, 4 }, { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 }
        };
        private static readonly int[,] tPermutation = new int[,]
        {
            { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, { 1, 5, 7, 6, 2, 8, 3, 0, 9, 4 },
            { 5, 8, 0, 3, 7, 9, 6, 1, 4, 2 }, { 8, 9, 1, 6, 0, 4, 3, 5, 2, 7 },
            { 9, 4, 5, 3, 1, 2, 6, 8, 7, 0 }, { 4, 2, 8, 6, 5, 7, 3, 9, 0, 1 },
            { 2, 7, 9, 3, 8, 0, 6, 4, 1, 5 }, { 7, 0, 4, 6, 9, 1, 3, 2, 5, 8 }
        };
        private static readonly int[] tInverse = new int[] { 0, 4, 3, 2, 1, 5, 6, 7, 8, 9 };
        #endregion

        public static bool validateNumMat(string _nummat)
        {
            if ((_nummat == null) || (_nummat.Length != 13))
            {
                return false;
            }
            foreach (char cEl in _nummat)
            {
                // Compares against '0' and '9' rather than using char.IsDigit, so other Unicode
                // digits are refused.
                if ((cEl < '0') || (cEl > '9'))
                {
                    return false;
                }
            }
            string sMyBase = _nummat.Substring(0, 11);
            return (_nummat[11] - '0' == CleLuhn(sMyBase)) && (_nummat[12] - '0' == CleVerhoeff(sMyBase));
        }

        private static int CleLuhn(string _chiffres)
        {
            // The check digit will stand right of the last digit, so the last digit is doubled.
            int iMySomme = 0;
            for (int i = 0; i < _chiffres.Length; i++)
            {
                // Walks from the rightmost digit. For example, a doubled 7 gives 14, then 5.
                int iMyChiffre = _chiffres[_chiffres.Length - 1 - i] - '0';
                if (i % 2 == 0)
                {
                    iMyChiffre = iMyChiffre * 2;
                    if (iMyChiffre > 9)
                    {
                        iMyChiffre = iMyChiffre - 9;
                    }
                }
                iMySomme += iMyChiffre;
            }
            // The outer % 10 turns 10 into 0: a sum of 43 gives 7, and a sum of 40 gives 0.
            return (10 - (iMySomme % 10)) % 10;
        }

        private static int CleVerhoeff(string _chiffres)
        {
            int iMyControle = 0;
            for (int i = 0; i < _chiffres.Length; i++)
            {
                int iMyChiffre = _chiffres[_chiffres.Length - 1 - i] - '0';
                // Positions count from i + 1 because the check digit itself will take position 0
                // on the right. The permutation row repeats every 8 positions.
                iMyControle = tMultiplication[iMyControle, tPermutation[(i + 1) % 8, iMyChiffre]];
            }
            // The final value goes through tInverse to give the digit that completes the check.
            return tInverse[iMyControle];
        }
    }
}
