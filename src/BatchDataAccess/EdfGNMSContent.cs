/*
 * Maps one 32-byte generic-name record: an 8-byte operation generic name, 8 unused bytes and a
 * 16-byte tag name; under CharSet.Ansi each char element takes one byte.
 */
using System;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Generic Name Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfGNMSContent
    {
        /// <summary>
        /// Indicates Operation Name , alignment to 8 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] operationGenericName;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] dummy;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char[] tagName;

        public string OperationGenericName
        {
            get
            {
                // TrimEnd removes only trailing NULs, so "AB" padded to eight bytes comes back as
                // "AB", while a NUL inside the text stays.
                string temp = new string(this.operationGenericName);
                return temp.TrimEnd(new char[] { '\0' });
            }
        }

        public string TagName
        {
            get
            {
                string temp = new string(this.tagName);
                return temp.TrimEnd(new char[] { '\0' });
            }
        }
    }
}
