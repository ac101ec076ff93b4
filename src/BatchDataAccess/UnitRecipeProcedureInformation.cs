using System;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Unit recipe procedure information
    /// </summary>
    public struct UnitRecipeProcedureInformation
    {
        /// <summary>
        /// Unit recipe number
        /// </summary>
        public uint UnitRecipeNumber;

        /// <summary>
        /// Recipe name
        /// </summary>
        public string Name;

        /// <summary>
        /// Procedure file path
        /// </summary>
        public string FilePath;

        /// <summary>
        /// Unit recipe comment
        /// </summary>
        public string Comment;

        /// <summary>
        /// Modified time of the procedure file
        /// </summary>
        public DateTime ModifiedDateTime;

        /// <summary>
        /// Error code of the procedure
        /// </summary>
        public uint HasError;
    }
}
