using System.Collections.Generic;
using System.Linq;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess;
using Xunit;

namespace BatchDataAccess.Tests
{
    /// <summary>
    /// The SystemView project of a batch project: FCS, tags, instruments of a unit recipe, generic names
    /// </summary>
    [Collection("Project")]
    public class SystemViewTests
    {
        /// <summary>
        /// The laid-out projects
        /// </summary>
        private readonly ProjectFixture fixture;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemViewTests" /> class.
        /// </summary>
        /// <param name="fixture">The laid-out projects</param>
        public SystemViewTests(ProjectFixture fixture)
        {
            // Tests in the "Project" collection share this fixture, and xUnit does not run tests
            // of one collection in parallel.
            this.fixture = fixture;
        }

        /// <summary>
        /// The FCS folders of the SystemView project, and a project that refers to none
        /// </summary>
        [Fact]
        public void FcsList()
        {
            List<FcsInformation> fcs;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetFcsListByProject(ProjectFixture.Project, out fcs));
            Assert.Equal(new[] { "FCS0101", "FCS0102" }, fcs.Select(f => f.Name));
            // A project with no SystemView reference gets its own error code, distinct from an
            // unknown FCS.
            Assert.Equal(Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT, BatchDataAccessLibrary.GetFcsListByProject(ProjectFixture.ProjectWithoutSystemView, out fcs));
        }

        /// <summary>
        /// The operations of an FCS with their model names, their function block files closed again, and an FCS that doesn't exist
        /// </summary>
        [Fact]
        public void OperationsOfFcs()
        {
            List<TagInformation> tags;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetOperationsByFcs(ProjectFixture.Project, "FCS0101", out tags));
            Assert.Equal(new[] { "OPA", "OPB" }, tags.Select(t => t.TagName));
            Assert.Equal(new[] { "Operation A", "OPSBL", "FCS0101" }, new[] { tags[0].TagComment, tags[0].ModelName, tags[0].StationName });
            // HasError holds a result code, not a bool, and SUCCEED means the tag was read without
            // error.
            Assert.All(tags, t => Assert.Equal(Misc.SUCCEED, t.HasError));
            // This runs after the successful reads and before the failing call, so it checks that
            // those reads closed the function block files.
            this.fixture.AssertFilesClosed();

            // An FCS that does not exist gives ERROR_CURRENT_NODE_ERROR rather than an empty list.
            Assert.Equal(Misc.ERROR_CURRENT_NODE_ERROR, BatchDataAccessLibrary.GetOperationsByFcs(ProjectFixture.Project, "FCS0199", out tags));
        }

        /// <summary>
        /// All operation tags and all unit operation tags
        /// </summary>
        [Fact]
        public void OperationAndUnitOperationTagLists()
        {
            List<string> names;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetOperationNameList(ProjectFixture.Project, out names));
            Assert.Equal(new[] { "OPA", "OPB", "OPC" }, names);
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetUnitOperationInstrumentList(ProjectFixture.Project, out names));
            Assert.Equal(new[] { "UOP1", "UOP2" }, names);
        }

        /// <summary>
        /// The units of a unit recipe from its header and through trains and paths (T* and a path completed
        /// from the train before it), a unit on two stations marked as duplicate
        /// </summary>
        [Fact]
        public void InstrumentsOfUnitRecipe()
        {
            List<TagInformation> tags;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetInstrumentByUnitRecipe(ProjectFixture.Project, 1, 1, 1, out tags));
            // UNIT1 is listed twice, once for each station it is defined on.
            Assert.Equal(new[] { "UNIT1", "UNIT1", "UNIT3", "UNIT2" }, tags.Select(t => t.TagName));
            // Only the first two entries are sorted here, so the test does not depend on which
            // station's UNIT1 comes first.
            Assert.Equal(new[] { "FCS0101", "FCS0102" }, tags.Take(2).Select(t => t.StationName).OrderBy(s => s));
            // Both entries of the unit that sits on two stations carry ERROR_DUPLICATE_DEFINE,
            // while units found once carry SUCCEED.
            Assert.Equal(new[] { Misc.ERROR_DUPLICATE_DEFINE, Misc.ERROR_DUPLICATE_DEFINE, Misc.SUCCEED, Misc.SUCCEED }, tags.Select(t => t.HasError));
            Assert.Equal(new[] { "Unit three", "UNIT" }, new[] { tags[2].TagComment, tags[2].ModelName });

            bool assigned;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.HasInstrumentAssignedToUnitRecipe(ProjectFixture.Project, 1, 1, 1, out assigned));
            Assert.True(assigned);
        }

        /// <summary>
        /// Train and path "*" take every train and path of the group; no unit and no train means no instrument
        /// </summary>
        [Fact]
        public void InstrumentsThroughAsteriskTrainAndPath()
        {
            List<TagInformation> tags;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetInstrumentByUnitRecipe(ProjectFixture.Project, 1, 2, 1, out tags));
            // Train and path "*" expand to every train and path of the group, so UNIT4 appears
            // here but not for unit recipe 1,1,1.
            Assert.Equal(new[] { "UNIT1", "UNIT1", "UNIT2", "UNIT3", "UNIT4" }, tags.Select(t => t.TagName));

            bool assigned;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.HasInstrumentAssignedToUnitRecipe(ProjectFixture.Project, 1, 2, 1, out assigned));
            Assert.True(assigned);
            // Recipe 1,3,1 has no unit and no train, so the call still returns SUCCEED but reports
            // no assignment.
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.HasInstrumentAssignedToUnitRecipe(ProjectFixture.Project, 1, 3, 1, out assigned));
            Assert.False(assigned);
        }

        /// <summary>
        /// Unit recipe number 0
        /// </summary>
        [Fact]
        public void InstrumentsRefuseUnitRecipeZero()
        {
            List<TagInformation> tags;
            bool assigned;
            // Unit recipe number 0 is refused with ERROR_ARGUMENT_ERROR by both calls.
            Assert.Equal(Misc.ERROR_ARGUMENT_ERROR, BatchDataAccessLibrary.GetInstrumentByUnitRecipe(ProjectFixture.Project, 1, 1, 0, out tags));
            Assert.Equal(Misc.ERROR_ARGUMENT_ERROR, BatchDataAccessLibrary.HasInstrumentAssignedToUnitRecipe(ProjectFixture.Project, 1, 1, 0, out assigned));
        }

        /// <summary>
        /// The generic names of a unit with their tags' model names and comments, both calls, the unit's function block
        /// file closed again, and a unit not on that FCS
        /// </summary>
        [Fact]
        public void GenericNamesOfUnit()
        {
            List<GenericNameInformation> names;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetGenericNamesByUnit(ProjectFixture.Project, "FCS0101", "UNIT1", out names));
            Assert.Equal(new[] { "CHG:OPA:OPSBL:Operation A", "HEAT:UOP1:_SFCSW:Unit operation 1" },
                names.Select(n => string.Join(":", n.GenericName, n.TagName, n.ModelName, n.TagComment)));

            // The same unit read on FCS0102 yields a different generic name set than on FCS0101.
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetGenericNamesByUnitHighPERF(ProjectFixture.Project, "FCS0102", "UNIT1", out names));
            Assert.Equal(new[] { "DUP:OPC" }, names.Select(n => n.GenericName + ":" + n.TagName));
            this.fixture.AssertFilesClosed();

            // UNIT2 is not on FCS0102, and that gives ERROR_CURRENT_NODE_ERROR rather than an
            // empty list.
            Assert.Equal(Misc.ERROR_CURRENT_NODE_ERROR, BatchDataAccessLibrary.GetGenericNamesByUnit(ProjectFixture.Project, "FCS0102", "UNIT2", out names));
            Assert.Equal(Misc.ERROR_CURRENT_NODE_ERROR, BatchDataAccessLibrary.GetGenericNamesByUnitHighPERF(ProjectFixture.Project, "FCS0101", "UNIT9", out names));
        }

        /// <summary>
        /// Generic names of the unit recipe's units for unit operations and operations (the unit on two stations
        /// read once, from the first station), and of all units, the units' function block files closed again
        /// </summary>
        [Fact]
        public void GenericNameLists()
        {
            List<string> names;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetUnitOperationGenericNameList(ProjectFixture.Project, 1, 1, 1, out names));
            Assert.Equal(new[] { "COOL", "HEAT", "STIR" }, names);
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetOperationGenericNameList(ProjectFixture.Project, 1, 1, 1, out names));
            Assert.Equal(new[] { "CHG", "DRN" }, names);
            this.fixture.AssertFilesClosed();
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetAllGenericNameList(ProjectFixture.Project, out names));
            Assert.Equal(new[] { "CHG", "DRN", "WASH" }, names);
        }
    }
}
