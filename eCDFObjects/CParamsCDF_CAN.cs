/*
 * Holds, read-only, every choice made for one annual-accounts file. CMakeFileCDF_CAN reads the
 * fields from inside the assembly, and the constructor only copies its arguments without checking
 * them.
 */
using eCDFObjects.SqlData;

namespace eCDFObjects
{
    /// <summary>
    /// Everything that CMakeFileCDF_CAN needs to write one eCDF file of annual accounts.
    /// </summary>
    public class CParamsCDF_CAN
    {
        #region Attributes
        /// <summary>
        /// PeriodeDebut and PeriodeFinal bound the ledger entries that are summed, and are also
        /// written as fields 01 and 02 of each declaration.
        /// </summary>
        internal readonly CAccessPeriodeItem PeriodeDebut;
        internal readonly CAccessPeriodeItem PeriodeFinal;
        internal readonly DataBaseIGE TypeBD;
        internal readonly InfosConnectIGE InfosData;
        internal readonly int Exercice;
        /// <summary>
        /// Chooses the language of the error lines: 2 German, 3 English, any other value French.
        /// </summary>
        internal readonly int IDLangue;
        /// <summary>
        /// Selects the CHAMP rows of the structure file and appears in the no-field error line.
        /// </summary>
        internal readonly int VersionCAN;
        /// <summary>
        /// 1 selects the full balance sheet type and any other value the abridged one; IDTypePP
        /// does the same for profit and loss.
        /// </summary>
        internal readonly int IDTypeBL;
        internal readonly int IDTypePP;
        internal readonly bool Bilan;
        internal readonly bool ProfitPerte;
        internal readonly bool PlanComptable;
        internal readonly string FichierStructure;
        internal readonly string FichierDestination;
        /// <summary>
        /// Written first, deleted on cancellation, then copied to FichierDestination unless both
        /// paths name the same file.
        /// </summary>
        internal readonly string FichierTemporaire;
        internal readonly string NomFichier;
        internal readonly InfosContribuable Agent;
        internal readonly InfosContribuable Declarant;
        internal readonly string LangueDocument;
        internal readonly string CodeDevise;
        /// <summary>
        /// An empty comment writes no C field.
        /// </summary>
        internal readonly string Commentaire;
        internal readonly int NbreEmployes;
        internal readonly bool AjoutReferences;
        /// <summary>
        /// Compared through its ToString with the Comptes of K fields.
        /// </summary>
        internal readonly ECategorisationEntreprise Categorisation;
        /// <summary>
        /// When true, ledger entries marked Locale = 1 are counted as well.
        /// </summary>
        internal readonly bool Consolidation;
        #endregion

        #region Constructors
        public CParamsCDF_CAN(CAccessPeriodeItem _periodedebut, CAccessPeriodeItem _periodefinal, DataBaseIGE _typebd,
            InfosConnectIGE _infoscomm, InfosConnectIGE _infosdata, int _exercice, int _idlangue, int _versioncan,
            int _idtypebl, int _idtypepp, bool _bilan, bool _profitperte, bool _plancomptable, string _fichierstructure,
            string _fichierdest, string _fichiertemp, string _nomfichier, InfosContribuable _agent,
            InfosContribuable _declarant, string _languedoc, string _codedevise, string _commentaire, int _nbreemployes,
            bool _ajoutreferences, ECategorisationEntreprise _categorisation, bool _consolidation)
        {
            PeriodeDebut = _periodedebut;
            PeriodeFinal = _periodefinal;
            TypeBD = _typebd;
            InfosData = _infosdata;
            Exercice = _exercice;
            IDLangue = _idlangue;
            VersionCAN = _versioncan;
            IDTypeBL = _idtypebl;
            IDTypePP = _idtypepp;
            Bilan = _bilan;
            ProfitPerte = _profitperte;
            PlanComptable = _plancomptable;
            FichierStructure = _fichierstructure;
            FichierDestination = _fichierdest;
            FichierTemporaire = _fichiertemp;
            NomFichier = _nomfichier;
            Agent = _agent;
            Declarant = _declarant;
            LangueDocument = _languedoc;
            CodeDevise = _codedevise;
            Commentaire = _commentaire;
            NbreEmployes = _nbreemployes;
            AjoutReferences = _ajoutreferences;
            Categorisation = _categorisation;
            Consolidation = _consolidation;
        }
        #endregion
    }
}
