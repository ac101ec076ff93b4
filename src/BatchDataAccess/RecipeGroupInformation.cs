namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Recipe group information
    /// </summary>
    public struct RecipeGroupInformation
    {
        /// <summary>
        /// Recipe group number
        /// </summary>
        public uint GroupNumber;

        /// <summary>
        /// Group comment
        /// </summary>
        public string Comment;

        /// <summary>
        /// First load destination server
        /// </summary>
        public string LoadDestinationServer1;

        /// <summary>
        /// Second load destination server
        /// </summary>
        public string LoadDestinationServer2;

        /// <summary>
        /// Error code of the group
        /// </summary>
        public uint HasError;
    }
}
