using System;
using System.Linq;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Sub group information
    /// </summary>
    public struct SubgroupInformation
    {
        /// <summary>
        /// The path of the sub group
        /// </summary>
        private string path;
        /// <summary>
        /// Gets or sets the path of the sub group.
        /// </summary>
        /// <value>
        /// The path of the sub group.
        /// </value>
        public string Path
        {
            get
            {
                return this.path;
            }

            set
            {
                this.path = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubgroupInformation" /> struct.
        /// </summary>
        /// <param name="subgroupPath">The path of the sub group</param>
        public SubgroupInformation(string subgroupPath)
        {
            this.path = subgroupPath;
        }

        /// <summary>
        /// Gets the name of the subgroup.
        /// </summary>
        /// <returns>the sub group name without path</returns>
        public string GetSubgroupName()
        {
            // On default(SubgroupInformation) path is null and this throws NullReferenceException.
            return GetNameFromSubgroup(this.path);
        }

        /// <summary>
        /// Get the path separator
        /// </summary>
        public static char Separator
        {
            get
            {
                // Backslash is the only separator recognised; forward slashes stay part of the
                // name.
                return '\\';
            }
        }

        /// <summary>
        /// Get the sub group name
        /// </summary>
        /// <param name="path">Path of the sub group.</param>
        /// <returns>Group name from sub group path.</returns>
        public static string GetNameFromSubgroup(string path)
        {
            string name = string.Empty;
            int index = path.LastIndexOf(Separator);
            if (index <= path.Length)
            {
                // Returns the text after the last backslash: Grp\Sub gives Sub. A path with no
                // backslash comes back whole, and a trailing backslash gives an empty name.
                name = path.Substring(index + 1);
            }

            return name;
        }
    }
}
