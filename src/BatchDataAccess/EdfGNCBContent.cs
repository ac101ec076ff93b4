using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Generic Name Configuration Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfGNCBContent
    {
        /// <summary>
        /// Indicates Generic Name , Length is 8(half char), alignment to 8 bytes
        /// plus 2 nulls
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] genericName;

        /// <summary>
        /// Indicates Common Name , Length is 8(half char), alignment to 8 bytes
        /// max length is 2
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        CommonNameDefinition[] commonNames;

        /// <summary>
        /// Gets Generic Name
        /// </summary>
        public string GenericName
        {
            get
            {
                // The record is 8 name bytes plus 16 common names of 8 bytes, 136 in all. Every
                // NUL is removed from the name.
                return Encoding.Default.GetString(this.genericName).Replace("\0", "");
            }
        }

        /// <summary>
        /// Gets Common Name
        /// </summary>
        public CommonNameDefinition[] CommonNames
        {
            get
            {
                // Returns the struct's own 16-entry array, not a copy, including entries whose
                // bytes are all NUL.
                return this.commonNames;
            }
        }
    }
}
