using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Common block management table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfFDTIContent
    {
        /// <summary>
        /// Item Name, actual length is 4
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] itemName;

        /// <summary>
        /// Item comment
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        char[] itemComment;

        /// <summary>
        /// Item initial value
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        byte[] initialValue;

        /// <summary>
        /// Item engineering unit
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] engUint;

        /// <summary>
        /// With Pack = 1 the record is 152 bytes. Name, comment, initial value, unit and this field
        /// take 56; dispFormat 8; checkMethod 8; max and min 32 each; then 2+2 array sizes, six
        /// single bytes, 2 Aux bytes and a 4-byte offset. This field keeps dispFormat at offset 56.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] dispFormatChar;

        /// <summary>
        /// Item Display format
        /// typedef union{
        ///     short all;
        ///     struct{                   - 16 Bit integer format Shift
        ///         char No;                Number of numeric after the decimal point
        ///         char Format;            Figure
        ///         char dispForm;          Display format (byte) 0:Fixed 1.Float
        ///         char cDataType;         *Common block reference type
        ///         unsigned short dummy;
        ///     }dispF;
        ///     struct{                   - 32 Bit integer format Shift
        ///         unsigned char figure;   Figure
        ///         unsigned char format;   Display format (byte) 0:Fixed 1.Float
        ///         unsigned char dummy;    Nothing
        ///         unsigned char cDataType; *Common block reference type
        ///         unsigned short Number;  Number of numeric after the decimal point
        ///         unsigned short dummy;
        ///     }dispL;
        /// }_DispFmt;
        /// </summary>
        private CommonBlockDisplayFormat dispFormat;

        /// <summary>
        /// Item Check method
        /// typedef struct{
        ///     unsigned short MaxMethod:2;
        ///     unsigned short MinMethod:2;
        ///     unsigned short cDataTypeMax:6;
        ///     unsigned short cDataTypeMin:6;
        /// }ChkMethod;
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        short[] checkMethod;

        /// <summary>
        /// Item maximum value
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        byte[] maxValue;

        /// <summary>
        /// Item minimum value
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        byte[] minValue;

        /// <summary>
        /// Array1, Item array1 value
        /// </summary>
        ushort array1;

        /// <summary>
        /// Array2, Item array2 value
        /// </summary>
        ushort array2;

        /// <summary>
        /// Item data type
        /// </summary>
        byte dataType;

        /// <summary>
        /// Item data length
        /// </summary>
        byte dataSize;

        /// <summary>
        /// Item access level
        /// </summary>
        byte accessLevel;

        /// <summary>
        /// Item method in increment or decrement
        /// </summary>
        byte incDecMethod;

        /// <summary>
        /// X position of Loop control screen faceplate
        /// </summary>
        byte xPosition;

        /// <summary>
        /// Y position of Loop control screen faceplate
        /// </summary>
        byte yPosition;
        
        /// <summary>
        /// dummy, Actual length is 4 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        byte[] Aux;
        
        /// <summary>
        /// Data area Logical relative address of Item initial value
        /// </summary>
        uint InitDataOffset;

        /// <summary>
        /// Gets item name
        /// </summary>
        public string ItemName
        {
            get
            {
                // With CharSet.Ansi each char in these arrays takes one byte, so itemName is 8
                // bytes in the record. TrimEnd strips only trailing NULs: "AB\0C\0\0" gives
                // "AB\0C".
                string retVal = new string(this.itemName);
                return retVal.TrimEnd(new char[] { '\0' });
            }
        }

        /// <summary>
        /// Gets Item comment
        /// </summary>
        public string ItemComment
        {
            get
            {
                // Same trailing trim. A comment that fills all 16 bytes has no terminator and is
                // returned whole.
                string retVal = new string(this.itemComment);
                return retVal.TrimEnd(new char[] { '\0' });
            }
        }

        /// <summary>
        /// Gets display format
        /// </summary>
        public CommonBlockDisplayFormat DispFormat
        {
            get
            {
                // Returned by value, as a copy of the 8-byte format.
                return this.dispFormat;
            }
        }
      

        /// <summary>
        /// Gets Array1
        /// </summary>
        public ushort Array1
        {
            get
            {
                return this.array1;
            }
        }

        /// <summary>
        /// Gets Array2
        /// </summary>
        public ushort Array2
        {
            get
            {
                return this.array2;
            }
        }

        /// <summary>
        /// Gets item initial value
        /// </summary>
        public string ItemInitialValue
        {
            get
            {
                // Unlike the two names, the initial value is raw bytes decoded with
                // Encoding.Default, with every NUL removed.
                return Encoding.Default.GetString(this.initialValue).Replace("\0", "");
            }
        }

        /// <summary>
        /// Gets increment or decrement method
        /// </summary>
        public byte IncDecMethod
        {
            get
            {
                return this.incDecMethod;
            }
        }
    }

    /// <summary>
    /// Display format
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct CommonBlockDisplayFormat
    {
        /// <summary>
        /// Number of numeric after the decimal point
        /// </summary>
       byte Figure;

        /// <summary>
        /// Display format (byte) 0:Fixed 1.Float
        /// </summary>
        byte Format;

        /// <summary>
        /// Nothing
        /// </summary>
        byte DispForm;

        /// <summary>
        /// * Common block referenced type
        /// </summary>
        byte cDataType;

        /// <summary>
        /// * Common block detail type, Refere to CBDataType of H3RCODEF.H
        /// </summary>
        byte DPType;

        /// <summary>
        /// Common block detail number
        /// </summary>
        byte DPNo;

        /// <summary>
        /// Common block index number
        /// </summary>
        ushort Aux;
       

        /// <summary>
        /// Gets referenced type
        /// </summary>
        public byte CDataType
        {
            // This struct is 8 bytes with Pack = 1, six single bytes then a ushort. That matches
            // the larger dispL member of the union described on dispFormat. Only the fourth byte
            // is exposed.
            get
            {
                return this.cDataType;
            }
        }
    }
}
