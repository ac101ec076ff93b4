/*
 * Maps one 40-byte unit recipe record: a 16-bit unit number, 6 padding bytes, a 24-byte comment
 * and two 4-byte mode fields, of which only the comment is exposed.
 */
using System;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Unit Recipe Configuration Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfURCBContent
    {
        ushort unitNumber;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        byte[] dummy;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        char[] unitComment;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        char[] downloadMode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        char[] startMode;

        public string UnitComment
        {
            get 
            {
                // Trailing NUL padding is removed, so a full 24-character comment needs no stored
                // terminator.
                string temp = new string(this.unitComment);
                return temp.TrimEnd(new char[] { '\0' });
            }
        }
    }
}
