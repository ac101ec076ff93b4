namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Instrument (tag) information
    /// </summary>
    public struct TagInformation
    {
        /// <summary>
        /// Tag name
        /// </summary>
        public string TagName;

        /// <summary>
        /// Tag comment
        /// </summary>
        public string TagComment;

        /// <summary>
        /// Model (instrument type) name
        /// </summary>
        public string ModelName;

        /// <summary>
        /// Station name
        /// </summary>
        public string StationName;

        /// <summary>
        /// Error code of the tag
        /// </summary>
        public uint HasError;
    }
}
