namespace eCDFObjects
{
    /// <summary>
    /// A language of the eCDF declaration (its code, as FR) with its description.
    /// </summary>
    public class CLangueDocumentItem
    {
        internal CLangueDocumentItem(string _code, string _description)
        {
            Code = _code;
            sgDescription = _description;
        }

        private readonly string sgDescription;

        public string Code { get; private set; }

        public override string ToString()
        {
            return sgDescription;
        }
    }
}
