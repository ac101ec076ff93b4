using System;
using System.Linq;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Batch FDA Wrapper
    /// </summary>
    public class BatchFdaWrapper
    {
        /// <summary>
        /// Check permission
        /// </summary>
        /// <param name="programID">Program ID</param>
        /// <param name="actionID">Action ID</param>
        /// <param name="recipeProjectName">Recipe project name</param>
        /// <param name="recipeGroupName">Recipe group name</param>
        /// <param name="recipePath">The full path of recipe</param>
        /// <returns>
        /// Return SUCCEED(0), if success
        /// Return ERROR_FDA_FAILED(-1), if failed
        /// </returns>
        public static uint FDACheckPermission(UInt16 programID, uint actionID, string recipeProjectName, string recipeGroupName, string recipePath)
        {
            // A fresh FDAInfo is built per call, so nothing carries over between calls. Fields not
            // set here stay null or zero and go to the API that way.
            FDAInfo fdaInfo = new FDAInfo();
            fdaInfo.ProgramID = programID;
            fdaInfo.ActionID = actionID;
            // Style 0 is used here and in FDAEntryLogAndFiles, and 2 in FDACertifyEngineer. The
            // value is passed to the FDA API unchanged.
            fdaInfo.FDAStyle = 0;
            fdaInfo.ProjectName = recipeProjectName;
            fdaInfo.RecipeGroupName = recipeGroupName;
            fdaInfo.RecipePath = recipePath;

            return BatchFdaHelper.CheckPermission(fdaInfo);
        }

        /// <summary>
        /// Certify engineer
        /// </summary>
        /// <param name="programID">Program ID</param>
        /// <param name="programName">Download file name</param>
        /// <param name="actionID">Action ID</param>
        /// <param name="recipeProjectName">Recipe project name</param>
        /// <param name="reason">Reason</param>
        /// <returns>
        /// Return SUCCEED(0), if success
        /// Return ERROR_FDA_FAILED(-1), if failed
        /// </returns>
        public static uint FDACertifyEngineer(UInt16 programID, string programName, uint actionID, string recipeProjectName, out string reason)
        {
            FDAInfo fdaInfo = new FDAInfo();
            fdaInfo.ProgramID = programID;
            fdaInfo.ActionID = actionID;
            fdaInfo.ProgramName = programName;

            // RecipeGroupName and RecipePath are not set for certification. Reason starts null and
            // is filled in by the API through the helper.
            fdaInfo.FDAStyle = 2;

            fdaInfo.ProjectName = recipeProjectName;

            uint retVal = BatchFdaHelper.CertifyEngineer(fdaInfo);
            // The out parameter is always assigned: empty on any failure, otherwise the text
            // returned by the API.
            if (retVal != Misc.SUCCEED)
            {
                reason = string.Empty;
            }
            else
            {
                reason = fdaInfo.Reason;
            }

            return retVal;
        }

        /// <summary>
        /// Entry log and files
        /// </summary>
        /// <param name="programID">Program ID</param>
        /// <param name="programName">Download file name</param>
        /// <param name="actionID">Action ID</param>
        /// <param name="recipeProjectName">Recipe project name</param>
        /// <param name="reason">Reason</param>
        /// <param name="outputMsg">Output message</param>
        /// <param name="recipePath">The full path of recipe</param>
        /// <param name="unitRecipePath">The full path of unit recipe</param>
        /// <returns>
        /// Return SUCCEED(0), if success
        /// Return ERROR_FDA_FAILED(-1), if failed
        /// </returns>
        public static uint FDAEntryLogAndFiles(UInt16 programID, string programName, uint actionID, string recipeProjectName, string reason, string outputMsg, string recipePath, string unitRecipePath)
        {
            FDAInfo fdaInfo = new FDAInfo();
            fdaInfo.ProgramID = programID;
            fdaInfo.ProgramName = programName;

            fdaInfo.FDAStyle = 0;
            fdaInfo.ActionID = actionID;
            fdaInfo.ProjectName = recipeProjectName;
            fdaInfo.Reason = reason;
            fdaInfo.Message = outputMsg;
            fdaInfo.RecipePath = recipePath;

            // With a null or empty unitRecipePath, UnitRecipeRelativePath stays null.
            if (!string.IsNullOrEmpty(unitRecipePath))
            {
                // Get the real unit recipe relative path from the unitRecipePath parameter that is full path
                // Actually, what we need to pass to FDA API is a path starts with "\\Recipe\\"
                int index = unitRecipePath.LastIndexOf("\\Recipe\\", System.StringComparison.OrdinalIgnoreCase);
                // Keeps the last occurrence, matched ignoring case, together with its leading
                // separator. For example, C:\Proj\Recipe\FCS0101\UR1 becomes \Recipe\FCS0101\UR1.
                fdaInfo.UnitRecipeRelativePath = unitRecipePath.Substring(index);
            }

            return BatchFdaHelper.EntryLogAndFiles(fdaInfo);
        }
    }
}
