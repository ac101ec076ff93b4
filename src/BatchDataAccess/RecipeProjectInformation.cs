namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Batch project information
    /// </summary>
    public struct RecipeProjectInformation
    {
        /// <summary>
        /// Batch project name
        /// </summary>
        public string ProjectName;

        /// <summary>
        /// Project comment
        /// </summary>
        public string Comment;

        /// <summary>
        /// Project folder
        /// </summary>
        public string Directory;

        /// <summary>
        /// Database computer name
        /// </summary>
        public string DatabaseComputerName;

        /// <summary>
        /// Folder of the referenced SystemView project
        /// </summary>
        public string RefProjectDirectory;

        /// <summary>
        /// Version management
        /// </summary>
        public AutoManageVersion Status;
    }
}
