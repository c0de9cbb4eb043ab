/*
 * Checks the library on a Sample data set, in both storage modes where a Theory gives both. It
 * covers the settings file, the client list and client databases, client parameters, the eCDF file
 * written by the background worker, matricule check digits and the history database. Fichier loads
 * the written file and Champ reads one field by its id. VerifierMontants recomputes every numeric
 * field from the structure and ledger files with its own SQL and compares each result with the
 * file. Each test builds its own Sample and disposes of it at the end.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using eCDFObjects;
using eCDFObjects.SqlData;
using Mono.Data.Sqlite;
using Xunit;

namespace eCDFCompta.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Every element of the written file is in this namespace, so lookups must use ns + name; a
        /// bare name finds nothing.
        /// </summary>
        static readonly XNamespace ns = "http://www.ctie.etat.lu/2011/ecdf";

        static XDocument Fichier(Sample _sample)
        {
            // Every run in these tests writes TEST.xml into the sample's dest folder.
            return XDocument.Load(_sample.Chemin("dest", "TEST.xml"));
        }

        static string Champ(XElement _declaration, string _id)
        {
            // Searches all descendants, so an id must be unique within the declaration. A null
            // result is how the tests assert that a field was not written.
            XElement xeChamp = _declaration.Descendants().FirstOrDefault(x => (string)x.Attribute("id") == _id);
            return xeChamp == null ? null : xeChamp.Value;
        }

        #region Settings and client files
        [Fact]
        public void SettingsIniIsReadLikeTheWindowsProfileFunctions()
        {
            using (Sample MySample = new Sample())
            {
                CIniFile MyIni = new CIniFile(MySample.Chemin("eCDFServeur.ini"));
                // A missing key, a missing section and a missing file all read as an empty string,
                // never null.
                Assert.Equal("2", MyIni.Read("Data", "TypeBD"));
                Assert.Equal("IGECOMMUN", MyIni.Read("commun", "commbd"));
                Assert.Equal("", MyIni.Read("Data", "CommBD"));
                Assert.Equal("", MyIni.Read("Aucune", "TypeBD"));
                Assert.Equal("", new CIniFile(MySample.Chemin("absent.ini")).Read("Data", "TypeBD"));
            }
        }

        [Theory]
        [InlineData(DataBaseIGE.DBAccess)]
        [InlineData(DataBaseIGE.DBServer)]
        public void ClientListAndClientDatabaseInBothModes(DataBaseIGE _typebd)
        {
            using (Sample MySample = new Sample(_typebd, "SOC2"))
            {
                CAccessDossier MyDossiers = new CAccessDossier(_typebd, MySample.Comm);
                Assert.Equal(new[] { "SOC1", "SOC2" }, MyDossiers.DossierList);
                // In server mode the client's database name is expected; in file mode its folder
                // under the shared folder is. An unknown code gives an empty string.
                Assert.Equal(_typebd == DataBaseIGE.DBServer ? "DATA_SOC2" : MySample.Chemin("commun", "SOC2"), MyDossiers.GetDbDossier("SOC2"));
                Assert.Equal("", MyDossiers.GetDbDossier("SOC9"));
                Assert.Equal("Exemple Deux SARL", new CAccessParams(1, _typebd, MySample.Comm, MySample.Data).NomSociete);
            }
        }

        [Fact]
        public void MissingSharedDatabaseFails()
        {
            using (Sample MySample = new Sample())
            {
                // The mdb folder holds no shared database, so the constructor must throw rather
                // than return an empty list.
                MySample.Comm.ChemnDossier = MySample.Chemin("mdb");
                Assert.ThrowsAny<Exception>(() => new CAccessDossier(DataBaseIGE.DBAccess, MySample.Comm));
            }
        }
        #endregion

        #region Parameters
        [Fact]
        public void ParamsOfAClient()
        {
            using (Sample MySample = new Sample())
            {
                // Language 3 gives English descriptions. DateFinalList[1] is the end date of the
                // second year in ExerciceList.
                CAccessParams MyParams = new CAccessParams(3, DataBaseIGE.DBAccess, MySample.Comm, MySample.Data);
                Assert.Equal("1975041212315", MyParams.AgentNumMat);
                Assert.Equal("FID001", MyParams.AgentPrefix);
                Assert.Equal("FR", MyParams.CodeLangueDefaut);
                Assert.Equal("2015221234580", MyParams.Matricule);
                Assert.Equal("B123456", MyParams.RegistreCom);
                Assert.Equal("EUR", MyParams.CodeDevise);
                Assert.Equal(12, MyParams.NbreEmployes);
                Assert.Equal(new[] { 2019, 2020 }, MyParams.ExerciceList);
                Assert.Equal("31/12/2020", MyParams.DateFinalList[1].ToString());
                // English descriptions, a blank one falling back to French.
                Assert.Equal(new[] { "Annual accounts", "Déclaration TVA" }, MyParams.CategorieDocsList.Select(c => c.ToString()));
                Assert.Equal("Abridged", MyParams.TypeDocumentList.First(t => t.IDCategorie == 1 && t.ID == 2).Description);
                Assert.Equal("French", MyParams.LangueDocumentList.First(l => l.Code == "FR").ToString());
            }
        }

        [Fact]
        public void UnreadableClientLeavesItsPartsNull()
        {
            using (Sample MySample = new Sample())
            {
                // The dest folder holds no client database. Values from the shared data, such as
                // AgentPrefix, are still read, while the client's own parts stay null instead of
                // throwing.
                MySample.Data.ChemnDossier = MySample.Chemin("dest");
                CAccessParams MyParams = new CAccessParams(1, DataBaseIGE.DBAccess, MySample.Comm, MySample.Data);
                Assert.Equal("FID001", MyParams.AgentPrefix);
                Assert.Null(MyParams.ExerciceList);
                Assert.Null(MyParams.DateDebutList);
                Assert.Null(MyParams.Matricule);
            }
        }
        #endregion

        #region eCDF file
        /// <summary>
        /// Every numeric field of the written declarations against Sens x the ledger's sum over
        /// the field's prefixes and the period, taken straight from the sample files.
        /// </summary>
        static void VerifierMontants(Sample _sample, XDocument _fichier, string _debut, string _fin, bool _consolidation)
        {
            // The ledger is the client's database file, found under the server folder in server
            // mode or under the client folder otherwise.
            string sData = _sample.TypeBD == DataBaseIGE.DBServer ? _sample.Chemin("server", _sample.Data.NomBDDossier + ".db") : Path.Combine(_sample.Data.ChemnDossier, "IGEDATA.db");
            int iVerifies = 0;
            foreach (XElement xeDeclaration in _fichier.Descendants(ns + "Declaration"))
            {
                string sType = (string)xeDeclaration.Attribute("type");
                // One "Code:Comptes:Sens" a numeric field of the type.
                string sChamps = (string)_sample.Requete(_sample.Chemin("mdb", "eCDFBDD-2020.MDB"), "SELECT GROUP_CONCAT(Code || ':' || Comptes || ':' || Sens, ' ') FROM CHAMP WHERE Nature = 'N' AND TypeECDF = '" + sType + "'");
                foreach (string[] tChamp in sChamps.Split(' ').Select(c => c.Split(':')))
                {
                    string sCode = tChamp[0];
                    string sComptes = tChamp[1];
                    long lSens = long.Parse(tChamp[2]);
                    // Each prefix becomes a LIKE with a trailing %, so "60;61" gives "NumeroCompte
                    // LIKE '60%' OR NumeroCompte LIKE '61%'". The parentheses on the next line
                    // make the date and Locale conditions apply to the whole OR.
                    string sFiltre = string.Join(" OR ", sComptes.Split(';').Select(p => "NumeroCompte LIKE '" + p + "%'"));
                    // TOTAL yields 0 rather than null when no entry matches. The end date is
                    // extended to the last second of the day so that entries made on that day
                    // still count. Without consolidation, only entries with Locale = 0 are summed.
                    decimal dSomme = Convert.ToDecimal(_sample.Requete(sData, "SELECT TOTAL(Debit - Credit) FROM ECRITURE WHERE (" + sFiltre + ") AND DateEcriture BETWEEN '" + _debut +
                                                                       "' AND '" + _fin + " 23:59:59'" + (_consolidation ? "" : " AND Locale = 0")));
                    decimal dAttendu = Math.Round(dSomme * lSens, 2);
                    // A zero amount must be absent from the file. Any other amount is written with
                    // two decimals and a comma; for example, a sum of 750 with sign -1 gives
                    // "-750,00".
                    Assert.Equal(dAttendu == 0 ? null : dAttendu.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Replace('.', ','), Champ(xeDeclaration, sCode));
                    iVerifies++;
                }
            }
            // Makes sure more than ten fields were really compared, so a file with no numeric
            // fields cannot pass.
            Assert.True(iVerifies > 10);
        }

        [Theory]
        [InlineData(DataBaseIGE.DBAccess)]
        [InlineData(DataBaseIGE.DBServer)]
        public void FileOfTheFirstClientMatchesItsLedger(DataBaseIGE _typebd)
        {
            using (Sample MySample = new Sample(_typebd))
            {
                // Executer runs the worker to completion and returns its completion arguments: no
                // exception, and an empty list of error lines.
                RunWorkerCompletedEventArgs MyResultat = Sample.Executer(MySample.Parametres(2020));
                Assert.Null(MyResultat.Error);
                Assert.Empty((string[])MyResultat.Result);
                XDocument MyFichier = Fichier(MySample);
                Assert.Equal("TEST", MyFichier.Root.Element(ns + "FileReference").Value);
                Assert.Equal("1975041212315", MyFichier.Root.Element(ns + "Agent").Element(ns + "MatrNbr").Value);
                XElement xeDeclarant = MyFichier.Descendants(ns + "Declarer").Single();
                // The first three children of Declarer carry the declarant's identifiers. They are
                // followed by three declarations in the order balance sheet, profit and loss,
                // chart of accounts.
                Assert.Equal(new[] { "2015221234580", "B123456", "23456789" }, xeDeclarant.Elements().Take(3).Select(x => x.Value));
                Assert.Equal(new[] { "CA_BILAN", "CA_COMPP", "CA_PLANCOMPTA" }, xeDeclarant.Elements(ns + "Declaration").Select(x => (string)x.Attribute("type")));
                XElement xeBilan = xeDeclarant.Element(ns + "Declaration");
                Assert.Equal("2020", xeBilan.Element(ns + "Year").Value);
                // Fields 01, 02 and 03 hold the start of the period, its end and the currency.
                Assert.Equal(new[] { "01/01/2020", "31/12/2020", "EUR" }, new[] { "01", "02", "03" }.Select(c => Champ(xeBilan, c)));
                VerifierMontants(MySample, MyFichier, "2020-01-01", "2020-12-31", false);
                // Plan comptable: employees and the chosen company size only; no comment given.
                XElement xePlan = xeDeclarant.Elements(ns + "Declaration").Last();
                Assert.Equal("12", Champ(xePlan, "201"));
                Assert.Equal("1", Champ(xePlan, "301"));
                Assert.Null(Champ(xePlan, "302"));
                Assert.Null(Champ(xePlan, "202"));
                // Without the option used in the consolidation test, the file contains no XML
                // comments.
                Assert.Empty(MyFichier.DescendantNodes().OfType<XComment>());
            }
        }

        [Fact]
        public void ConsolidationAbridgedTypesCommentAndReferences()
        {
            using (Sample MySample = new Sample())
            {
                // These parameters switch to the abridged types, include the consolidation
                // entries, choose eceDispenseBilan with the comment "Motif", and add comments to
                // the file.
                Sample.Executer(MySample.Parametres(2020, 2, 2250, true, ECategorisationEntreprise.eceDispenseBilan, "Motif", true));
                XDocument MyFichier = Fichier(MySample);
                Assert.Equal(new[] { "CA_BILANABR", "CA_COMPPABR", "CA_PLANCOMPTA" }, MyFichier.Descendants(ns + "Declaration").Select(x => (string)x.Attribute("type")));
                // Consolidation is true here, so entries with a nonzero Locale are counted as
                // well.
                VerifierMontants(MySample, MyFichier, "2020-01-01", "2020-12-31", true);
                XElement xePlan = MyFichier.Descendants(ns + "Declaration").Last();
                Assert.Equal("4350,25", Champ(xePlan, "106"));
                Assert.Equal("Motif", Champ(xePlan, "202"));
                Assert.Equal("1", Champ(xePlan, "304"));
                // At least one XML comment names an account class, which shows that the comments
                // were written.
                Assert.Contains(MyFichier.DescendantNodes().OfType<XComment>(), c => c.Value.Trim() == "Classe 6 - Charges");
            }
        }

        [Fact]
        public void EarlierYearTakesOnlyItsOwnEntries()
        {
            using (Sample MySample = new Sample())
            {
                // The totals are checked against 2019 only, so entries from the following year
                // must not reach that file.
                Sample.Executer(MySample.Parametres(2019));
                VerifierMontants(MySample, Fichier(MySample), "2019-01-01", "2019-12-31", false);
            }
        }

        [Fact]
        public void SecondClientGetsTheErrorLineOfItsUntakenAccount()
        {
            using (Sample MySample = new Sample(DataBaseIGE.DBAccess, "SOC2"))
            {
                string[] MyErreurs = (string[])Sample.Executer(MySample.Parametres(2020)).Result;
                // SOC2 has an account that no field takes up. The run still writes the file but
                // reports exactly one error line, with that account's balance.
                Assert.Equal(new[] { "Compte 900000 (Compte d'attente) : le solde 750,00 n'est repris par aucun champ." }, MyErreurs);
                Assert.True(File.Exists(MySample.Chemin("dest", "TEST.xml")));
            }
        }

        [Fact]
        public void VersionWithoutStructureGivesAnErrorLineAPart()
        {
            using (Sample MySample = new Sample())
            {
                // With the third argument 2000 there is no structure for any type: eight error
                // lines come back, the first about CA_BILAN, and the file holds no Declaration at
                // all.
                string[] MyErreurs = (string[])Sample.Executer(MySample.Parametres(2020, 1, 2000)).Result;
                Assert.Equal(8, MyErreurs.Length);
                Assert.StartsWith("Type de déclaration CA_BILAN : aucun champ", MyErreurs[0]);
                Assert.Empty(Fichier(MySample).Descendants(ns + "Declaration"));
            }
        }

        [Fact]
        public void CancelledRunLeavesNoFile()
        {
            using (Sample MySample = new Sample())
            {
                CParamsCDF_CAN MyParams = MySample.Parametres(2020);
                CMakeFileCDF_CAN MyWorker = new CMakeFileCDF_CAN();
                RunWorkerCompletedEventArgs MyResultat = null;
                ManualResetEvent mreFin = new ManualResetEvent(false);
                MyWorker.RunWorkerCompleted += (s, e) => { MyResultat = e; mreFin.Set(); };
                // The ledger is locked until the cancellation is asked, so the run is still going.
                using (SqliteConnection scVerrou = new SqliteConnection("Data Source=" + MySample.Chemin("commun", "SOC1", "IGEDATA.db")))
                {
                    scVerrou.Open();
                    // An exclusive transaction holds a write lock on the ledger, so the worker
                    // cannot read it yet.
                    new SqliteCommand("BEGIN EXCLUSIVE", scVerrou).ExecuteNonQuery();
                    // The cancellation is requested right after the start. Leaving the using block
                    // closes the locking connection, which releases the ledger so the worker can
                    // go on and notice the pending request.
                    MyWorker.RunWorkerAsync(MyParams);
                    MyWorker.CancelAsync();
                }
                // Within 60 seconds the run must end cancelled, without an exception, and no
                // TEST.xml may exist in the sample folder or in dest.
                Assert.True(mreFin.WaitOne(60000));
                Assert.Null(MyResultat.Error);
                Assert.True(MyResultat.Cancelled);
                Assert.False(File.Exists(MySample.Chemin("TEST.xml")));
                Assert.False(File.Exists(MySample.Chemin("dest", "TEST.xml")));
            }
        }
        #endregion

        #region Matricule and history
        [Fact]
        public void MatriculeCheckDigits()
        {
            // A valid 13-digit number passes. Changing either of the last two digits, or dropping
            // a digit, makes it fail.
            Assert.True(CMatriculeCheck.validateNumMat("2015221234580"));
            Assert.False(CMatriculeCheck.validateNumMat("2015221234590"));
            Assert.False(CMatriculeCheck.validateNumMat("2015221234581"));
            Assert.False(CMatriculeCheck.validateNumMat("201522123458"));
        }

        [Fact]
        public void RunIsRecordedWithItsErrorMessages()
        {
            using (Sample MySample = new Sample())
            {
                string sHisto = MySample.Chemin("histo", "eCDFHisto.mdb");
                CValidHistorique MyHisto = new CValidHistorique();
                // Two runs for the same client: one with two errors and one with an empty error
                // array.
                MyHisto.AddInHistory(sHisto, "SOC2", "Exemple Deux SARL", 1, 2020, "01/01/2020 - 31/12/2020", "a.xml", true, false, true, new[] { "E1", "E2" });
                MyHisto.AddInHistory(sHisto, "SOC2", "Exemple Deux SARL", 2, 2019, "01/01/2019 - 31/12/2019", "b.xml", true, true, true, new string[0]);
                // The client is inserted once. The first run has ID 1, its booleans are stored as
                // 1 and 0, and Transferer is 0.
                Assert.Equal(1L, MySample.Requete(sHisto, "SELECT COUNT(*) FROM DOSSIER"));
                Assert.Equal("1|2020|a.xml|1|0|1|0", MySample.Requete(sHisto, "SELECT IDDossier || '|' || Annee || '|' || FichierHisto || '|' || CompteBilan || '|' || ComptePP || '|' || PlanComptable || '|' || Transferer FROM HISTORIQUE WHERE ID = 1"));
                // Both messages belong to run 1 and have type 1. The empty array of the second run
                // writes no message rows.
                Assert.Equal("E1|E2", MySample.Requete(sHisto, "SELECT GROUP_CONCAT(TexteMessage, '|') FROM MESSAGE WHERE IDHistorique = 1 AND IDTypeMessage = 1"));
                Assert.Equal(0L, MySample.Requete(sHisto, "SELECT COUNT(*) FROM MESSAGE WHERE IDHistorique = 2"));
            }
        }
        #endregion
    }
}
