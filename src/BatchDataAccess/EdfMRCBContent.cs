/*
 * Maps one 512-byte recipe build record whose fields lie end to end with Pack = 1, so every field
 * must keep its order and size for later fields, such as the scale values, to land at the right
 * offsets; only the recipe name and comment are exposed.
 */
using System;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Recipe Content Build Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfMRCBContent
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char []recipeName;
        uint createTime;

        byte dummy1;
        byte dummy2;

        short calType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte []calProg;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        char []recipeComment;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        char[] product;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char[] version;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        char[] creator;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        char[] approvor;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char[] org;
        /// <summary>
        /// Eight uints occupy 32 bytes here, unlike the char arrays, whose SizeConst equals their
        /// byte count.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        uint[] dummy3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char[] status;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] engUnit;
        double scaleRef;
        double scaleMax;
        double scaleMin;
        uint appDate;
        uint verDate;
        /// <summary>
        /// Fifty uints, 200 bytes, fill the record out to its 512-byte end.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        uint []dummy4;

        public string RecipeName
        {
            get
            {
                // Trailing NUL padding is removed; the name can hold all 16 characters when no
                // terminator is stored.
                string retVal = new string(this.recipeName);
                return retVal.TrimEnd(new char[] { '\0' });
            }
        }

        public string RecipeComment
        {
            get
            {
                string retVal = new string(this.recipeComment);
                return retVal.TrimEnd(new char[] { '\0' });
            }
        }
    }
}
