// Part of the stand-ins for the engineering environment's native wrappers: reads the plain
// tab-separated data files and the SystemView registry keys that the stand-ins serve from.
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper
{
    /// <summary>
    /// Data files and registry keys of the stand-ins
    /// </summary>
    internal static class StubData
    {
        /// <summary>
        /// Registry key of the SystemView projects
        /// </summary>
        internal const string SYSTEMVIEW_PROJECTS_KEY = @"SOFTWARE\Welbetor\CENTUMVP\SystemView\Projects\";

        /// <summary>
        /// Reads the rows of a tab-separated file
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>The rows, or null where the file does not exist</returns>
        internal static List<string[]> ReadRows(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            List<string[]> rows = new List<string[]>();
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0)
                {
                    rows.Add(line.Split('\t'));
                }
            }

            return rows;
        }

        /// <summary>
        /// Finds the folder of a SystemView project through its registry key
        /// </summary>
        /// <param name="systemViewName">SystemView project name</param>
        /// <returns>The folder, or null where the project is not registered or its folder does not exist</returns>
        internal static string FindSystemViewPath(string systemViewName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SYSTEMVIEW_PROJECTS_KEY + systemViewName))
            {
                string path = (key == null) ? null : key.GetValue("Path") as string;
                return (path != null && Directory.Exists(path)) ? path : null;
            }
        }
    }
}
