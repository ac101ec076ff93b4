using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Operation Name Configuration Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfOPCBContent
    {
        /// <summary>
        /// Indicates Operation Name ,Length is 8(half char), alignment to 8 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        byte[] operationName;

        /// <summary>
        /// Indicates Common Block Name, Length is 8(half char), alignment to 8 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        CommonNameDefinition[] commonNames;

        /// <summary>
        /// Gets Operation Name
        /// </summary>
        public string OperationName
        {
            get
            {
                // The record is 16 name bytes plus 16 common names of 8 bytes, 144 in all. Every
                // NUL is removed when decoding.
                return Encoding.Default.GetString(this.operationName).Replace("\0", "");
            }
        }

        /// <summary>
        /// Gets Common Name
        /// </summary>
        public CommonNameDefinition[] CommonNames
        {
            get
            {
                // Returns the struct's own 16-entry array.
                return this.commonNames;
            }
        }
    }
}
