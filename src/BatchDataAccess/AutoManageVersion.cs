namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Version management of a batch project
    /// </summary>
    public enum AutoManageVersion
    {
        /// <summary>
        /// Versions are counted up automatically
        /// </summary>
        Auto,

        /// <summary>
        /// Versions are managed by hand
        /// </summary>
        Manual
    }
}
