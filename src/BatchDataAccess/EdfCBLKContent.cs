using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Common block configuration information table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfCBLKContent
    {
        /// <summary>
        /// Indicates CommonName , Length is 8(half char), alignment to 8 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] commonName;

        /// <summary>
        /// Indicates Common Block Comment , Length is 24(half char), alignment to 24 bytes
        /// plus 4 nulls
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        byte[] commonBlockComment;

        /// <summary>
        /// Gets Common Name
        /// </summary>
        public string CommonName
        {
            get
            {
                // A 32-byte record with Pack = 1: 8 name bytes, then 24 comment bytes. Replace
                // drops every NUL, not only the padding, unlike the TrimEnd used on char arrays
                // elsewhere.
                return Encoding.Default.GetString(this.commonName).Replace("\0", "");
            }
        }

        /// <summary>
        /// Gets Common Block Comment
        /// </summary>
        public string CommonBlockComment
        {
            get
            {
                // Same decoding; a NUL in the middle is removed and the text around it is joined.
                return Encoding.Default.GetString(this.commonBlockComment).Replace("\0", "");
            }
        }
    }
}
