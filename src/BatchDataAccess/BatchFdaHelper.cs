using System;
using System.IO;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper;
using Welbetor.IA.iPCS.Platform.Infra.Common;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Batch Fda Helper
    /// Call FDA DLL's functions
    /// </summary>
    internal static class BatchFdaHelper
    {
        /// <summary>
        /// Check permission
        /// </summary>
        /// <param name="info">FDA Info</param>
        /// <returns>
        /// Return SUCCEED(0), if success
        /// Return ERROR_FDA_FAILED(-1), if failed
        /// </returns>
        public static uint CheckPermission(FDAInfo info)
        {
            // Starts as failure, so any status other than the interface success code, or any
            // exception, yields ERROR_FDA_FAILED. Only exceptions are logged; a failure status is
            // returned without a log entry.
            uint resultValue = Misc.ERROR_FDA_FAILED;
            // Stays 0 in the log when the wrapper call itself throws, because the assignment never
            // completes.
            uint statusValue = 0;

            try
            {
                statusValue = CBKEFDAWrapper.FDACheckAccessPermission(
                info.ProgramID,
                info.ActionID,
                info.FDAStyle,
                info.ProjectName,
                info.RecipeGroupName,
                info.RecipePath);

                // Only the interface success code maps to SUCCEED. Every other native status
                // collapses into the single failure code, so the caller never sees it.
                if (statusValue == Misc.SUCCEED_INTERFACE)
                {
                    // The permission is granted.
                    resultValue = Misc.SUCCEED;
                }
            }
            catch (Exception ex)
            {
                Logger.SetLog(LogType.ERROR, statusValue, Misc.GetErrorSourceLocation(), ex.Message);
            }

            return resultValue;
        }

        /// <summary>
        /// Certify engineer
        /// </summary>
        /// <param name="info">FDA Info</param>
        /// <returns>
        /// Return SUCCEED(0), if success
        /// Return ERROR_FDA_FAILED(-1), if failed
        /// </returns>
        public static uint CertifyEngineer(FDAInfo info)
        {
            uint resultValue = Misc.ERROR_FDA_FAILED;
            // Copied to a local because the wrapper takes it by ref. info.Reason is left unchanged
            // unless the call succeeds.
            string reason = info.Reason;
            uint statusValue = 0;

            try
            {
                // Please refer API document, if you want to know the detail about this API and the arg "StyleId".
                statusValue = CBKEFDAWrapper.FDACertifyEngineer(
                info.ProgramID,
                info.ProgramName,
                info.ActionID,
                info.ProjectName,
                ref reason,
                info.FDAStyle);

                if (statusValue == Misc.SUCCEED_INTERFACE)
                {
                    // The permission is granted.
                    resultValue = Misc.SUCCEED;
                    // The reason written back by the API is kept only on success.
                    info.Reason = reason;
                }
            }
            catch (Exception ex)
            {
                Logger.SetLog(LogType.ERROR, statusValue, Misc.GetErrorSourceLocation(), ex.Message);
            }

            return resultValue;
        }

        /// <summary>
        /// Entry log and file
        /// </summary>
        /// <param name="info">FDA Info</param>
        /// <returns>
        /// Return SUCCEED(0), if success
        /// Return ERROR_FDA_FAILED(-1), if failed
        /// </returns>
        public static uint EntryLogAndFiles(FDAInfo info)
        {
            uint resultValue = Misc.ERROR_FDA_FAILED;
            uint statusValue = 0;

            // Path.Combine throws on a null RecipePath; that exception is caught below and
            // reported as ERROR_FDA_FAILED. UnitRecipeRelativePath is passed as null when the
            // caller gave no unit recipe path, and FunctionType is always 2.
            try
            {
                // Please read the API document, if you want to know the detail about the arguments.
                statusValue = CBKEFDAWrapper.FDAPutLogAndFile(
                    info.ProgramID,
                    info.ProgramName,
                    info.ActionID,
                    info.ProjectName,
                    info.Reason,
                    info.Message,
                    info.FunctionType,
                    Path.Combine(info.RecipePath, "TEMP"),
                    string.Empty,                       // Newly created Recipe, no need to enter the name
                    info.UnitRecipeRelativePath       // The relative path without ProjectName. From "\Recipe\FCSxxxx\...".
                    );

                if (statusValue == Misc.SUCCEED_INTERFACE)
                {
                    // Recipe is written, result message is output, and log is registered.
                    resultValue = Misc.SUCCEED;
                }
            }
            catch (Exception ex)
            {
                Logger.SetLog(LogType.ERROR, statusValue, Misc.GetErrorSourceLocation(), ex.Message);
            }

            return resultValue;
        }
    }
}
