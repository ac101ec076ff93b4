namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Generic name information
    /// </summary>
    public struct GenericNameInformation
    {
        /// <summary>
        /// Tag name
        /// </summary>
        public string TagName;

        /// <summary>
        /// Generic name
        /// </summary>
        public string GenericName;

        /// <summary>
        /// Model (instrument type) name
        /// </summary>
        public string ModelName;

        /// <summary>
        /// Tag comment
        /// </summary>
        public string TagComment;

        /// <summary>
        /// Error code of the generic name
        /// </summary>
        public uint HasError;
    }
}
