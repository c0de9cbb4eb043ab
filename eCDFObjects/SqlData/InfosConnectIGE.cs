namespace eCDFObjects.SqlData
{
    /// <summary>
    /// Connection values of one IGE database, the shared data or the data of a client.
    /// </summary>
    public struct InfosConnectIGE
    {
        public string LoginSurLaBD;
        public string PasseSurLaBD;
        public string NomBDDossier;
        public string ChemnDossier;
        public string NomServeurBD;
        public string NumeroPortBD;
        public string LeFichAnaWDD;
    }
}
