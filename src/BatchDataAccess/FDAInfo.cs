/*
 * Carries the arguments for one FDA call from BatchFdaWrapper to BatchFdaHelper; CertifyEngineer
 * also writes the returned reason back into Reason on success.
 */
using System;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    internal class FDAInfo
    {
        /// <summary>
        /// Fixed at 2 and passed as the function type to FDAPutLogAndFile on every log entry.
        /// </summary>
        public UInt32 FunctionType
        {
            get
            {
                return 2;
            }
        }

        public UInt16 ProgramID
        {
            get;
            set;
        }

        public String ProgramName
        {
            get;
            set;
        }

        public UInt32 ActionID
        {
            get;
            set;
        }

        /// <summary>
        /// The wrapper sets 0 for permission checks and log entries, and 2 for engineer
        /// certification.
        /// </summary>
        public UInt32 FDAStyle
        {
            get;
            set;
        }

        public String ProjectName
        {
            get;
            set;
        }

        public string RecipeGroupName
        {
            get;
            set;
        }

        public string RecipePath
        {
            get;
            set;
        }

        public string UnitRecipeRelativePath
        {
            get;
            set;
        }

        public string Reason
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }
    }
}
