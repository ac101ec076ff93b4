namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Data type of a common block item
    /// </summary>
    public enum CommonBlockItemDataType
    {
        /// <summary>
        /// Setting value
        /// </summary>
        SettingValue = 0,

        /// <summary>
        /// Parameter
        /// </summary>
        Parameter = 1,

        /// <summary>
        /// Result data
        /// </summary>
        ResultData = 2,

        /// <summary>
        /// Unknown type
        /// </summary>
        Unknown
    }
}
