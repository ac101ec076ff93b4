// Stand-in for the engineering environment's native recipe utility wrapper: it reads a batch
// project's registry key and a recipe group's GroupInfo.txt.
using System;
using System.IO;
using Microsoft.Win32;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper
{
    /// <summary>
    /// Batch project details
    /// </summary>
    public class BKERcpProjectDetail
    {
        /// <summary>
        /// Project folder
        /// </summary>
        public string ProjectDir;

        /// <summary>
        /// Project comment
        /// </summary>
        public string Comment;

        /// <summary>
        /// Database computer name
        /// </summary>
        public string ProjectHost;

        /// <summary>
        /// Folder of the referenced project
        /// </summary>
        public string RefProjectDir;

        /// <summary>
        /// Version auto increment (above 0: on)
        /// </summary>
        public int VerAutoInc;
    }

    /// <summary>
    /// Recipe group details
    /// </summary>
    public class BKERcpGroupDetail
    {
        /// <summary>
        /// Group comment
        /// </summary>
        public string Comment;

        /// <summary>
        /// Load destination servers
        /// </summary>
        public string[] ServerArray;
    }

    /// <summary>
    /// Recipe utility wrapper
    /// </summary>
    public static class CBKERcpUtilWrapper
    {
        /// <summary>
        /// Registry key of the batch projects
        /// </summary>
        private const string BATCH_PROJECTS_KEY = @"SOFTWARE\Welbetor\CENTUMVP\Batch\Projects\";

        /// <summary>
        /// Reads a batch project's details from its registry key
        /// </summary>
        /// <param name="projectName">Batch project name</param>
        /// <param name="detail">The details</param>
        /// <returns>0 on success, 1 where the project is not registered</returns>
        public static uint GetProjectInfo(string projectName, ref BKERcpProjectDetail detail)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(BATCH_PROJECTS_KEY + projectName))
            {
                if (key == null)
                {
                    return 1;
                }

                detail.ProjectDir = key.GetValue("Path") as string;
                detail.Comment = key.GetValue("Comment") as string;
                detail.ProjectHost = key.GetValue("Host") as string;
                detail.RefProjectDir = key.GetValue("RefProjectDir") as string;
                detail.VerAutoInc = Convert.ToInt32(key.GetValue("VerAutoInc", 0));
                return 0;
            }
        }

        /// <summary>
        /// Reads a recipe group's details from GroupInfo.txt in its folder
        /// </summary>
        /// <param name="groupFolder">Recipe group folder</param>
        /// <param name="detail">The details</param>
        /// <returns>0 on success, 1 where the folder has no GroupInfo.txt</returns>
        public static uint GetRecipeGroupInfo(string groupFolder, ref BKERcpGroupDetail detail)
        {
            string path = Path.Combine(groupFolder, "GroupInfo.txt");
            if (!File.Exists(path))
            {
                return 1;
            }

            detail.Comment = string.Empty;
            detail.ServerArray = new string[0];
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith("Comment="))
                {
                    detail.Comment = line.Substring("Comment=".Length);
                }
                else if (line.StartsWith("Servers="))
                {
                    detail.ServerArray = line.Substring("Servers=".Length).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }

            return 0;
        }
    }
}
