// Stand-in for the engineering environment's native tag reference wrapper: it serves the tag
// table of a SystemView project from its tab-separated RefTag.dat
// (station, drawing file, tag, tag comment, instrument category).
using System.Collections.Generic;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper
{
    /// <summary>
    /// A row of the tag table, also used as a search condition
    /// </summary>
    public class BKETagTblInfo
    {
        /// <summary>
        /// Tag name
        /// </summary>
        public string strTagName;

        /// <summary>
        /// Station name
        /// </summary>
        public string strStatinName;

        /// <summary>
        /// Drawing file name
        /// </summary>
        public string strFileName;

        /// <summary>
        /// Tag comment
        /// </summary>
        public string strTagComment;

        /// <summary>
        /// Instrument category
        /// </summary>
        public uint nInstCategory;
    }

    /// <summary>
    /// Sort condition of the tag table
    /// </summary>
    public class BKETagTblSortInfo
    {
        /// <summary>
        /// Order by tag name (1: ascending)
        /// </summary>
        public uint nTagName;
    }

    /// <summary>
    /// Tag reference wrapper
    /// </summary>
    public class CBKEEdaRefTagWrapper
    {
        /// <summary>
        /// Order by ascending tag name
        /// </summary>
        private const uint ASCEND_ORDER = 1;

        /// <summary>
        /// The rows of the open tag table
        /// </summary>
        private List<BKETagTblInfo> rows;

        /// <summary>
        /// Opens the tag table
        /// </summary>
        /// <param name="path">Path of RefTag.dat</param>
        /// <param name="mode">Open mode (not read)</param>
        /// <param name="option">Open option (not read)</param>
        /// <returns>0 on success, 1 where the file does not exist</returns>
        public uint DBOpen(string path, int mode, int option)
        {
            List<string[]> lines = StubData.ReadRows(path);
            if (lines == null)
            {
                return 1;
            }

            this.rows = new List<BKETagTblInfo>();
            foreach (string[] line in lines)
            {
                BKETagTblInfo row = new BKETagTblInfo();
                row.strStatinName = line[0];
                row.strFileName = line[1];
                row.strTagName = line[2];
                row.strTagComment = line[3];
                row.nInstCategory = uint.Parse(line[4]);
                this.rows.Add(row);
            }

            return 0;
        }

        /// <summary>
        /// Lists the rows with the given station, drawing file, tag and comment (an empty argument matches all)
        /// </summary>
        /// <param name="stationName">Station name</param>
        /// <param name="fileName">Drawing file name</param>
        /// <param name="tagName">Tag name</param>
        /// <param name="tagComment">Tag comment</param>
        /// <param name="reserved">Not read</param>
        /// <param name="result">The rows found</param>
        /// <returns>0 on success, 1 where no table is open</returns>
        public uint TagTblList(string stationName, string fileName, string tagName, string tagComment, string reserved, ref BKETagTblInfo[] result)
        {
            if (this.rows == null)
            {
                return 1;
            }

            result = this.rows.FindAll(r => Matches(stationName, r.strStatinName) && Matches(fileName, r.strFileName) &&
                Matches(tagName, r.strTagName) && Matches(tagComment, r.strTagComment)).ToArray();
            return 0;
        }

        /// <summary>
        /// Clears a search condition
        /// </summary>
        /// <param name="condition">The condition</param>
        /// <param name="initialValue">Category that matches any category</param>
        /// <returns>Always 0</returns>
        public uint TagTblInit(ref BKETagTblInfo condition, uint initialValue)
        {
            condition = new BKETagTblInfo();
            condition.strTagName = string.Empty;
            condition.strStatinName = string.Empty;
            condition.strFileName = string.Empty;
            condition.strTagComment = string.Empty;
            condition.nInstCategory = initialValue;
            return 0;
        }

        /// <summary>
        /// Clears a sort condition
        /// </summary>
        /// <param name="sort">The sort condition</param>
        /// <returns>Always 0</returns>
        public uint TagTblSortInit(ref BKETagTblSortInfo sort)
        {
            sort = new BKETagTblSortInfo();
            return 0;
        }

        /// <summary>
        /// Lists the rows of a station (empty: any) and category, sorted by tag name where asked
        /// </summary>
        /// <param name="condition">Search condition</param>
        /// <param name="sort">Sort condition</param>
        /// <param name="result">The rows found</param>
        /// <returns>0 on success, 1 where no table is open</returns>
        public uint TagTblListAll(BKETagTblInfo condition, BKETagTblSortInfo sort, ref BKETagTblInfo[] result)
        {
            if (this.rows == null)
            {
                return 1;
            }

            List<BKETagTblInfo> found = this.rows.FindAll(r => Matches(condition.strStatinName, r.strStatinName) &&
                (condition.nInstCategory == uint.MaxValue || condition.nInstCategory == r.nInstCategory));
            if (sort.nTagName == ASCEND_ORDER)
            {
                found.Sort((a, b) => string.CompareOrdinal(a.strTagName, b.strTagName));
            }

            result = found.ToArray();
            return 0;
        }

        /// <summary>
        /// Closes the tag table
        /// </summary>
        public void DBClose()
        {
            this.rows = null;
        }

        /// <summary>
        /// Releases the wrapper
        /// </summary>
        public void Dispose()
        {
            this.DBClose();
        }

        /// <summary>
        /// Whether a value matches a condition (an empty condition matches all)
        /// </summary>
        /// <param name="condition">The condition</param>
        /// <param name="value">The value</param>
        /// <returns>Whether it matches</returns>
        private static bool Matches(string condition, string value)
        {
            return string.IsNullOrEmpty(condition) || condition == value;
        }
    }
}
