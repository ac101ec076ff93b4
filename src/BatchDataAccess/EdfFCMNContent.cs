/*
 * Maps one fixed-size record of a common-block menu table from an EDF file: a 2-byte item number,
 * 6 padding bytes, then 64 label/data pairs, 2056 bytes in all with Pack = 1.
 */
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Table of menu definition for each items in common blocks
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfFCMNContent
    {
        /// <summary>
        /// Number of the item this menu record belongs to.
        /// </summary>
        ushort itemNo;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        byte[] aux;

        /// <summary>
        /// Sixty-four entries of 32 bytes each; the marshaller fills every slot, so unused entries
        /// come back as zero bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        CommonBlockMenuItemDefinition[] commonBlockMenuItems;

        /// <summary>
        /// Gets item No
        /// </summary>
        public ushort ItemNo
        {
            get
            {
                return this.itemNo;
            }
        }

        /// <summary>
        /// Gets Common Block Menu Item
        /// </summary>
        public CommonBlockMenuItemDefinition[] CommonBlockMenuItems
        {
            get
            {
                return this.commonBlockMenuItems;
            }
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct CommonBlockMenuItemDefinition
    {
        /// <summary>
        /// Label and data stay raw 16-byte buffers; decoding and NUL stripping are left to callers.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        byte[] label;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        byte[] data;

        public byte[] Label
        {
            get
            {
                return this.label;
            }
        }

        public byte[] Data
        {
            get
            {
                return this.data;
            }
        }
    }
}
