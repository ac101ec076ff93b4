/*
 * Maps one 48-byte instrument tag record, of which only the 8-byte instrument type name is
 * exposed.
 */
using System;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Instrument Tagname Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfTAGIContent
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char[] tagName;
        short ctrlFlag;
        short blockNo;
        
        /// <summary>
        /// Starts at byte offset 20, after the 16-byte tag name and two 16-bit fields, so it
        /// depends on those fields keeping their sizes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] insName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        char[] optionID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] userInsName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] aux3;

        public string InstrumentTypeName
        {
            get 
            {
                string temp = new string(insName);
                return temp.TrimEnd(new char[] { '\0' });
            }
        }
    }
}
