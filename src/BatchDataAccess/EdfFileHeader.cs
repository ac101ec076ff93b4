using System;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Header section of EDF file
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfFileHeader
    {
        /// <summary>
        /// File name, actual length is 10 bytes, alignment to 4 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        char[] fileName;

        /// <summary>
        /// File editor id
        /// </summary>
        public uint EditorID;

        /// <summary>
        /// Project Name, actual length is 6 bytes, alignment to 4 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] projectName;

        /// <summary>
        /// HostName, actual length is 6 bytes, alignment to 4 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        char[] hostName;

        // create date and version
        byte CreateSubRevision;
        byte CreateRevision;
        byte CreateVersion;
        byte Reserved1;

        // modify date and version
        byte ModifySubRevision;
        byte ModifyRevision;
        byte ModifyVersion;
        byte Reserved2;

        /// <summary>
        /// With Pack = 1 the two groups of four single bytes take 8 bytes, and this byte plus
        /// Reserved3 another 4. That keeps ItemNumber at offset 44.
        /// </summary>
        byte FileFormatRevision;

        /// <summary>
        /// Reserved, 3 bytes
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        byte[] Reserved3;

        /// <summary>
        /// Content number
        /// </summary>
        uint ItemNumber;

        /// <summary>
        /// Has no accessor but must stay to keep modifyTime and everything after it at their
        /// offsets.
        /// </summary>
        private uint createTime;

        /// <summary>
        /// Edit time of edf file, UNIX time (the number of seconds since 1970-01-01)
        /// </summary>
        private uint modifyTime;

        /// <summary>
        /// These 8 bytes bring the fixed part to 64 bytes; the content table starts right after.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] fileType;

        /// <summary>
        /// Content array, EdfFileHeaderContentElement struct array
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        EdfFileHeaderContentElement[] contents;

        /// <summary>
        /// Gets file name
        /// </summary>
        public string FileName
        {
            get 
            {
                // Twelve one-byte characters with CharSet.Ansi; trailing NULs are trimmed.
                string retVal = new string(this.fileName);
                return retVal.TrimEnd(new char[] { '\0' });     
            }
        }

        /// <summary>
        /// Gets modify time
        /// </summary>
        public DateTime ModifyTime
        {
            get 
            {
                // Converted from the stored seconds to local time on every read.
                return EdfFileAccessor.UintToDatetime(this.modifyTime);
            }
        }

        /// <summary>
        /// Gets contents array
        /// </summary>
        public EdfFileHeaderContentElement[] Contents
        {
            get
            {
                // A marshaled header always holds 28 slots of 16 bytes, 448 bytes, for a 512-byte
                // header in all.
                return this.contents;
            }
        }
    }

    /// <summary>
    /// Content Array Element of edf file
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfFileHeaderContentElement
    {
        /// <summary>
        /// File name of content, actual length is 3
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        char[] item;

        /// <summary>
        /// Offset of content element
        /// </summary>
        uint offset;

        /// <summary>
        /// Number of member in content element
        /// </summary>
        uint number;

        /// <summary>
        /// Size of member in data element
        /// </summary>
        uint pitch;

        public string Item
        {
            get
            {
                string retVal = new string(this.item);
                return retVal.TrimEnd(new char[] { '\0' });
            }
            set
            {
                // PadRight only lengthens, so names must be at most 4 characters to match
                // SizeConst.
                this.item = value.PadRight(4, '\0').ToCharArray();
            }
        }

        /// <summary>
        /// Byte position of the content's first member from the start of the file;
        /// GetSpecifiedContent seeks here.
        /// </summary>
        public uint Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        public uint Number
        {
            get
            {
                return this.number;
            }
            set
            {
                this.number = value;
            }
        }

        /// <summary>
        /// Bytes per member; Number times Pitch gives the content length.
        /// </summary>
        public uint Pitch
        {
            get
            {
                return this.pitch;
            }
            set
            {
                this.pitch = value;
            }
        }
    }
}
