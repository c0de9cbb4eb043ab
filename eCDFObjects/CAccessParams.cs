/*
 * Fills the main window's values in two passes, one per database, each run through Lire, which
 * opens a connection, hands it to a lambda and swallows any exception. The shared-data pass reads
 * PARAMETRE and then the three document lists. The client-data pass reads SOCIETE and then
 * PERIODE. Within a pass the reads run in order on one connection, and each reader is closed
 * before the next command. An exception therefore stops the rest of its own pass but never the
 * other pass. Text columns go through Texte, and list descriptions go through Description, which
 * picks the column from the interface language.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using eCDFObjects.SqlData;

namespace eCDFObjects
{
    /// <summary>
    /// Values that the main window shows: the agent's from the shared data, the declarant's and
    /// the periods from the client data, the document lists with their descriptions in the
    /// interface language (1 French, 2 German, 3 English; a blank one falls back to French).
    /// A part that cannot be read stays null.
    /// </summary>
    public class CAccessParams
    {
        #region Attributes
        /// <summary>
        /// Holds the interface language as 1, 2 or 3. Description treats any other value like 1 and
        /// reads the French column.
        /// </summary>
        private readonly int ngIDLangue;
        #endregion

        #region Constructors
        public CAccessParams(int _idlangue, DataBaseIGE _typebd, InfosConnectIGE _infoscomm, InfosConnectIGE _infosdata)
        {
            ngIDLangue = _idlangue;

            // ngIDLangue is assigned above so that the descriptions built by LireListes in this
            // pass already use the chosen language.
            Lire(_typebd, _infoscomm, odcMyComm => { LireParametres(odcMyComm); LireListes(odcMyComm); });
            Lire(_typebd, _infosdata, odcMyData => { LireSociete(odcMyData); LirePeriodes(odcMyData); });
        }
        #endregion

        #region Properties
        public string AgentNumMat { get; private set; }
        public string AgentNumRCS { get; private set; }
        public string AgentNumTVA { get; private set; }
        public string AgentPrefix { get; private set; }
        public string CodeLangueDefaut { get; private set; }

        public string Matricule { get; private set; }
        public string NumeroTVA { get; private set; }
        public string RegistreCom { get; private set; }
        public string NomSociete { get; private set; }
        public string Adr1Societe { get; private set; }
        public string Adr2Societe { get; private set; }
        public string CodeDevise { get; private set; }
        public int NbreEmployes { get; private set; }

        /// <summary>
        /// Each list array is assigned only after its reader has been read to the end, so it is
        /// either complete or null. An empty table gives an empty array, not null.
        /// </summary>
        public CLangueDocumentItem[] LangueDocumentList { get; private set; }
        public CCategorieDocumentItem[] CategorieDocsList { get; private set; }
        public CTypeDocumentItem[] TypeDocumentList { get; private set; }

        /// <summary>
        /// Holds each distinct year once, in the order in which it first appears among the periods
        /// sorted by start date.
        /// </summary>
        public int[] ExerciceList { get; private set; }
        /// <summary>
        /// DateDebutList and DateFinalList are parallel: the same index comes from the same PERIODE
        /// row, and both items carry that row's year.
        /// </summary>
        public CAccessPeriodeItem[] DateDebutList { get; private set; }
        public CAccessPeriodeItem[] DateFinalList { get; private set; }
        #endregion

        #region Reading
        /// <summary>
        /// Reads one database; what cannot be opened or read stays null.
        /// </summary>
        private static void Lire(DataBaseIGE _typebd, InfosConnectIGE _infos, Action<OleDbConnection> _lecture)
        {
            // The empty catch covers both the opening and the whole lambda. A failure leaves every
            // property not yet assigned at its default (null, or 0 for NbreEmployes), and the
            // constructor still returns.
            try
            {
                using (OleDbConnection odcMyBase = CConnexionIGE.Ouvrir(_typebd, _infos))
                {
                    _lecture(odcMyBase);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps a database null to "", so text columns never give null. A non-null column that is
        /// not a string makes GetString throw, which Lire then swallows.
        /// </summary>
        private static string Texte(OleDbDataReader _lecteur, int _colonne)
        {
            return _lecteur.IsDBNull(_colonne) ? "" : _lecteur.GetString(_colonne);
        }

        /// <summary>
        /// Description1..3 start at column _premiere; a blank one in the chosen language gives the
        /// French one.
        /// </summary>
        private string Description(OleDbDataReader _lecteur, int _premiere)
        {
            string sMyDescription = "";
            // Language 2 reads column _premiere + 1 and language 3 reads column _premiere + 2. For
            // example, LireListes passes 1 for LANGUE_DOCUMENT, so English reads column 3,
            // Description3.
            if ((ngIDLangue == 2) || (ngIDLangue == 3))
            {
                sMyDescription = Texte(_lecteur, _premiere + ngIDLangue - 1);
            }
            // A description made only of blanks also falls back to French, and the French text
            // itself is "" when its column is null.
            if (sMyDescription.Trim() == "")
            {
                sMyDescription = Texte(_lecteur, _premiere);
            }
            return sMyDescription;
        }

        private void LireParametres(OleDbConnection _connexion)
        {
            OleDbDataReader odrMyParams = new OleDbCommand("SELECT MatriculeAgent, RCSAgent, TVAAgent, PrefixeECDF, CodeLangue FROM PARAMETRE", _connexion).ExecuteReader();
            // Only the first PARAMETRE row is read. With no row, the five agent properties stay
            // null.
            if (odrMyParams.Read())
            {
                AgentNumMat = Texte(odrMyParams, 0);
                AgentNumRCS = Texte(odrMyParams, 1);
                AgentNumTVA = Texte(odrMyParams, 2);
                // Unlike the other columns, a null prefix stays null rather than "", so a missing
                // prefix can be told apart from an empty one.
                AgentPrefix = odrMyParams.IsDBNull(3) ? null : odrMyParams.GetString(3);
                CodeLangueDefaut = Texte(odrMyParams, 4);
            }
            odrMyParams.Close();
        }

        private void LireListes(OleDbConnection _connexion)
        {
            List<CLangueDocumentItem> lstMyLangues = new List<CLangueDocumentItem>();
            OleDbDataReader odrMyListe = new OleDbCommand("SELECT Code, Description1, Description2, Description3 FROM LANGUE_DOCUMENT ORDER BY Code", _connexion).ExecuteReader();
            while (odrMyListe.Read())
            {
                lstMyLangues.Add(new CLangueDocumentItem(Texte(odrMyListe, 0), Description(odrMyListe, 1)));
            }
            odrMyListe.Close();
            LangueDocumentList = lstMyLangues.ToArray();

            List<CCategorieDocumentItem> lstMyCategories = new List<CCategorieDocumentItem>();
            // The variable is reused only after the previous reader is closed. ID is read with
            // GetInt32, so a null ID throws and leaves this list and the TYPE_DOCUMENT list null.
            odrMyListe = new OleDbCommand("SELECT ID, Description1, Description2, Description3 FROM CATEGORIE_DOCUMENT ORDER BY ID", _connexion).ExecuteReader();
            while (odrMyListe.Read())
            {
                lstMyCategories.Add(new CCategorieDocumentItem(odrMyListe.GetInt32(0), Description(odrMyListe, 1)));
            }
            odrMyListe.Close();
            CategorieDocsList = lstMyCategories.ToArray();

            List<CTypeDocumentItem> lstMyTypes = new List<CTypeDocumentItem>();
            // The sort by category and then ID keeps the types of one category together.
            // Description starts at column 2 here because column 1 holds the category.
            odrMyListe = new OleDbCommand("SELECT ID, IDCategorie, Description1, Description2, Description3 FROM TYPE_DOCUMENT ORDER BY IDCategorie, ID", _connexion).ExecuteReader();
            while (odrMyListe.Read())
            {
                lstMyTypes.Add(new CTypeDocumentItem(odrMyListe.GetInt32(0), odrMyListe.GetInt32(1), Description(odrMyListe, 2)));
            }
            odrMyListe.Close();
            TypeDocumentList = lstMyTypes.ToArray();
        }

        private void LireSociete(OleDbConnection _connexion)
        {
            OleDbDataReader odrMySociete = new OleDbCommand("SELECT NomSociete, Adresse1, Adresse2, Matricule, NumeroTVA, RegistreCommerce, CodeDevise, NombreEmployes FROM SOCIETE", _connexion).ExecuteReader();
            // As with PARAMETRE, only the first SOCIETE row counts, and with no row the company
            // properties stay null.
            if (odrMySociete.Read())
            {
                NomSociete = Texte(odrMySociete, 0);
                Adr1Societe = Texte(odrMySociete, 1);
                Adr2Societe = Texte(odrMySociete, 2);
                Matricule = Texte(odrMySociete, 3);
                NumeroTVA = Texte(odrMySociete, 4);
                RegistreCom = Texte(odrMySociete, 5);
                CodeDevise = Texte(odrMySociete, 6);
                // A null staff count gives 0 instead of throwing.
                NbreEmployes = odrMySociete.IsDBNull(7) ? 0 : odrMySociete.GetInt32(7);
            }
            odrMySociete.Close();
        }

        private void LirePeriodes(OleDbConnection _connexion)
        {
            List<int> lstMyExercices = new List<int>();
            List<CAccessPeriodeItem> lstMyDebuts = new List<CAccessPeriodeItem>();
            List<CAccessPeriodeItem> lstMyFins = new List<CAccessPeriodeItem>();
            // A null Annee or date makes GetInt32 or GetDateTime throw. Since the three arrays are
            // set only after the loop, all three then stay null.
            OleDbDataReader odrMyPeriodes = new OleDbCommand("SELECT Annee, DateDebut, DateFin FROM PERIODE ORDER BY DateDebut", _connexion).ExecuteReader();
            while (odrMyPeriodes.Read())
            {
                int iMyAnnee = odrMyPeriodes.GetInt32(0);
                if (!lstMyExercices.Contains(iMyAnnee))
                {
                    lstMyExercices.Add(iMyAnnee);
                }
                lstMyDebuts.Add(new CAccessPeriodeItem(iMyAnnee, odrMyPeriodes.GetDateTime(1)));
                lstMyFins.Add(new CAccessPeriodeItem(iMyAnnee, odrMyPeriodes.GetDateTime(2)));
            }
            odrMyPeriodes.Close();
            ExerciceList = lstMyExercices.ToArray();
            DateDebutList = lstMyDebuts.ToArray();
            DateFinalList = lstMyFins.ToArray();
        }
        #endregion
    }
}
