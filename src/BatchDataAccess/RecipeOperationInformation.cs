using System;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Recipe operation information
    /// </summary>
    public struct RecipeOperationInformation
    {
        /// <summary>
        /// Operation name
        /// </summary>
        public string Name;

        /// <summary>
        /// Operation file path
        /// </summary>
        public string FilePath;

        /// <summary>
        /// Unit operation generic name
        /// </summary>
        public string UnitOperationGenericName;

        /// <summary>
        /// Operation comment
        /// </summary>
        public string Comment;

        /// <summary>
        /// Modified time of the operation file
        /// </summary>
        public DateTime ModifiedDateTime;

        /// <summary>
        /// Error code of the operation
        /// </summary>
        public uint HasError;
    }
}
