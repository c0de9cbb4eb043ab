namespace eCDFObjects
{
    /// <summary>
    /// Identifiers of the agent or of the declarant written into the eCDF file.
    /// </summary>
    public struct InfosContribuable
    {
        public string NumeroMAT;
        public string NumeroRCS;
        public string NumeroTVA;
    }
}
