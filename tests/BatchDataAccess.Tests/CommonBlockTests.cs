using System.Collections.Generic;
using System.Linq;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess;
using Xunit;

namespace BatchDataAccess.Tests
{
    /// <summary>
    /// Common blocks, their data items, the unit common block and array correspondence
    /// </summary>
    [Collection("Project")]
    public class CommonBlockTests
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonBlockTests" /> class.
        /// </summary>
        /// <param name="fixture">The laid-out projects</param>
        public CommonBlockTests(ProjectFixture fixture)
        {
        }

        /// <summary>
        /// The common blocks of CommonBlock.dat, with the modified times of their files (one with modify time 0 left out) or without
        /// </summary>
        [Fact]
        public void CommonBlocks()
        {
            List<CommonBlockDefinition> blocks;
            // With modified times asked for, CBE is left out, though the listing without them at
            // 687 has it.
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommonBlocksByProject(ProjectFixture.Project, true, out blocks));
            Assert.Equal(new[] { "1:CBA:Common block A", "2:CBB:Common block B" }, blocks.Select(b => b.CommonBlockNo + ":" + b.CommonBlockNam + ":" + b.CommonBlockComment));
            Assert.All(blocks, b => Assert.Equal(ProjectFixture.ModifiedDateTime(), b.CommonBlockModifiedTime));

            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommonBlocksByProject(ProjectFixture.Project, false, out blocks));
            Assert.Equal(new[] { "CBA", "CBB", "CBE" }, blocks.Select(b => b.CommonBlockNam));
            // Without modified times every block carries Misc.UNIX_ORIGAL_TIME instead of its
            // file's time.
            Assert.All(blocks, b => Assert.Equal(Misc.UNIX_ORIGAL_TIME, b.CommonBlockModifiedTime));
            // A project without a SystemView fails even when no modified times are asked for.
            Assert.Equal(Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT, BatchDataAccessLibrary.GetCommonBlocksByProject(ProjectFixture.ProjectWithoutSystemView, false, out blocks));
        }

        /// <summary>
        /// The data items of a common block by name and by number, an item's comment and data type
        /// </summary>
        [Fact]
        public void CommonBlockItems()
        {
            List<CommonBlockItemDefinition> items;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetDataItemsByCommonBlock(ProjectFixture.Project, "CBA", out items));
            // ITM3 and ITM4 have no initial value, so an empty value is kept rather than dropped.
            Assert.Equal(new[] { "ITM1:Item one:10", "ITM2:Item two:ABC", "ITM3:Item three:", "ITM4:Item four:" },
                items.Select(i => i.ItemName + ":" + i.ItemComment + ":" + i.ItemInitialValue));
            // ITM4's raw type value 5 comes through in the listing, while the single-item lookup
            // for the same item at 754 gives a format error and Unknown.
            Assert.Equal(new[] { CommonBlockItemDataType.Parameter, CommonBlockItemDataType.ResultData, CommonBlockItemDataType.SettingValue, (CommonBlockItemDataType)5 },
                items.Select(i => i.ItemDataType).ToArray());
            // Only ITM1's array sizes are checked; they are 2 and 3.
            Assert.Equal(new ushort[] { 2, 3 }, new[] { items[0].Array1, items[0].Array2 });

            // Number 2 is CBB, the number given to it in the listing at 683.
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetDataItemsByCommonBlock(ProjectFixture.Project, 2u, out items));
            Assert.Equal(new[] { "QTY", "TEMP" }, items.Select(i => i.ItemName));

            string comment;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommentsByItems(ProjectFixture.Project, "CBB", "TEMP", out comment));
            Assert.Equal("Temperature", comment);

            CommonBlockItemDataType type;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommonBlockItemDataType(ProjectFixture.Project, "CBA", "ITM2", out type));
            Assert.Equal(CommonBlockItemDataType.ResultData, type);
        }

        /// <summary>
        /// The menus of items entered by menu label, menu data and menu number, and of an item without menu
        /// </summary>
        [Fact]
        public void CommonBlockItemMenus()
        {
            CommonBlockMenu menu;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommonBlockItemMenu(ProjectFixture.Project, "CBA", "ITM1", out menu));
            Assert.True(menu.HasMenu);
            // ITM1's menu has data but no labels, so each entry reads with an empty label.
            Assert.Equal(new[] { ":LOW", ":HIGH" }, menu.Items.Select(i => i.StrLabel + ":" + i.StrData));

            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommonBlockItemMenu(ProjectFixture.Project, "CBA", "ITM2", out menu));
            Assert.Equal(new[] { "A:1", "B:2" }, menu.Items.Select(i => i.StrLabel + ":" + i.StrData));

            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommonBlockItemMenu(ProjectFixture.Project, "CBA", "ITM3", out menu));
            // ITM3's menu has 64 entries even though only the first three are checked here.
            Assert.Equal(64, menu.Items.Length);
            // The third entry has no label but still has data 3.
            Assert.Equal(new[] { "X:1", "Y:2", ":3" }, menu.Items.Take(3).Select(i => i.StrLabel + ":" + i.StrData));

            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommonBlockItemMenu(ProjectFixture.Project, "CBA", "ITM4", out menu));
            Assert.False(menu.HasMenu);
        }

        /// <summary>
        /// An unknown common block, an item that isn't there (found nothing, no error) or of an unknown type,
        /// a file of another kind or with an FDTI section of the wrong size
        /// </summary>
        [Fact]
        public void CommonBlockItemErrors()
        {
            List<CommonBlockItemDefinition> items;
            string comment;
            CommonBlockItemDataType type;
            Assert.Equal(Misc.ERROR_UNFOUND_FILE, BatchDataAccessLibrary.GetDataItemsByCommonBlock(ProjectFixture.Project, "CBX", out items));
            // The comment lookup gives 1 for an unknown block, while the item listing at 750 gives
            // ERROR_UNFOUND_FILE.
            Assert.Equal(1u, BatchDataAccessLibrary.GetCommentsByItems(ProjectFixture.Project, "CBX", "ITM1", out comment));
            // A missing item in a known block still succeeds with an empty comment, so the return
            // code alone does not show that the item is missing.
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommentsByItems(ProjectFixture.Project, "CBA", "NONE", out comment));
            Assert.Equal(string.Empty, comment);
            Assert.Equal(Misc.ERROR_FILE_FORMAT_ERROR, BatchDataAccessLibrary.GetCommonBlockItemDataType(ProjectFixture.Project, "CBA", "ITM4", out type));
            Assert.Equal(CommonBlockItemDataType.Unknown, type);
            // Numbers 3, 4 and 9 each give a format error rather than a missing-file error.
            Assert.Equal(Misc.ERROR_FILE_FORMAT_ERROR, BatchDataAccessLibrary.GetDataItemsByCommonBlock(ProjectFixture.Project, 3u, out items));
            Assert.Equal(Misc.ERROR_FILE_FORMAT_ERROR, BatchDataAccessLibrary.GetDataItemsByCommonBlock(ProjectFixture.Project, 4u, out items));
            Assert.Equal(Misc.ERROR_FILE_FORMAT_ERROR, BatchDataAccessLibrary.GetDataItemsByCommonBlock(ProjectFixture.Project, 9u, out items));
        }

        /// <summary>
        /// The common blocks of units, operations and generic names
        /// </summary>
        [Fact]
        public void UnitCommonBlocks()
        {
            List<CommonBlockUnit> units;
            List<CommonBlockOperation> operations;
            List<CommonBlockGenericName> genericNames;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetUnitCommonBlk(ProjectFixture.Project, out units, out operations, out genericNames));
            // Empty slots in CommonNames are skipped by Names, so only the set names and their
            // order are compared.
            Assert.Equal(new[] { "UNIT1:CBA,CBB", "UNIT2:CBB" }, units.Select(u => u.UnitName + ":" + Names(u.CommonNames)));
            Assert.Equal(new[] { "OPA:CBA" }, operations.Select(o => o.OperationName + ":" + Names(o.CommonNames)));
            Assert.Equal(new[] { "CHG:CBA,CBB" }, genericNames.Select(g => g.GenericName + ":" + Names(g.CommonNames)));
        }

        /// <summary>
        /// The array correspondence of a common block
        /// </summary>
        [Fact]
        public void ArrayCorrespondence()
        {
            CommonBlockArrayCorrespondenceType array1, array2;
            Assert.Equal(Misc.SUCCEED, BatchDataAccessLibrary.GetCommonBlockArrayCorrespondenceType(ProjectFixture.Project, 1, out array1, out array2));
            Assert.Equal(new[] { (CommonBlockArrayCorrespondenceType)1, (CommonBlockArrayCorrespondenceType)2 }, new[] { array1, array2 });
            // Number 3 also fails here, as in the item listing at 756.
            Assert.Equal(Misc.ERROR_FILE_FORMAT_ERROR, BatchDataAccessLibrary.GetCommonBlockArrayCorrespondenceType(ProjectFixture.Project, 3, out array1, out array2));
        }

        /// <summary>
        /// Joins the common block names that are set
        /// </summary>
        /// <param name="commonNames">Common block names, empty where not set</param>
        /// <returns>The names set, separated by commas</returns>
        private static string Names(string[] commonNames)
        {
            // A null entry in commonNames would throw a NullReferenceException, because only empty
            // strings are treated as unset.
            return string.Join(",", commonNames.Where(n => n.Length > 0));
        }
    }
}
