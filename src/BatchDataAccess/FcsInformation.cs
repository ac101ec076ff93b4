namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// FCS station information
    /// </summary>
    public struct FcsInformation
    {
        /// <summary>
        /// Station name
        /// </summary>
        public string Name;

        /// <summary>
        /// Error code of the station
        /// </summary>
        public uint HasError;
    }
}
