namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Common blocks of a unit
    /// </summary>
    public struct CommonBlockUnit
    {
        /// <summary>
        /// Unit name
        /// </summary>
        public string UnitName;

        /// <summary>
        /// Common block names
        /// </summary>
        public string[] CommonNames;
    }
}
