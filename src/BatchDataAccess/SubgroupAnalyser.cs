using System;
using System.Collections.Generic;
using System.IO;
using Welbetor.IA.iPCS.Platform.Infra.Common;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Finds the recipes and subgroups of a recipe group.
    /// The subgroup of each recipe is a line of SubGroup.txt (RCP0001=\A1\B2); a recipe that no line names is at the root.
    /// </summary>
    internal class SubgroupAnalyser
    {
        /// <summary>
        /// Recipe folders of the group, sorted by name
        /// </summary>
        private string[] recipeFolders;

        /// <summary>
        /// Subgroup path of each recipe folder name, without a trailing separator (the root is empty)
        /// </summary>
        private Dictionary<string, string> recipeSubgroups;

        /// <summary>
        /// Reads the recipe folders and the subgroup file of a recipe group
        /// </summary>
        /// <param name="groupPath">Recipe group folder</param>
        /// <returns>SUCCEED, or ERROR_FILE_ACCESS_ERROR where they can't be read</returns>
        public uint Initialize(string groupPath)
        {
            this.recipeSubgroups = new Dictionary<string, string>();

            try
            {
                this.recipeFolders = Directory.GetDirectories(groupPath, "RCP????", SearchOption.TopDirectoryOnly);
                Array.Sort(this.recipeFolders, StringComparer.Ordinal);

                string subgroupFile = Path.Combine(groupPath, Misc.FILE_NAME_SUBGROUP);
                string[] lines = File.Exists(subgroupFile) ? File.ReadAllLines(subgroupFile) : new string[0];
                foreach (string line in lines)
                {
                    int index = line.IndexOf('=');
                    if (index > 0)
                    {
                        this.recipeSubgroups[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim().TrimEnd(SubgroupInformation.Separator);
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.SetLog(LogType.ERROR, Misc.ERROR_FILE_ACCESS_ERROR, Misc.GetErrorSourceLocation(), ex.Message);
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }
            catch (IOException ex)
            {
                Logger.SetLog(LogType.ERROR, Misc.ERROR_FILE_ACCESS_ERROR, Misc.GetErrorSourceLocation(), ex.Message);
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Adds the recipes that lie directly in a subgroup, and the subgroups directly below it
        /// </summary>
        /// <param name="subgroup">The subgroup (the root is the separator alone)</param>
        /// <param name="recipes">For adding the recipes</param>
        /// <param name="subgroups">For adding the subgroups, with their full paths</param>
        /// <returns>SUCCEED, or ERROR_CURRENT_NODE_ERROR where the subgroup does not exist</returns>
        public uint AnalyzeSubgroup(SubgroupInformation subgroup, ref List<RecipeInformation> recipes, ref List<SubgroupInformation> subgroups)
        {
            string current = subgroup.Path.TrimEnd(SubgroupInformation.Separator);
            bool exists = current.Length == 0;
            SortedSet<string> children = new SortedSet<string>(StringComparer.Ordinal);

            foreach (string folder in this.recipeFolders)
            {
                string path;
                if (!this.recipeSubgroups.TryGetValue(Path.GetFileName(folder), out path))
                {
                    path = string.Empty;
                }

                if (path == current)
                {
                    exists = true;
                    recipes.Add(ReadRecipe(folder));
                }
                else if (path.StartsWith(current + SubgroupInformation.Separator, StringComparison.Ordinal))
                {
                    exists = true;
                    int end = path.IndexOf(SubgroupInformation.Separator, current.Length + 1);
                    children.Add((end < 0) ? path : path.Substring(0, end));
                }
            }

            if (!exists)
            {
                Logger.SetLog(LogType.ERROR, Misc.ERROR_CURRENT_NODE_ERROR, Misc.GetErrorSourceLocation(), "No subgroup is found : " + subgroup.Path);
                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            foreach (string child in children)
            {
                subgroups.Add(new SubgroupInformation(child));
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Reads a recipe's number from its folder name, and its name and comment from its recipe header
        /// </summary>
        /// <param name="folder">Recipe folder</param>
        /// <returns>The recipe information, HasError ERROR_FILE_ERROR where the header can't be read</returns>
        private static RecipeInformation ReadRecipe(string folder)
        {
            RecipeInformation recipe = new RecipeInformation();
            uint.TryParse(Path.GetFileName(folder).Substring(3), out recipe.RecipeNumber);
            recipe.HasError = Misc.ERROR_FILE_ERROR;

            FileAccessor header = new FileAccessor(Path.Combine(folder, Misc.FILE_NAME_RECIPE_HEADER));
            if (header.IsRecipeHeader() && header.GetRecipeNameAndComment(out recipe.Name, out recipe.Comment))
            {
                recipe.HasError = Misc.SUCCEED;
            }
            else
            {
                Logger.SetLog(LogType.ERROR, Misc.ERROR_FILE_ERROR, Misc.GetErrorSourceLocation(), "Recipe header error : " + folder);
            }

            header.Close();
            return recipe;
        }
    }
}
