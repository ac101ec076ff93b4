namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Common blocks of an operation
    /// </summary>
    public struct CommonBlockOperation
    {
        /// <summary>
        /// Operation name
        /// </summary>
        public string OperationName;

        /// <summary>
        /// Common block names
        /// </summary>
        public string[] CommonNames;
    }
}
