namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Recipe information
    /// </summary>
    public struct RecipeInformation
    {
        /// <summary>
        /// Recipe number
        /// </summary>
        public uint RecipeNumber;

        /// <summary>
        /// Recipe name
        /// </summary>
        public string Name;

        /// <summary>
        /// Recipe comment
        /// </summary>
        public string Comment;

        /// <summary>
        /// Error code of the recipe
        /// </summary>
        public uint HasError;
    }
}
