using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Unit Name Configuration Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfUTCBContent
    {
        /// <summary>
        /// Indicates Unit Name , Length is 8(half char), alignment to 8 bytes
        /// plus 2 nulls
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        byte[] unitName;

        /// <summary>
        /// Indicates Common Name , Length is 8(half char), alignment to 8 bytes
        /// max length is 2
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        CommonNameDefinition[] commonNames;

        /// <summary>
        /// Gets Unit Name
        /// </summary>
        public string UnitName
        {
            get
            {
                // The record is 16 name bytes plus 16 common names of 8 bytes, 144 in all. Every
                // NUL is removed.
                return Encoding.Default.GetString(this.unitName).Replace("\0", "");
            }
        }

        public CommonNameDefinition[] CommonNames
        {
            get
            {
                return this.commonNames;
            }
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct CommonNameDefinition
    {
        /// <summary>
        /// Each name is 8 bytes. EdfGNCBContent, EdfOPCBContent and EdfUTCBContent all embed this
        /// struct, so changing its size changes all three layouts.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] commonName;

        public string CommonName
        {
            get
            {
                return Encoding.Default.GetString(this.commonName).Replace("\0", "");
            }
        }
    }
}
