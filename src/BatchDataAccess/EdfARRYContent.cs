using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Corresponding Number of Element Information Table
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct EdfARRYContent
    {
        /// <summary>
        /// Number of first dimension
        /// </summary>
        ushort dim1;

        /// <summary>
        /// Number of second dimension
        /// </summary>
        ushort dim2;

        /// <summary>
        /// Gets the array1.
        /// </summary>
        /// <value>
        /// The array1.
        /// </value>
        public CommonBlockArrayCorrespondenceType Array1
        {
            get
            {
                // The record is 4 bytes with Pack = 1, two ushorts. The cast does not validate: a
                // stored value with no matching CommonBlockArrayCorrespondenceType member still
                // comes back as that number.
                return (CommonBlockArrayCorrespondenceType)this.dim1;
            }
        }

        /// <summary>
        /// Gets the array2.
        /// </summary>
        /// <value>
        /// The array2.
        /// </value>
        public CommonBlockArrayCorrespondenceType Array2
        {
            get
            {
                // Same unchecked conversion for the second dimension.
                return (CommonBlockArrayCorrespondenceType)this.dim2;
            }
        }
    }

    /// <summary>
    /// Structure of TrainName and PathName
    /// </summary>
    class TrainPathPair
    {
        /// <summary>
        /// Train name string
        /// </summary>
        public string TrainName;

        /// <summary>
        /// Path name string
        /// </summary>
        public string PathName;
    }

    /// <summary>
    /// Structure of OperationGenericName and TagName
    /// </summary>
    class GenericNamePair
    {
        /// <summary>
        /// Operation generic name string
        /// </summary>
        public string OperationGenericName;

        /// <summary>
        /// Tag name string
        /// </summary>
        public string TagName;
    }
}
