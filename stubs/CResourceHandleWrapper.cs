// Stand-in for the engineering environment's native module resource loader: it hands out one
// handle number for each module file that exists.
using System.Collections.Generic;
using System.IO;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper
{
    /// <summary>
    /// Module resource wrapper
    /// </summary>
    public static class CResourceHandleWrapper
    {
        /// <summary>
        /// Handles of the modules loaded, by full path
        /// </summary>
        private static readonly Dictionary<string, int> handles = new Dictionary<string, int>();

        /// <summary>
        /// Loads a module's resources
        /// </summary>
        /// <param name="dllName">Module file</param>
        /// <returns>The module's handle, above 0</returns>
        public static int LoadModuleResourceHandle(string dllName)
        {
            string path = Path.GetFullPath(dllName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Module not found", dllName);
            }

            int handle;
            if (!handles.TryGetValue(path, out handle))
            {
                handle = handles.Count + 1;
                handles.Add(path, handle);
            }

            return handle;
        }
    }
}
