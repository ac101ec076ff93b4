// Stand-in for the engineering environment's native system object wrapper: it lists the FCS
// folders of a SystemView project found through its registry key.
using System;
using System.IO;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper
{
    /// <summary>
    /// System object wrapper
    /// </summary>
    public class CBKEEdaSysObjWrapper
    {
        /// <summary>
        /// SystemView project folder
        /// </summary>
        private string systemViewPath;

        /// <summary>
        /// Opens a SystemView project
        /// </summary>
        /// <param name="systemViewName">SystemView project name</param>
        /// <returns>0 on success, 1 where the project is not found</returns>
        public uint Init(string systemViewName)
        {
            this.systemViewPath = StubData.FindSystemViewPath(systemViewName);
            return (this.systemViewPath == null) ? 1u : 0u;
        }

        /// <summary>
        /// Lists the FCS stations: the sub-folders whose names start with FCS
        /// </summary>
        /// <param name="fcsNames">The station names</param>
        /// <returns>0 on success, 1 where no project is open</returns>
        public uint FCSList(ref string[] fcsNames)
        {
            if (this.systemViewPath == null)
            {
                return 1;
            }

            fcsNames = Array.ConvertAll(Directory.GetDirectories(this.systemViewPath, "FCS*"), d => Path.GetFileName(d));
            Array.Sort(fcsNames, StringComparer.Ordinal);
            return 0;
        }

        /// <summary>
        /// Releases the wrapper
        /// </summary>
        public void Dispose()
        {
            this.systemViewPath = null;
        }
    }
}
