namespace eCDFObjects
{
    /// <summary>
    /// A type of document inside a category (for annual accounts 1: complete, 2: abridged).
    /// </summary>
    public class CTypeDocumentItem
    {
        internal CTypeDocumentItem(int _id, int _idcategorie, string _description)
        {
            ID = _id;
            IDCategorie = _idcategorie;
            Description = _description;
        }

        public int ID { get; private set; }
        public int IDCategorie { get; private set; }
        public string Description { get; private set; }

        public override string ToString()
        {
            return Description;
        }
    }
}
