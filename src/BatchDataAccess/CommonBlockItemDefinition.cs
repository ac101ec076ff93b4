namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Common block data item definition
    /// </summary>
    public struct CommonBlockItemDefinition
    {
        /// <summary>
        /// Item name
        /// </summary>
        public string ItemName;

        /// <summary>
        /// Item comment
        /// </summary>
        public string ItemComment;

        /// <summary>
        /// Item initial value
        /// </summary>
        public string ItemInitialValue;

        /// <summary>
        /// Item data type
        /// </summary>
        public CommonBlockItemDataType ItemDataType;

        /// <summary>
        /// First array dimension
        /// </summary>
        public ushort Array1;

        /// <summary>
        /// Second array dimension
        /// </summary>
        public ushort Array2;
    }
}
