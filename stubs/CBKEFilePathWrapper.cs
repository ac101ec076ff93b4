// Stand-in for the engineering environment's native file path wrapper: it gives the path of a
// function block file in a SystemView project found through its registry key.
using System.IO;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper
{
    /// <summary>
    /// File path wrapper
    /// </summary>
    public class CBKEFilePathWrapper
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
        public uint InitProject(string systemViewName)
        {
            this.systemViewPath = StubData.FindSystemViewPath(systemViewName);
            return (this.systemViewPath == null) ? 1u : 0u;
        }

        /// <summary>
        /// Gives the path of a function block: station/FUNCTION_BLOCK/drawing/tag.edf
        /// </summary>
        /// <param name="stationName">Station name</param>
        /// <param name="drawingName">Drawing file name without extension</param>
        /// <param name="tagName">Tag name</param>
        /// <param name="path">The function block path</param>
        /// <returns>0 on success, 1 where no project is open</returns>
        public uint GetFCSBlockPathByName(string stationName, string drawingName, string tagName, ref string path)
        {
            if (this.systemViewPath == null)
            {
                return 1;
            }

            path = Path.Combine(Path.Combine(this.systemViewPath, stationName, "FUNCTION_BLOCK"), drawingName, tagName + ".edf");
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
