namespace eCDFObjects.SqlData
{
    /// <summary>
    /// Where the accounting data lies: files with one folder per client (DBAccess) or client
    /// databases on a server (DBServer).
    /// </summary>
    public enum DataBaseIGE
    {
        NoInit,
        DBAccess,
        DBServer
    }
}
