using System;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Operation Information Management Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfOPMGContent
    {
        /// <summary>
        /// Indicates Comment , maximum number of bytes is 24, null ends, alignment to 4 bytes
        /// plus 2 nulls
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        char[] operationComment;

        /// <summary>
        /// Unit generic name
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] unitOperationGenericName;

        /// <summary>
        /// Gets or sets operation comment
        /// </summary>
        public string OperationComment
        {
            get
            {
                // The record is 32 bytes: 24 comment bytes, then 8 generic-name bytes. Only
                // trailing NULs are trimmed.
                string retVal = new string(this.operationComment);
                return retVal.TrimEnd(new char[] { '\0' });
            }
            set
            {
                // PadRight only lengthens, so the value must be at most 24 characters to match
                // SizeConst. A null value throws NullReferenceException.
                this.operationComment = value.PadRight(24, '\0').ToCharArray();
            }
        }

        /// <summary>
        /// Gets or sets unit operation generic name
        /// </summary>
        public string UnitOperationGenericName
        {
            get
            {
                string retVal = new string(this.unitOperationGenericName);
                return retVal.TrimEnd(new char[] { '\0' });
            }
            set
            {
                // Same rule with a limit of 8 characters.
                this.unitOperationGenericName = value.PadRight(8, '\0').ToCharArray();
            }
        }
    }
}
