using System;
using System.Text;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Save Common Block Menu Item Args
    /// </summary>
    public struct CommonBlockMenuItem
    {
        /// <summary>
        /// Gets Item Label
        /// </summary>
        public string StrLabel
        {
            get
            {
                // Decoded on every access with Encoding.Default, and every NUL is removed,
                // embedded ones too. On default(CommonBlockMenuItem) the array is null and
                // GetString throws ArgumentNullException.
                return
                    Encoding.Default.GetString(this.lebal).Replace("\0", "");
            }
        }

        /// <summary>
        /// Gets Data of Menu Item
        /// </summary>
        public string StrData
        {
            get
            {
                return
                    Encoding.Default.GetString(this.data).Replace("\0", "");
            }
        }

        /// <summary>
        /// Item lebal name (syntax 0 or 1)
        /// </summary>
        private byte[] lebal;

        /// <summary>
        /// Item data (syntax 0 or 1)
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonBlockMenuItem" /> struct
        /// </summary>
        /// <param name="lebal">Item lebel(syntax 0 or 1)</param>
        /// <param name="data">Item data(syntax 0 or 1)</param>
        public CommonBlockMenuItem(byte[] lebal, byte[] data)
        {
            // The arrays are stored as given, not copied.
            this.lebal = lebal;
            this.data = data;
        }
    }
}
