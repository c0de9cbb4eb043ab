/*
 * Builds one eCDF XML file of annual accounts on a BackgroundWorker thread, driven by the
 * CParamsCDF_CAN passed as the run's argument. OnDoWork first decides which declaration types to
 * write. It then loads every account balance of the period from the ledger and every field of the
 * structure version, and writes the XML to the temporary file. While a numeric field is written,
 * EcrireDeclaration sums the balances whose account numbers match the field's prefixes and marks
 * them as taken. Once all declarations are written, any non-zero balance still unmarked becomes an
 * error line. Finally the temporary file is copied to the destination, and progress runs 0, 10, up
 * to 90, then 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using eCDFObjects.SqlData;

namespace eCDFObjects
{
    /// <summary>
    /// Writes the eCDF file of the annual accounts (balance sheet, profit and loss, chart of
    /// accounts) from the client's ledger and the year's structure file, in the background.
    /// The result is the array of error lines, empty when there are none.
    /// </summary>
    public class CMakeFileCDF_CAN : BackgroundWorker
    {
        #region Constants
        /// <summary>
        /// Every element is written in this one namespace, so XmlWriter declares it on the root and
        /// the child elements reuse it.
        /// </summary>
        private const string NS_ECDF = "http://www.ctie.etat.lu/2011/ecdf";
        #endregion

        #region Inner types
        /// <summary>
        /// One row of CHAMP: a field of a declaration.
        /// </summary>
        private class CChamp
        {
            /// <summary>
            /// Ties the field to a declaration type such as CA_BILAN; OnDoWork groups fields by
            /// this value.
            /// </summary>
            public string TypeECDF;
            public string Code;
            public string Libelle;
            /// <summary>
            /// Picks how EcrireDeclaration fills the field: N sums balances, E writes the staff
            /// count, C writes the comment and K writes a choice. Any other value writes nothing.
            /// </summary>
            public string Nature;
            /// <summary>
            /// For N, a ';'-separated list of account-number prefixes. For K, the category text
            /// that selects this choice.
            /// </summary>
            public string Comptes;
            /// <summary>
            /// Multiplier applied to the summed balance; it is 1 when the structure holds null.
            /// </summary>
            public int Sens;
        }

        /// <summary>
        /// Balance of one account over the period, and whether a field has taken it.
        /// </summary>
        private class CSolde
        {
            public string NumeroCompte;
            public string Libelle;
            public decimal Montant;
            /// <summary>
            /// Set by EcrireDeclaration and read only after every declaration is written, so a
            /// balance taken by a field of any declaration counts as taken.
            /// </summary>
            public bool Repris;
        }
        #endregion

        #region Constructors
        public CMakeFileCDF_CAN()
        {
            // BackgroundWorker makes ReportProgress and CancelAsync throw unless these flags are
            // on.
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }
        #endregion

        #region Work
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // The caller must pass a CParamsCDF_CAN to RunWorkerAsync. Anything else makes the
            // cast throw, and BackgroundWorker then hands that exception to RunWorkerCompleted
            // instead of a result.
            CParamsCDF_CAN MyParams = (CParamsCDF_CAN)e.Argument;
            List<string> lstMyErreurs = new List<string>();
            ReportProgress(0);

            //Declarations asked, in the order of the file
            List<string> lstMyTypes = new List<string>();
            if (MyParams.Bilan)
            {
                // IDTypeBL 1 picks the full balance sheet and any other value the abridged one.
                // IDTypePP does the same for profit and loss below.
                lstMyTypes.Add(MyParams.IDTypeBL == 1 ? "CA_BILAN" : "CA_BILANABR");
            }
            if (MyParams.ProfitPerte)
            {
                lstMyTypes.Add(MyParams.IDTypePP == 1 ? "CA_COMPP" : "CA_COMPPABR");
            }
            if (MyParams.PlanComptable)
            {
                lstMyTypes.Add("CA_PLANCOMPTA");
            }

            // Both lists are read in full before the file is opened. A read failure here throws
            // out of OnDoWork before any XML is written.
            List<CSolde> lstMySoldes = LireSoldes(MyParams);
            List<CChamp> lstMyStructure = LireChamps(MyParams);
            ReportProgress(10);

            XmlWriterSettings xwsMyParams = new XmlWriterSettings();
            xwsMyParams.Encoding = new UTF8Encoding(false);
            xwsMyParams.Indent = true;
            // Writes UTF-8 without a byte-order mark, indented. Disposing the writer at the end of
            // the block closes the file, which the later delete or copy needs.
            using (XmlWriter xwMyFichier = XmlWriter.Create(MyParams.FichierTemporaire, xwsMyParams))
            {
                xwMyFichier.WriteStartElement("eCDFDeclarations", NS_ECDF);
                xwMyFichier.WriteElementString("FileReference", NS_ECDF, MyParams.NomFichier);
                xwMyFichier.WriteElementString("eCDFFileVersion", NS_ECDF, "2.0");
                xwMyFichier.WriteElementString("Interface", NS_ECDF, "MODL5");
                xwMyFichier.WriteStartElement("Agent", NS_ECDF);
                // Agent and declarer are each written as MatrNbr, RCSNbr and VATNbr, in that
                // order.
                EcrireIdentifiants(xwMyFichier, MyParams.Agent);
                xwMyFichier.WriteEndElement();
                xwMyFichier.WriteStartElement("Declarations", NS_ECDF);
                // Declarer stays open so that each Declaration written below nests inside it.
                xwMyFichier.WriteStartElement("Declarer", NS_ECDF);
                EcrireIdentifiants(xwMyFichier, MyParams.Declarant);

                for (int i = 0; i < lstMyTypes.Count; i++)
                {
                    // Cancellation is checked once per declaration type, so a declaration already
                    // started is always finished before the loop stops.
                    if (CancellationPending)
                    {
                        break;
                    }
                    List<CChamp> lstMyChamps = lstMyStructure.FindAll(c => c.TypeECDF == lstMyTypes[i]);
                    // A type with no field in the chosen version gives an error line instead of an
                    // empty Declaration element.
                    if (lstMyChamps.Count == 0)
                    {
                        lstMyErreurs.Add(string.Format(Message(MyParams.IDLangue, 0), lstMyTypes[i], MyParams.VersionCAN));
                    }
                    else
                    {
                        EcrireDeclaration(xwMyFichier, MyParams, lstMyTypes[i], lstMyChamps, lstMySoldes);
                    }
                    // Integer arithmetic spreads 80 points over the types: with three types,
                    // progress goes 36, 63, 90. An empty type list skips the loop, so there is no
                    // division by zero.
                    ReportProgress(10 + (80 * (i + 1)) / lstMyTypes.Count);
                }
                // Closes Declarer, Declarations and the root, in that order.
                xwMyFichier.WriteEndElement();
                xwMyFichier.WriteEndElement();
                xwMyFichier.WriteEndElement();
            }

            // Checked again because the loop may have broken early; the file is deleted before
            // e.Cancel is set.
            if (CancellationPending)
            {
                // A cancelled run leaves no file.
                File.Delete(MyParams.FichierTemporaire);
                e.Cancel = true;
                return;
            }

            // Runs after all declarations, when every Repris flag is final. A balance of exactly 0
            // never gives an error.
            foreach (CSolde MySolde in lstMySoldes)
            {
                if ((!MySolde.Repris) && (MySolde.Montant != 0))
                {
                    lstMyErreurs.Add(string.Format(Message(MyParams.IDLangue, 1), MySolde.NumeroCompte, MySolde.Libelle, Montant(MySolde.Montant)));
                }
            }

            // Comparing full paths makes a relative and an absolute spelling of one file count as
            // the same, so the file is never copied onto itself.
            if (Path.GetFullPath(MyParams.FichierTemporaire) != Path.GetFullPath(MyParams.FichierDestination))
            {
                File.Copy(MyParams.FichierTemporaire, MyParams.FichierDestination, true);
            }
            ReportProgress(100);
            // An empty array means no error. The file is written in either case.
            e.Result = lstMyErreurs.ToArray();
        }
        #endregion

        #region Reading
        /// <summary>
        /// Balance (debit - credit) of each account over the entries dated from the start
        /// period's date to the final period's date; entries of the local accounting (Locale = 1)
        /// count only with the consolidation.
        /// </summary>
        private static List<CSolde> LireSoldes(CParamsCDF_CAN _params)
        {
            List<CSolde> lstMySoldes = new List<CSolde>();
            using (OleDbConnection odcMyData = CConnexionIGE.Ouvrir(_params.TypeBD, _params.InfosData))
            {
                // OleDb binds the ? placeholders by position, so the parameters below must be
                // added in the order Debut, Fin, Conso, whatever their names.
                OleDbCommand odcmMySoldes = new OleDbCommand("SELECT E.NumeroCompte, C.Libelle, SUM(E.Debit) - SUM(E.Credit) " +
                                                             "FROM ECRITURE E LEFT JOIN COMPTE C ON C.NumeroCompte = E.NumeroCompte " +
                                                             "WHERE (E.DateEcriture >= ?) AND (E.DateEcriture < ?) AND ((E.Locale = 0) OR (? = 1)) " +
                                                             "GROUP BY E.NumeroCompte, C.Libelle ORDER BY E.NumeroCompte", odcMyData);
                odcmMySoldes.Parameters.AddWithValue("@Debut", _params.PeriodeDebut.DateValeur.Date);
                // The end bound is one day after the final date and is used with <, so every entry
                // of the final day counts, whatever its time.
                odcmMySoldes.Parameters.AddWithValue("@Fin", _params.PeriodeFinal.DateValeur.Date.AddDays(1));
                // With Consolidation false, (? = 1) is false and only entries with Locale = 0
                // remain.
                odcmMySoldes.Parameters.AddWithValue("@Conso", _params.Consolidation ? 1 : 0);
                OleDbDataReader odrMySoldes = odcmMySoldes.ExecuteReader();
                while (odrMySoldes.Read())
                {
                    CSolde MySolde = new CSolde();
                    MySolde.NumeroCompte = odrMySoldes.GetString(0);
                    // The LEFT JOIN keeps accounts that are missing from COMPTE; their null label
                    // is read as "".
                    MySolde.Libelle = odrMySoldes.IsDBNull(1) ? "" : odrMySoldes.GetString(1);
                    // The sum is rounded to two decimals. For example, a balance of 0.004 becomes
                    // 0 and is then neither written nor reported.
                    MySolde.Montant = odrMySoldes.IsDBNull(2) ? 0 : Math.Round(Convert.ToDecimal(odrMySoldes.GetValue(2)), 2);
                    lstMySoldes.Add(MySolde);
                }
                odrMySoldes.Close();
            }
            return lstMySoldes;
        }

        /// <summary>
        /// The fields of every declaration type of the version, read once.
        /// </summary>
        private static List<CChamp> LireChamps(CParamsCDF_CAN _params)
        {
            List<CChamp> lstMyChamps = new List<CChamp>();
            // The structure file is opened directly from its path with the Jet 4.0 OLE DB
            // provider, not through CConnexionIGE.
            using (OleDbConnection odcMyStructure = new OleDbConnection(string.Format("Provider=microsoft.jet.oledb.4.0;Data Source={0};", _params.FichierStructure)))
            {
                odcMyStructure.Open();
                // Sorting by TypeECDF and then Code lets FindAll in OnDoWork return each type's
                // fields already in Code order, which is the order they are written.
                OleDbCommand odcmMyChamps = new OleDbCommand("SELECT Code, Libelle, Nature, Comptes, Sens, TypeECDF FROM CHAMP WHERE (Version = ?) ORDER BY TypeECDF, Code", odcMyStructure);
                odcmMyChamps.Parameters.AddWithValue("@Version", _params.VersionCAN);
                OleDbDataReader odrMyChamps = odcmMyChamps.ExecuteReader();
                while (odrMyChamps.Read())
                {
                    CChamp MyChamp = new CChamp();
                    MyChamp.Code = odrMyChamps.GetString(0);
                    MyChamp.Libelle = odrMyChamps.IsDBNull(1) ? "" : odrMyChamps.GetString(1);
                    MyChamp.Nature = odrMyChamps.GetString(2);
                    MyChamp.Comptes = odrMyChamps.IsDBNull(3) ? "" : odrMyChamps.GetString(3);
                    // Code, Nature and TypeECDF are read with GetString, so a null in any of them
                    // throws and ends the run.
                    MyChamp.Sens = odrMyChamps.IsDBNull(4) ? 1 : odrMyChamps.GetInt32(4);
                    MyChamp.TypeECDF = odrMyChamps.GetString(5);
                    lstMyChamps.Add(MyChamp);
                }
                odrMyChamps.Close();
            }
            return lstMyChamps;
        }
        #endregion

        #region Writing
        private static void EcrireIdentifiants(XmlWriter _xml, InfosContribuable _infos)
        {
            _xml.WriteElementString("MatrNbr", NS_ECDF, _infos.NumeroMAT);
            _xml.WriteElementString("RCSNbr", NS_ECDF, _infos.NumeroRCS);
            _xml.WriteElementString("VATNbr", NS_ECDF, _infos.NumeroTVA);
        }

        /// <summary>
        /// When references are asked for, the field's label goes out as an XML comment just before
        /// the element. The surrounding spaces also keep a label ending in '-' from making the
        /// comment text end with '-', which XmlWriter rejects.
        /// </summary>
        private static void EcrireChamp(XmlWriter _xml, bool _reference, string _libelle, string _element, string _code, string _valeur)
        {
            if (_reference)
            {
                _xml.WriteComment(" " + _libelle + " ");
            }
            _xml.WriteStartElement(_element, NS_ECDF);
            _xml.WriteAttributeString("id", _code);
            _xml.WriteString(_valeur);
            _xml.WriteEndElement();
        }

        private static void EcrireDeclaration(XmlWriter _xml, CParamsCDF_CAN _params, string _typeecdf, List<CChamp> _champs, List<CSolde> _soldes)
        {
            _xml.WriteStartElement("Declaration", NS_ECDF);
            _xml.WriteAttributeString("type", _typeecdf);
            _xml.WriteAttributeString("model", "1");
            _xml.WriteAttributeString("language", _params.LangueDocument);
            _xml.WriteElementString("Year", NS_ECDF, _params.Exercice.ToString());
            _xml.WriteElementString("Period", NS_ECDF, "1");
            _xml.WriteStartElement("FormData", NS_ECDF);
            // Fields 01 to 03 open every declaration, before the structure's fields: start date
            // and end date as dd/MM/yyyy, then the currency code.
            EcrireChamp(_xml, false, "", "TextField", "01", _params.PeriodeDebut.DateValeur.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            EcrireChamp(_xml, false, "", "TextField", "02", _params.PeriodeFinal.DateValeur.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            EcrireChamp(_xml, false, "", "TextField", "03", _params.CodeDevise);

            foreach (CChamp MyChamp in _champs)
            {
                switch (MyChamp.Nature)
                {
                    case "N":
                        {
                            decimal dMyMontant = 0;
                            // RemoveEmptyEntries drops empty pieces, such as the one after a final
                            // ';'. An empty Comptes gives no prefix, a zero sum and no element. A
                            // prefix made only of blanks trims to "" and matches every account.
                            string[] tMyPrefixes = MyChamp.Comptes.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (CSolde MySolde in _soldes)
                            {
                                foreach (string sMyPrefixe in tMyPrefixes)
                                {
                                    // The break counts an account once per field even if several
                                    // of its prefixes match. For example, prefixes "60;601" and
                                    // account 6011 holding 200.00 add 200.00, not 400.00. Another
                                    // field may still take the same account.
                                    if (MySolde.NumeroCompte.StartsWith(sMyPrefixe.Trim()))
                                    {
                                        dMyMontant += MySolde.Montant;
                                        MySolde.Repris = true;
                                        break;
                                    }
                                }
                            }
                            // For example, a credit balance of -1500.00 with Sens -1 is written as
                            // 1500,00.
                            dMyMontant = dMyMontant * MyChamp.Sens;
                            // A zero total writes no element, though the matching balances stay
                            // marked as taken.
                            if (dMyMontant != 0)
                            {
                                EcrireChamp(_xml, _params.AjoutReferences, MyChamp.Libelle, "NumericField", MyChamp.Code, Montant(dMyMontant));
                            }
                            break;
                        }
                    case "E":
                        {
                            // The staff count is written even when it is 0.
                            EcrireChamp(_xml, _params.AjoutReferences, MyChamp.Libelle, "NumericField", MyChamp.Code, _params.NbreEmployes.ToString());
                            break;
                        }
                    case "C":
                        {
                            if (_params.Commentaire != "")
                            {
                                EcrireChamp(_xml, _params.AjoutReferences, MyChamp.Libelle, "TextField", MyChamp.Code, _params.Commentaire);
                            }
                            break;
                        }
                    case "K":
                        {
                            // Only the K row whose Comptes equals the category's ToString writes
                            // its Choice, so the other rows of the same choice stay out of the
                            // file.
                            if (MyChamp.Comptes == _params.Categorisation.ToString())
                            {
                                EcrireChamp(_xml, _params.AjoutReferences, MyChamp.Libelle, "Choice", MyChamp.Code, "1");
                            }
                            break;
                        }
                }
            }
            // Closes FormData and then Declaration.
            _xml.WriteEndElement();
            _xml.WriteEndElement();
        }

        /// <summary>
        /// An amount as eCDF wants it: two decimals after a comma, as 1234,56.
        /// </summary>
        private static string Montant(decimal _montant)
        {
            // Writes no thousands separator; for example, -1234.5 gives "-1234,50".
            return _montant.ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',');
        }

        /// <summary>
        /// Error lines in the interface language: 0 a declaration without fields, 1 an account
        /// that no field takes.
        /// </summary>
        private static string Message(int _idlangue, int _numero)
        {
            // 2 gives German, 3 English and any other value French. Message 0 takes type and
            // version; any other number takes account, label and amount.
            switch (_idlangue)
            {
                case 2:
                    return _numero == 0 ? "Erklärungstyp {0}: kein Feld in der eCDF-Struktur (Version {1})."
                                        : "Konto {0} ({1}): der Saldo {2} wird von keinem Feld übernommen.";
                case 3:
                    return _numero == 0 ? "Declaration type {0}: no field in the eCDF structure (version {1})."
                                        : "Account {0} ({1}): the balance {2} is taken by no field.";
                default:
                    return _numero == 0 ? "Type de déclaration {0} : aucun champ dans la structure eCDF (version {1})."
                                        : "Compte {0} ({1}) : le solde {2} n'est repris par aucun champ.";
            }
        }
        #endregion
    }
}
