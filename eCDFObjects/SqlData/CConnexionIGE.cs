using System.Data.OleDb;

namespace eCDFObjects.SqlData
{
    /// <summary>
    /// Opens the OLE DB connection of an IGE database with the provider of the accounting
    /// program; the analysis file goes into the extended properties.
    /// </summary>
    internal static class CConnexionIGE
    {
        internal static OleDbConnection Ouvrir(DataBaseIGE _typebd, InfosConnectIGE _infos)
        {
            string sMyConnexion;
            if (_typebd == DataBaseIGE.DBServer)
            {
                sMyConnexion = string.Format("Provider=PCSOFT.HFSQL;Data Source={0}:{1};User ID={2};Password={3};Initial Catalog={4};Extended Properties=\"Analysis File={5}\";",
                                             _infos.NomServeurBD, _infos.NumeroPortBD, _infos.LoginSurLaBD, _infos.PasseSurLaBD, _infos.NomBDDossier, _infos.LeFichAnaWDD);
            }
            else
            {
                sMyConnexion = string.Format("Provider=PCSOFT.HFSQL;Data Source={0};Extended Properties=\"Analysis File={1}\";",
                                             _infos.ChemnDossier, _infos.LeFichAnaWDD);
            }
            OleDbConnection odcMyConnexion = new OleDbConnection(sMyConnexion);
            odcMyConnexion.Open();
            return odcMyConnexion;
        }
    }
}
