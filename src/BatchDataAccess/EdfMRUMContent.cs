/*
 * Maps one 392-byte unit menu record: a 16-bit unit number, 6 padding bytes and 16 menu slots of
 * 24 bytes, each holding a plant name and a unit name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Unit Menu Build Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfMRUMContent
    {
        short unitNumber;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        byte[] dummy;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        MenuItem[] menuItems;

        /// <summary>
        /// Gets Unit Name List
        /// </summary>
        /// <returns>Unit Name List</returns>
        public List<string> GetUnitNames()
        {
            // The list keeps slot order with one entry per slot, so a marshalled record yields
            // sixteen names, with empty strings for unused slots.
            List<string> unitNames = new List<string>();

            foreach (MenuItem item in this.menuItems)
            {
                unitNames.Add(item.UnitName);
            }

            return unitNames;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        struct MenuItem
        {
            /// <summary>
            /// The plant name is read but not exposed; it places unitName at byte 8 of each slot.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            char[] plantName;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            char[] unitName;

            public string UnitName
            {
                get
                {
                    string temp = new string(this.unitName);
                    return temp.TrimEnd(new char[] { '\0' });
                }
            }
        }
    }
}
