/*
 * Reads a batch project's information through the batch data access library and prints it, then
 * walks its recipe groups in ascending group number. For each group it asks for the contents at
 * the separator path and prints the recipes and subgroups found there. Every library call returns
 * a uint code checked against Misc.SUCCEED. A failure on the project or the group list ends the
 * run, while a failure for one group is printed and skipped.
 */
using System;
using System.Collections.Generic;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess;

namespace BatchDataAccessExample
{
    /// <summary>
    /// Prints a batch project's information, its recipe groups and the recipes at the root of each group
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Entry point
        /// </summary>
        /// <param name="args">The batch project name</param>
        /// <returns>0 on success, 1 where a call failed, 2 on a wrong command line</returns>
        private static int Main(string[] args)
        {
            // Anything but exactly one argument prints the usage line to standard error instead of
            // standard output.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: BatchDataAccessExample <batch project>");
                return 2;
            }

            RecipeProjectInformation project;
            uint ret = BatchDataAccessLibrary.GetProjectInformation(args[0], out project);
            // Codes print as eight hex digits, so ERROR_PROJECT_NAME_ERROR shows as 0x80000002,
            // and project is not read after a failure.
            if (ret != Misc.SUCCEED)
            {
                Console.WriteLine("GetProjectInformation({0}) failed: 0x{1:X8}", args[0], ret);
                return 1;
            }

            Console.WriteLine("Project {0}: {1}", project.ProjectName, project.Comment);
            Console.WriteLine("  Directory: {0}", project.Directory);
            Console.WriteLine("  Database computer: {0}", project.DatabaseComputerName);
            Console.WriteLine("  SystemView project directory: {0}", project.RefProjectDirectory);
            Console.WriteLine("  Version management: {0}", project.Status);

            List<RecipeGroupInformation> groups;
            ret = BatchDataAccessLibrary.GetRecipeGroupsByProject(args[0], out groups);
            if (ret != Misc.SUCCEED)
            {
                Console.WriteLine("GetRecipeGroupsByProject({0}) failed: 0x{1:X8}", args[0], ret);
                return 1;
            }

            // The sort fixes the output order whatever order the library returns; groups 3, 1, 2
            // print as 01, 02, 03 through the {0:00} format.
            groups.Sort((a, b) => a.GroupNumber.CompareTo(b.GroupNumber));
            foreach (RecipeGroupInformation group in groups)
            {
                Console.WriteLine("Group {0:00}: {1} servers [{2}] [{3}] error 0x{4:X8}", group.GroupNumber, group.Comment,
                    group.LoadDestinationServer1, group.LoadDestinationServer2, group.HasError);

                List<RecipeInformation> recipes;
                List<SubgroupInformation> subgroups;
                ret = BatchDataAccessLibrary.GetRecipesAndSubgroupsByPath(args[0], group.GroupNumber, SubgroupInformation.Separator.ToString(), out recipes, out subgroups);
                if (ret != Misc.SUCCEED)
                {
                    Console.WriteLine("  GetRecipesAndSubgroupsByPath failed: 0x{0:X8}", ret);
                    // Skipping lets the remaining groups still print, and the run can still return
                    // 0.
                    continue;
                }

                foreach (RecipeInformation recipe in recipes)
                {
                    // HasError is a per-recipe code, so 0x00000000 marks a recipe read without
                    // error.
                    Console.WriteLine("  Recipe {0:0000}: {1} ({2}) error 0x{3:X8}", recipe.RecipeNumber, recipe.Name, recipe.Comment, recipe.HasError);
                }

                foreach (SubgroupInformation subgroup in subgroups)
                {
                    Console.WriteLine("  Subgroup {0}", subgroup.Path);
                }
            }

            return 0;
        }
    }
}
