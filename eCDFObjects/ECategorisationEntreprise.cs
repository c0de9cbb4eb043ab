namespace eCDFObjects
{
    /// <summary>
    /// Size of the company, asked from the financial year 2020 on. The names are those that the
    /// Choice rows (nature K) of the eCDF structure hold.
    /// </summary>
    public enum ECategorisationEntreprise
    {
        eceUndefined,
        eceDispenseBilan,
        eceGrandeEntreprise,
        eceMoyenneEntreprise,
        eceNonMicroEntreprise
    }
}
