// Stand-in for the engineering environment's access control and audit trail service (FDA): it
// grants every call for a named project, refuses one without a project name, and appends the
// audit records to FDA.log in the temporary folder it is given.
using System;
using System.IO;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper
{
    /// <summary>
    /// Access control and audit trail wrapper
    /// </summary>
    public static class CBKEFDAWrapper
    {
        /// <summary>
        /// Checks the access permission
        /// </summary>
        /// <param name="programId">Program ID</param>
        /// <param name="actionId">Action ID</param>
        /// <param name="style">FDA style</param>
        /// <param name="projectName">Batch project name</param>
        /// <param name="groupName">Recipe group name</param>
        /// <param name="recipePath">Recipe path</param>
        /// <returns>0 where granted, 1 where the project name is empty</returns>
        public static uint FDACheckAccessPermission(ushort programId, uint actionId, uint style, string projectName, string groupName, string recipePath)
        {
            return string.IsNullOrEmpty(projectName) ? 1u : 0u;
        }

        /// <summary>
        /// Certifies the engineer
        /// </summary>
        /// <param name="programId">Program ID</param>
        /// <param name="programName">Program name</param>
        /// <param name="actionId">Action ID</param>
        /// <param name="projectName">Batch project name</param>
        /// <param name="reason">Reason (left as given)</param>
        /// <param name="style">FDA style</param>
        /// <returns>0 where granted, 1 where the project name is empty</returns>
        public static uint FDACertifyEngineer(uint programId, string programName, uint actionId, string projectName, ref string reason, uint style)
        {
            return string.IsNullOrEmpty(projectName) ? 1u : 0u;
        }

        /// <summary>
        /// Appends an audit record to FDA.log in the temporary folder
        /// </summary>
        /// <param name="programId">Program ID</param>
        /// <param name="programName">Program name</param>
        /// <param name="actionId">Action ID</param>
        /// <param name="projectName">Batch project name</param>
        /// <param name="reason">Reason</param>
        /// <param name="message">Result message</param>
        /// <param name="functionType">Function type</param>
        /// <param name="tempFolder">Temporary folder</param>
        /// <param name="recipeName">Recipe name</param>
        /// <param name="unitRecipePath">Unit recipe path from \Recipe\ on</param>
        /// <returns>Always 0</returns>
        public static uint FDAPutLogAndFile(uint programId, string programName, uint actionId, string projectName, string reason,
            string message, uint functionType, string tempFolder, string recipeName, string unitRecipePath)
        {
            Directory.CreateDirectory(tempFolder);
            File.AppendAllText(Path.Combine(tempFolder, "FDA.log"), string.Join("\t", DateTime.Now.ToString("s"), programName,
                actionId.ToString(), projectName, reason, message, unitRecipePath) + Environment.NewLine);
            return 0;
        }
    }
}
