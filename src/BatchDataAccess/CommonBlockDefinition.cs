using System;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Common block definition
    /// </summary>
    public struct CommonBlockDefinition
    {
        /// <summary>
        /// Common block number
        /// </summary>
        public uint CommonBlockNo;

        /// <summary>
        /// Common block name
        /// </summary>
        public string CommonBlockNam;

        /// <summary>
        /// Common block comment
        /// </summary>
        public string CommonBlockComment;

        /// <summary>
        /// Common block modified time
        /// </summary>
        public DateTime CommonBlockModifiedTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonBlockDefinition" /> struct.
        /// </summary>
        /// <param name="bKECommonBlockNameInfo">The common block information.</param>
        /// <param name="time">The modified time.</param>
        public CommonBlockDefinition(BKECommonBlockNameInfo bKECommonBlockNameInfo, DateTime time)
        {
            // Copies the native info fields one to one; nFileNumber becomes the block number.
            this.CommonBlockNo = bKECommonBlockNameInfo.nFileNumber;
            this.CommonBlockNam = bKECommonBlockNameInfo.strName;
            this.CommonBlockComment = bKECommonBlockNameInfo.strComment;
            this.CommonBlockModifiedTime = time;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonBlockDefinition" /> struct.
        /// </summary>
        /// <param name="bKECommonBlockNameInfo">The common block information.</param>
        public CommonBlockDefinition(BKECommonBlockNameInfo bKECommonBlockNameInfo)
        {
            this.CommonBlockNo = bKECommonBlockNameInfo.nFileNumber;
            this.CommonBlockNam = bKECommonBlockNameInfo.strName;
            this.CommonBlockComment = bKECommonBlockNameInfo.strComment;
            // With no time supplied, the modified time is Misc.UNIX_ORIGAL_TIME, the same origin
            // EdfFileAccessor.UintToDatetime adds seconds to. The value therefore equals that
            // constant rather than a converted file time.
            this.CommonBlockModifiedTime = Misc.UNIX_ORIGAL_TIME;
        }
    }
}
