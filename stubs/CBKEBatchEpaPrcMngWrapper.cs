// Stand-in for the engineering environment's native batch process management wrapper: it reads
// a SystemView project's tab-separated CommonBlock.dat (number, name, comment) and
// TrainPath.dat (group, train, path, units separated by commas).
using System.Collections.Generic;
using System.IO;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper
{
    /// <summary>
    /// Common block name information
    /// </summary>
    public class BKECommonBlockNameInfo
    {
        /// <summary>
        /// Common block file number
        /// </summary>
        public uint nFileNumber;

        /// <summary>
        /// Common block name
        /// </summary>
        public string strName;

        /// <summary>
        /// Common block comment
        /// </summary>
        public string strComment;
    }

    /// <summary>
    /// Units of a train and path
    /// </summary>
    public class BKETrainPathUnitInfo
    {
        /// <summary>
        /// Train name
        /// </summary>
        public string strTrain;

        /// <summary>
        /// Path name
        /// </summary>
        public string strPath;

        /// <summary>
        /// Unit of each unit recipe
        /// </summary>
        public string[] aryUnit;
    }

    /// <summary>
    /// Batch process management wrapper
    /// </summary>
    public class CBKEBatchEpaPrcMngWrapper
    {
        /// <summary>
        /// SystemView project folder
        /// </summary>
        private string systemViewPath;

        /// <summary>
        /// Opens a SystemView project
        /// </summary>
        /// <param name="systemViewName">SystemView project name</param>
        /// <param name="systemViewPath">SystemView project folder</param>
        /// <returns>0 on success, 1 where the folder does not exist</returns>
        public uint Initialize(string systemViewName, string systemViewPath)
        {
            this.systemViewPath = Directory.Exists(systemViewPath) ? systemViewPath : null;
            return (this.systemViewPath == null) ? 1u : 0u;
        }

        /// <summary>
        /// Lists the common blocks
        /// </summary>
        /// <param name="result">The common blocks</param>
        /// <returns>0 on success, 1 where no project is open</returns>
        public uint CommonBlockNameList(ref BKECommonBlockNameInfo[] result)
        {
            List<string[]> rows = this.ReadRows("CommonBlock.dat");
            if (rows == null)
            {
                return 1;
            }

            result = rows.ConvertAll(r => new BKECommonBlockNameInfo { nFileNumber = uint.Parse(r[0]), strName = r[1], strComment = r[2] }).ToArray();
            return 0;
        }

        /// <summary>
        /// Lists the trains and paths of a recipe group
        /// </summary>
        /// <param name="groupNumber">Recipe group number</param>
        /// <param name="result">The trains and paths</param>
        /// <returns>0 on success, 1 where no project is open</returns>
        public uint AllTrainPathList(int groupNumber, ref List<BKETrainPathUnitInfo> result)
        {
            List<string[]> rows = this.ReadRows("TrainPath.dat");
            if (rows == null)
            {
                return 1;
            }

            result = rows.FindAll(r => int.Parse(r[0]) == groupNumber)
                .ConvertAll(r => new BKETrainPathUnitInfo { strTrain = r[1], strPath = r[2], aryUnit = r[3].Split(',') });
            return 0;
        }

        /// <summary>
        /// Lists the units of a train and path of a recipe group
        /// </summary>
        /// <param name="groupNumber">Recipe group number</param>
        /// <param name="result">The train and path found</param>
        /// <param name="trainName">Train name</param>
        /// <param name="pathName">Path name</param>
        /// <returns>0 on success, 1 where no project is open</returns>
        public uint TrainPathUnitList(int groupNumber, ref BKETrainPathUnitInfo[] result, string trainName, string pathName)
        {
            List<BKETrainPathUnitInfo> all = null;
            uint ret = this.AllTrainPathList(groupNumber, ref all);
            if (ret == 0)
            {
                result = all.FindAll(t => t.strTrain == trainName && t.strPath == pathName).ToArray();
            }

            return ret;
        }

        /// <summary>
        /// Releases the wrapper
        /// </summary>
        public void Dispose()
        {
            this.systemViewPath = null;
        }

        /// <summary>
        /// Reads the rows of a data file of the open project (none where the file does not exist)
        /// </summary>
        /// <param name="fileName">Data file name</param>
        /// <returns>The rows, or null where no project is open</returns>
        private List<string[]> ReadRows(string fileName)
        {
            if (this.systemViewPath == null)
            {
                return null;
            }

            return StubData.ReadRows(Path.Combine(this.systemViewPath, fileName)) ?? new List<string[]>();
        }
    }
}
