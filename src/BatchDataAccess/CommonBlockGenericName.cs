namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Common blocks of a generic name
    /// </summary>
    public struct CommonBlockGenericName
    {
        /// <summary>
        /// Generic name
        /// </summary>
        public string GenericName;

        /// <summary>
        /// Common block names
        /// </summary>
        public string[] CommonNames;
    }
}
