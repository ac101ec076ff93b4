/*
 * Maps one 32-byte train record, one byte per char under CharSet.Ansi, holding a 16-byte train
 * name and a 16-byte path name, both returned without trailing NUL padding.
 */
using System;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Train Information Configuration Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfMRTNContent
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char[] trainName;

        /// <summary>
        /// Begins at byte offset 16, directly after trainName, because Pack = 1 adds no gaps.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char[] pathName;

        public string TrainName
        {
            get
            {
                string temp = new string(this.trainName);
                return temp.TrimEnd(new char[] { '\0' });
            }
        }

        public string PathName
        {
            get
            {
                string temp = new string(this.pathName);
                return temp.TrimEnd(new char[] { '\0' });
            }
        }
    }
}
