using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;

namespace eCDFObjects.SqlData
{
    /// <summary>
    /// The client files (dossiers) listed in the shared data.
    /// </summary>
    public class CAccessDossier
    {
        #region Attributes
        private readonly DataBaseIGE MydbiTypeOfDb;
        private readonly InfosConnectIGE MyiciInfoOfComm;
        private readonly string[] MyDossierList;
        #endregion

        #region Constructors
        /// <summary>
        /// Reads the codes of the client files; a database that cannot be read throws.
        /// </summary>
        public CAccessDossier(DataBaseIGE _typebd, InfosConnectIGE _infoscomm)
        {
            MydbiTypeOfDb = _typebd;
            MyiciInfoOfComm = _infoscomm;

            List<string> lstMyCodes = new List<string>();
            using (OleDbConnection odcMyComm = CConnexionIGE.Ouvrir(MydbiTypeOfDb, MyiciInfoOfComm))
            {
                OleDbDataReader odrMyDossiers = new OleDbCommand("SELECT Code FROM DOSSIER ORDER BY Code", odcMyComm).ExecuteReader();
                while (odrMyDossiers.Read())
                {
                    lstMyCodes.Add(odrMyDossiers.GetString(0));
                }
                odrMyDossiers.Close();
            }
            MyDossierList = lstMyCodes.ToArray();
        }
        #endregion

        #region Properties
        public string[] DossierList
        {
            get { return MyDossierList; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The client's folder (DBAccess, relative paths taken from the shared folder) or its
        /// database name (DBServer); "" for a code that no client has.
        /// </summary>
        public string GetDbDossier(string _codedossier)
        {
            string sMyResult = "";
            using (OleDbConnection odcMyComm = CConnexionIGE.Ouvrir(MydbiTypeOfDb, MyiciInfoOfComm))
            {
                OleDbCommand odcmMyDossier = new OleDbCommand("SELECT Chemin, NomBD FROM DOSSIER WHERE Code = ?", odcMyComm);
                odcmMyDossier.Parameters.AddWithValue("@Code", _codedossier);
                OleDbDataReader odrMyDossier = odcmMyDossier.ExecuteReader();
                if (odrMyDossier.Read())
                {
                    if (MydbiTypeOfDb == DataBaseIGE.DBServer)
                    {
                        sMyResult = odrMyDossier.IsDBNull(1) ? "" : odrMyDossier.GetString(1);
                    }
                    else if (!odrMyDossier.IsDBNull(0))
                    {
                        sMyResult = Path.Combine(MyiciInfoOfComm.ChemnDossier, odrMyDossier.GetString(0));
                    }
                }
                odrMyDossier.Close();
            }
            return sMyResult;
        }
        #endregion
    }
}
