namespace eCDFObjects
{
    /// <summary>
    /// A category of eCDF documents (1: annual accounts) with its description.
    /// </summary>
    public class CCategorieDocumentItem
    {
        internal CCategorieDocumentItem(int _id, string _description)
        {
            ID = _id;
            sgDescription = _description;
        }

        private readonly string sgDescription;

        public int ID { get; private set; }

        public override string ToString()
        {
            return sgDescription;
        }
    }
}
