/*
 * Checks the library's batch-project, recipe-group, recipe, procedure and recipe-operation queries
 * against the projects that ProjectFixture lays out once in a temporary folder with its own
 * registry. Each test reads only and compares return codes and fields with what the fixture wrote:
 * project BATCH1 with group RG01 (recipes 1 to 4, subgroups \A1 and \A1\B2) and RG02, and project
 * NOSV with no Recipe folder and no SystemView reference. Lists whose order the assertions need
 * are sorted first, and some tests end by checking that every file of the layout can be opened
 * exclusively again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess;
using Xunit;

namespace BatchDataAccess.Tests
{
    /// <summary>
    /// Batch project, recipe groups, recipes, procedures and recipe operations
    /// </summary>
    [Collection("Project")]
    public class RecipeTests
    {
        /// <summary>
        /// The laid-out projects
        /// </summary>
        private readonly ProjectFixture fixture;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecipeTests" /> class.
        /// </summary>
        /// <param name="fixture">The laid-out projects</param>
        public RecipeTests(ProjectFixture fixture)
        {
            // xUnit hands the same fixture instance to every class in the "Project" collection, so
            // the layout is built once and shared by all these tests.
            this.fixture = fixture;
        }

        /// <summary>
        /// A registered project, its folder and its SystemView project are found
        /// </summary>
        [Fact]
        public void ProjectChecks()
        {
            // The registry key of BATCH1 holds Path = fixture.BatchPath, so the folder comes back
            // unchanged.
            Assert.Equal(this.fixture.BatchPath, BatchDataAccessLibrary.GetDirectoryByRecipeProject(ProjectFixture.Project));
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.IsProjectExist(ProjectFixture.Project));
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.IsSystemViewProjectExist(ProjectFixture.Project));
        }

        /// <summary>
        /// An unknown project, a missing Recipe folder and a missing SystemView reference are told apart
        /// </summary>
        [Fact]
        public void ProjectChecksRefuseUnknownProjectsAndMissingParts()
        {
            // An unregistered project gives an empty string, not null or an exception.
            Assert.Equal(string.Empty, BatchDataAccessLibrary.GetDirectoryByRecipeProject("NOPROJECT"));
            Assert.Equal(Misc.ERROR_PROJECT_NAME_ERROR, BatchDataAccessLibrary.IsProjectExist("NOPROJECT"));
            // NOSV is registered with a folder that has no Recipe subfolder, which yields
            // ERROR_UNFOUND_DIRECTORY rather than the name error of an unknown project.
            Assert.Equal(Misc.ERROR_UNFOUND_DIRECTORY, BatchDataAccessLibrary.IsProjectExist(ProjectFixture.ProjectWithoutSystemView));
            // NOSV's key has no RefProjectDir value, hence ERROR_NO_REF_SYSTEMVIEW_PROJECT.
            Assert.Equal(Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT, BatchDataAccessLibrary.IsSystemViewProjectExist(ProjectFixture.ProjectWithoutSystemView));
        }

        /// <summary>
        /// The registry values of a project, and the version management both ways
        /// </summary>
        [Fact]
        public void ProjectInformation()
        {
            RecipeProjectInformation info;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetProjectInformation(ProjectFixture.Project, out info));
            // The expected values are, in order, the key name and the Comment, Path, Host and
            // RefProjectDir values the fixture set.
            Assert.Equal(new[] { ProjectFixture.Project, "Batch project one", this.fixture.BatchPath, "HIS0164", this.fixture.SystemViewPath },
                new[] { info.ProjectName, info.Comment, info.Directory, info.DatabaseComputerName, info.RefProjectDirectory });
            // BATCH1 was registered with VerAutoInc = 1, which maps to Auto.
            Assert.Equal(AutoManageVersion.Auto, info.Status);

            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetProjectInformation(ProjectFixture.ProjectWithoutSystemView, out info));
            // NOSV has no VerAutoInc value at all and still succeeds, reporting Manual.
            Assert.Equal(AutoManageVersion.Manual, info.Status);
            Assert.Equal(Misc.ERROR_INTERFACE_UNKNOWN_ERROR, BatchDataAccessLibrary.GetProjectInformation("NOPROJECT", out info));
        }

        /// <summary>
        /// Groups with their GroupInfo.txt, and a group folder without it
        /// </summary>
        [Fact]
        public void RecipeGroups()
        {
            List<RecipeGroupInformation> groups;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipeGroupsByProject(ProjectFixture.Project, out groups));
            // Sorted by number so the index-based checks below hold whatever order the list comes
            // back in.
            groups.Sort((a, b) => a.GroupNumber.CompareTo(b.GroupNumber));

            Assert.Equal(new uint[] { 1, 2 }, groups.Select(g => g.GroupNumber));
            // Comment and both servers come from GroupInfo.txt in RG01: "Comment=Group one" and
            // "Servers=HIS0164,HIS0165" split at the comma.
            Assert.Equal(new[] { "Group one", "HIS0164", "HIS0165" }, new[] { groups[0].Comment, groups[0].LoadDestinationServer1, groups[0].LoadDestinationServer2 });
            Assert.Equal(Misc.SUCCEED, groups[0].HasError);
            // RG02 exists only as an empty folder without GroupInfo.txt; it is still listed, but
            // flagged with ERROR_INTERFACE_ERROR.
            Assert.Equal(Misc.ERROR_INTERFACE_ERROR, groups[1].HasError);

            Assert.Equal(Misc.ERROR_PROJECT_NAME_ERROR, BatchDataAccessLibrary.GetRecipeGroupsByProject("NOPROJECT", out groups));
            // NOSV has no Recipe folder, so there is no group node to list.
            Assert.Equal(Misc.ERROR_CURRENT_NODE_ERROR, BatchDataAccessLibrary.GetRecipeGroupsByProject(ProjectFixture.ProjectWithoutSystemView, out groups));
        }

        /// <summary>
        /// The servers of a group, a group without GroupInfo.txt and group number 0
        /// </summary>
        [Fact]
        public void TargetHISNames()
        {
            string server1, server2;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetTargetHISNames(ProjectFixture.Project, 1, out server1, out server2));
            Assert.Equal(new[] { "HIS0164", "HIS0165" }, new[] { server1, server2 });

            // Group 2 has no GroupInfo.txt to read the servers from.
            Assert.Equal(Misc.ERROR_INTERFACE_UNKNOWN_ERROR, BatchDataAccessLibrary.GetTargetHISNames(ProjectFixture.Project, 2, out server1, out server2));
            // Group number 0 is refused as an argument before anything is read.
            Assert.Equal(Misc.ERROR_ARGUMENT_ERROR, BatchDataAccessLibrary.GetTargetHISNames(ProjectFixture.Project, 0, out server1, out server2));
        }

        /// <summary>
        /// The recipes and subgroups directly in the root, a subgroup and a nested subgroup
        /// </summary>
        [Fact]
        public void BrowseRecipesAndSubgroups()
        {
            List<RecipeInformation> recipes;
            List<SubgroupInformation> subgroups;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipesAndSubgroupsByPath(ProjectFixture.Project, 1, @"\", out recipes, out subgroups));
            // RG01's subgroup file puts RCP0002 in \A1 and RCP0003 in \A1\B2, so only recipes 1
            // and 4 sit directly under the root.
            Assert.Equal(new uint[] { 1, 4 }, recipes.Select(r => r.RecipeNumber));
            Assert.Equal(new[] { "RecipeA", "RecipeA comment" }, new[] { recipes[0].Name, recipes[0].Comment });
            // Recipe 4 has a procedure file but no header, so it is listed with ERROR_FILE_ERROR
            // while recipe 1 succeeds.
            Assert.Equal(new[] { Misc.SUCCEED, Misc.ERROR_FILE_ERROR }, recipes.Select(r => r.HasError));
            // Only the first level below the root is returned; \A1\B2 shows up only when browsing
            // \A1.
            Assert.Equal(new[] { @"\A1" }, subgroups.Select(s => s.Path));

            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipesAndSubgroupsByPath(ProjectFixture.Project, 1, @"\A1", out recipes, out subgroups));
            Assert.Equal(new[] { "RecipeB" }, recipes.Select(r => r.Name));
            Assert.Equal(new[] { @"\A1\B2" }, subgroups.Select(s => s.Path));

            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipesAndSubgroupsByPath(ProjectFixture.Project, 1, @"\A1\B2", out recipes, out subgroups));
            Assert.Equal(new uint[] { 3 }, recipes.Select(r => r.RecipeNumber));
            // \A1\B2 is a leaf: one recipe, no further subgroups.
            Assert.Empty(subgroups);
        }

        /// <summary>
        /// A subgroup or group that is not there, no path, an unknown project
        /// </summary>
        [Fact]
        public void BrowseRefusesMissingSubgroupGroupAndPath()
        {
            List<RecipeInformation> recipes;
            List<SubgroupInformation> subgroups;
            // \B2 is no top-level subgroup (B2 only exists under \A1), and the recipe list comes
            // back empty, not null.
            Assert.Equal(Misc.ERROR_CURRENT_NODE_ERROR, BatchDataAccessLibrary.GetRecipesAndSubgroupsByPath(ProjectFixture.Project, 1, @"\B2", out recipes, out subgroups));
            Assert.Empty(recipes);
            // Group 9 has no RG09 folder.
            Assert.Equal(Misc.ERROR_CURRENT_NODE_ERROR, BatchDataAccessLibrary.GetRecipesAndSubgroupsByPath(ProjectFixture.Project, 9, @"\", out recipes, out subgroups));
            // A null path is an argument error, checked after the project is known to exist.
            Assert.Equal(Misc.ERROR_ARGUMENT_ERROR, BatchDataAccessLibrary.GetRecipesAndSubgroupsByPath(ProjectFixture.Project, 1, null, out recipes, out subgroups));
            Assert.Equal(Misc.ERROR_PROJECT_NAME_ERROR, BatchDataAccessLibrary.GetRecipesAndSubgroupsByPath("NOPROJECT", 1, @"\", out recipes, out subgroups));
        }

        /// <summary>
        /// The procedure of a recipe with its header's name and comment
        /// </summary>
        [Fact]
        public void RecipeProcedure()
        {
            RecipeProcedureInformation info;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipeProcedureByRecipe(ProjectFixture.Project, 1, 1, out info));
            Assert.Equal(new[] { "RecipeA", "RecipeA comment" }, new[] { info.Name, info.Comment });
            // The procedure path is built from the project folder as
            // Recipe\RG01\RCP0001\RcpPD.edf.
            Assert.Equal(Path.Combine(this.fixture.BatchPath, "Recipe", "RG01", "RCP0001", "RcpPD.edf"), info.FilePath);
            // Every EDF file carries ModifyTime 1700000000 seconds; the expected value is that
            // converted to local time.
            Assert.Equal(ProjectFixture.ModifiedDateTime(), info.ModifiedDateTime);
            Assert.Equal(Misc.SUCCEED, info.HasError);
        }

        /// <summary>
        /// A recipe without procedure, one without header, one that is not there
        /// </summary>
        [Fact]
        public void RecipeProcedureOfRecipesWithoutProcedureOrHeader()
        {
            RecipeProcedureInformation info;
            // Recipe 3 has a header but no procedure file: success with an empty FilePath.
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipeProcedureByRecipe(ProjectFixture.Project, 1, 3, out info));
            Assert.Equal(string.Empty, info.FilePath);
            // Recipe 4 has a procedure file but no header, and this call reports
            // ERROR_UNFOUND_FILE.
            Assert.Equal(Misc.ERROR_UNFOUND_FILE, BatchDataAccessLibrary.GetRecipeProcedureByRecipe(ProjectFixture.Project, 1, 4, out info));
            // RCP0009 does not exist in RG01.
            Assert.Equal(Misc.ERROR_CURRENT_NODE_ERROR, BatchDataAccessLibrary.GetRecipeProcedureByRecipe(ProjectFixture.Project, 1, 9, out info));
        }

        /// <summary>
        /// The unit recipe procedures with their comments from the header, and a recipe without header
        /// </summary>
        [Fact]
        public void UnitRecipeProcedures()
        {
            List<UnitRecipeProcedureInformation> infos;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetUnitRecipeProceduresByRecipe(ProjectFixture.Project, 1, 1, out infos));
            // Sorted by unit recipe number because the checks below index and compare in order.
            infos.Sort((a, b) => a.UnitRecipeNumber.CompareTo(b.UnitRecipeNumber));
            // RCP0001 holds RcpPT01.edf and RcpPT02.edf, which give unit recipe numbers 1 and 2.
            Assert.Equal(new uint[] { 1, 2 }, infos.Select(i => i.UnitRecipeNumber));
            // Comments come from the header's URCB records, one per unit recipe, written as
            // "RecipeA unit recipe N".
            Assert.Equal(new[] { "RecipeA unit recipe 1", "RecipeA unit recipe 2" }, infos.Select(i => i.Comment));
            Assert.All(infos, i => Assert.Equal("RecipeA", i.Name));
            Assert.All(infos, i => Assert.Equal(Misc.SUCCEED, i.HasError));
            Assert.Equal(ProjectFixture.ModifiedDateTime(), infos[1].ModifiedDateTime);

            // Without a header in RCP0004 the unit recipe list fails with ERROR_FILE_ACCESS_ERROR.
            Assert.Equal(Misc.ERROR_FILE_ACCESS_ERROR, BatchDataAccessLibrary.GetUnitRecipeProceduresByRecipe(ProjectFixture.Project, 1, 4, out infos));
        }

        /// <summary>
        /// The recipe operations, their names (the files closed again) and one of them, with a file of another kind
        /// </summary>
        [Fact]
        public void RecipeOperations()
        {
            List<RecipeOperationInformation> infos;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipeOperationsByProject(ProjectFixture.Project, out infos));
            // Sorted ordinally so the three names compare in a fixed order.
            infos.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            // The operations folder holds OP1.edf, OP2.edf and a recipe header file, and all three
            // are listed by file name without extension.
            Assert.Equal(new[] { "OP1", "OP2", "RcpHD" }, infos.Select(i => i.Name));
            // OP1's OPMG record holds comment "Operation one" at offset 0 and generic name "UOP1"
            // at offset 24.
            Assert.Equal(new[] { "UOP1", "Operation one" }, new[] { infos[0].UnitOperationGenericName, infos[0].Comment });
            // The header file is listed but flagged ERROR_FILE_ERROR because it is not a procedure
            // file.
            Assert.Equal(new[] { Misc.SUCCEED, Misc.SUCCEED, Misc.ERROR_FILE_ERROR }, infos.Select(i => i.HasError));

            List<string> names;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipeOperationNameList(ProjectFixture.Project, out names));
            // The name list leaves out the header file; ordinal ordering removes any dependence on
            // returned order.
            Assert.Equal(new[] { "OP1", "OP2" }, names.OrderBy(n => n, System.StringComparer.Ordinal));
            // Opens every file of the layout exclusively; this only passes if the listing calls
            // above released the operation files.
            this.fixture.AssertFilesClosed();

            RecipeOperationInformation info;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetRecipeOperationInformation(ProjectFixture.Project, "OP2", out info));
            Assert.Equal(new[] { "UOP2", "Operation two" }, new[] { info.UnitOperationGenericName, info.Comment });
            // No OP9.edf exists in the operations folder.
            Assert.Equal(Misc.ERROR_UNFOUND_FILE, BatchDataAccessLibrary.GetRecipeOperationInformation(ProjectFixture.Project, "OP9", out info));
            // RcpHD exists but is a recipe header, so reading it as an operation is a format error
            // rather than a missing file.
            Assert.Equal(Misc.ERROR_FILE_FORMAT_ERROR, BatchDataAccessLibrary.GetRecipeOperationInformation(ProjectFixture.Project, "RcpHD", out info));
        }
    }
}
