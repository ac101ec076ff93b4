using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess;
using Xunit;

namespace BatchDataAccess.Tests
{
    /// <summary>
    /// Lays out, once for all tests, the batch project BATCH1 and its SystemView project SV1 in a temporary folder,
    /// with this process's registry kept in that folder (MONO_REGISTRY_PATH).
    /// </summary>
    public sealed class ProjectFixture : IDisposable
    {
        /// <summary>
        /// The batch project
        /// </summary>
        public const string Project = "BATCH1";

        /// <summary>
        /// A batch project that refers to no SystemView project, and has no Recipe folder
        /// </summary>
        public const string ProjectWithoutSystemView = "NOSV";

        /// <summary>
        /// Modify time of every EDF file, seconds since 1970
        /// </summary>
        public const uint ModifyTime = 1700000000;

        /// <summary>
        /// Rows of the tag table: station, drawing file, tag, comment, category, model, generic names (generic=tag)
        /// </summary>
        private static readonly string[][] Tags =
        {
            new[] { "FCS0101", "DR0001.edf", "UNIT1", "Unit one", "1", "UNIT", "CHG=OPA,HEAT=UOP1" },
            new[] { "FCS0102", "DR0001.edf", "UNIT1", "Unit one", "1", "UNIT", "DUP=OPC" },
            new[] { "FCS0101", "DR0001.edf", "UNIT2", "Unit two", "1", "UNIT", "DRN=OPB,COOL=UOP2" },
            new[] { "FCS0101", "DR0001.edf", "UNIT3", "Unit three", "1", "UNIT", "CHG=OPB,STIR=UOP2" },
            new[] { "FCS0102", "DR0001.edf", "UNIT4", "Unit four", "1", "UNIT", "WASH=OPA" },
            new[] { "FCS0101", "DR0002.edf", "OPA", "Operation A", "2", "OPSBL", "" },
            new[] { "FCS0101", "DR0002.edf", "OPB", "Operation B", "2", "OPSBL", "" },
            new[] { "FCS0102", "DR0002.edf", "OPC", "Operation C", "2", "OPSBL", "" },
            new[] { "FCS0101", "DR0003.edf", "UOP1", "Unit operation 1", "3", "_SFCSW", "" },
            new[] { "FCS0101", "DR0003.edf", "UOP2", "Unit operation 2", "3", "_SFCSW", "" },
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectFixture" /> class: lays out the projects.
        /// </summary>
        public ProjectFixture()
        {
            // A fresh GUID-named folder per fixture keeps runs from meeting each other's files or
            // registry.
            this.Root = Path.Combine(Path.GetTempPath(), "BatchDataAccessTests-" + Guid.NewGuid().ToString("N"));
            this.BatchPath = Path.Combine(this.Root, Project);
            this.SystemViewPath = Path.Combine(this.Root, "SV1");
            // This is set before the first registry call below, so every key lands under Root and
            // is removed with it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(this.Root, "registry"));

            // VerAutoInc 1 gives AutoManageVersion.Auto. NOSV has no such value and gives Manual.
            SetKey(Misc.REGISTERY_BATCH_PROJECT_PATH + Project, "Path", this.BatchPath, "Comment", "Batch project one",
                "Host", "HIS0164", "RefProjectDir", this.SystemViewPath, "VerAutoInc", 1);
            // NOSV gets a folder but no Recipe folder and no RefProjectDir. The tests count on
            // both being absent.
            SetKey(Misc.REGISTERY_BATCH_PROJECT_PATH + ProjectWithoutSystemView, "Path", Directory.CreateDirectory(Path.Combine(this.Root, "NOSV")).FullName);
            SetKey(Misc.REGISTERY_SYSTEMVIEW_PROJECT_PATH + "SV1", "Path", this.SystemViewPath);

            // LaySystemView must run before LayCommonBlocks. CommonBlock.dat is written with
            // File.WriteAllLines, which needs SystemViewPath to exist already; Edf.Write creates
            // its own folders.
            this.LayRecipes(Path.Combine(this.BatchPath, Misc.FILE_SUBPATH_OF_RECIPE));
            this.LaySystemView();
            this.LayCommonBlocks();
        }

        /// <summary>
        /// Gets the temporary folder that holds everything
        /// </summary>
        public string Root { get; private set; }

        /// <summary>
        /// Gets the batch project folder
        /// </summary>
        public string BatchPath { get; private set; }

        /// <summary>
        /// Gets the SystemView project folder
        /// </summary>
        public string SystemViewPath { get; private set; }

        /// <summary>
        /// The modify time as the library gives it
        /// </summary>
        /// <returns>Local time of ModifyTime</returns>
        public static DateTime ModifiedDateTime()
        {
            // The library gives local time, so the expected value is converted the same way.
            return Misc.UNIX_ORIGAL_TIME.AddSeconds(ModifyTime).ToLocalTime();
        }

        /// <summary>
        /// Asserts that no file of the laid-out projects is left open: Mono refuses an exclusive open of a file that this process holds
        /// </summary>
        public void AssertFilesClosed()
        {
            foreach (string path in Directory.GetFiles(this.Root, "*", SearchOption.AllDirectories))
            {
                // FileShare.None throws IOException for any file the library still holds open.
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
            }
        }

        /// <summary>
        /// Deletes the temporary folder
        /// </summary>
        public void Dispose()
        {
            // This also removes the registry folder, since it lives under Root.
            Directory.Delete(this.Root, true);
        }

        /// <summary>
        /// Creates a registry key with values
        /// </summary>
        /// <param name="key">Key path under HKLM</param>
        /// <param name="namesAndValues">Name, value, name, value...</param>
        private static void SetKey(string key, params object[] namesAndValues)
        {
            using (RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(key))
            {
                for (int i = 0; i < namesAndValues.Length; i += 2)
                {
                    registryKey.SetValue((string)namesAndValues[i], namesAndValues[i + 1]);
                }
            }
        }

        /// <summary>
        /// Writes a recipe header: name and comment (MRCB), unit recipe comments (URCB), units of each unit recipe (MRUM), trains and paths (MRTN)
        /// </summary>
        /// <param name="folder">Recipe folder</param>
        /// <param name="name">Recipe name</param>
        /// <param name="units">Units of unit recipe 1, 2...</param>
        /// <param name="trainsAndPaths">Train, path, train, path...</param>
        private static void WriteRecipeHeader(string folder, string name, string[][] units, params string[] trainsAndPaths)
        {
            // Always 16 URCB records, numbered 1 to 16, with the comment at offset 8.
            byte[][] comments = Enumerable.Range(1, 16).Select(i => Edf.Record(40, 8, name + " unit recipe " + i)).ToArray();
            // Always 16 MRUM records. Unit k of a unit recipe sits at 16 + 24k: {"UNIT1","-"} puts
            // UNIT1 at 16 and "-" at 40. Unit recipes past units.Length get empty records.
            byte[][] menus = Enumerable.Range(0, 16).Select(i => Edf.Record(392, (i < units.Length)
                ? units[i].SelectMany((unit, k) => new object[] { 16 + (24 * k), unit }).ToArray() : new object[0])).ToArray();
            // One 32-byte MRTN record per pair, with the train at 0 and the path at 16. An odd
            // trailing element is dropped.
            byte[][] trains = Enumerable.Range(0, trainsAndPaths.Length / 2)
                .Select(i => Edf.Record(32, 0, trainsAndPaths[2 * i], 16, trainsAndPaths[(2 * i) + 1])).ToArray();
            // A single 512-byte MRCB record holds the name at 0 and the comment at 32.
            Edf.Write(Path.Combine(folder, Misc.FILE_NAME_RECIPE_HEADER), Misc.ID_RECIPE_HEADER_FILE, Misc.ID_RECIPE_HEADER_BUILDER, ModifyTime,
                "MRCB", 512, new[] { Edf.Record(512, 0, name, 32, name + " comment") }, "URCB", 40, comments, "MRUM", 392, menus, "MRTN", 32, trains);
        }

        /// <summary>
        /// Writes a recipe procedure file, with its operation information (OPMG) where given
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="operationSections">OPMG section, or nothing</param>
        private static void WriteProcedure(string path, params object[] operationSections)
        {
            // Without sections, the file is just a header with an empty table.
            Edf.Write(path, Misc.ID_RECIPE_PROCEDURE_FILE, Misc.ID_RECIPE_PROCEDURE_BUILDER, ModifyTime, operationSections);
        }

        /// <summary>
        /// Lays out the recipe folder: group 1 with recipes 1 to 4 in subgroups, group 2 without GroupInfo.txt, and the recipe operations
        /// </summary>
        /// <param name="recipePath">Recipe folder</param>
        private void LayRecipes(string recipePath)
        {
            string group = Path.Combine(recipePath, "RG01");
            // RG02 has no GroupInfo.txt. The group tests expect it listed with an error.
            Directory.CreateDirectory(Path.Combine(recipePath, "RG02"));
            // RCP0004 gets a procedure but never a header.
            Directory.CreateDirectory(Path.Combine(group, "RCP0004"));
            // The trains include a "T*" wildcard and an empty train name.
            WriteRecipeHeader(Path.Combine(group, "RCP0001"), "RecipeA", new[] { new[] { "UNIT1", "-" }, new[] { "UNIT2" } }, "T*", "P1", string.Empty, "P2");
            WriteRecipeHeader(Path.Combine(group, "RCP0002"), "RecipeB", new string[0][], "*", "*");
            // RCP0003 has a header but no procedure file, so its procedure path comes back empty.
            WriteRecipeHeader(Path.Combine(group, "RCP0003"), "RecipeC", new string[0][]);
            File.WriteAllLines(Path.Combine(group, "GroupInfo.txt"), new[] { "Comment=Group one", "Servers=HIS0164,HIS0165" });
            // RCP0001 and RCP0004 are not listed here, so they belong to the group root.
            File.WriteAllLines(Path.Combine(group, Misc.FILE_NAME_SUBGROUP), new[] { @"RCP0002=\A1", @"RCP0003=\A1\B2" });
            WriteProcedure(Path.Combine(group, "RCP0001", Misc.FILE_NAME_RECIPE_PROCEDURE));
            // These are unit recipe procedures 1 and 2 of RCP0001.
            WriteProcedure(Path.Combine(group, "RCP0001", "RcpPT01.edf"));
            WriteProcedure(Path.Combine(group, "RCP0001", "RcpPT02.edf"));
            WriteProcedure(Path.Combine(group, "RCP0004", Misc.FILE_NAME_RECIPE_PROCEDURE));

            string operations = Path.Combine(recipePath, Misc.FILE_SUBPATH_OF_OPERATIONS);
            // OPMG record: comment at 0, unit operation generic name at 24.
            WriteProcedure(Path.Combine(operations, "OP1.edf"), "OPMG", 32, new[] { Edf.Record(32, 0, "Operation one", 24, "UOP1") });
            WriteProcedure(Path.Combine(operations, "OP2.edf"), "OPMG", 32, new[] { Edf.Record(32, 0, "Operation two", 24, "UOP2") });
            // A recipe header dropped among the operations is a file of another kind. It is listed
            // with an error but left out of the name list.
            WriteRecipeHeader(operations, "NotAnOperation", new string[0][]);
        }

        /// <summary>
        /// Writes a common block file: data items (FDTI), menus (FCMN), array correspondence (ARRY)
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="editorId">Editor id in the header</param>
        /// <param name="itemCount">Number of FDTI records</param>
        /// <param name="items">The first FDTI records; the others are empty</param>
        /// <param name="menus">FCMN records</param>
        private static void WriteCommonBlock(string path, uint editorId, int itemCount, byte[][] items, params byte[][] menus)
        {
            // Pads to itemCount with empty 152-byte records, so the FDTI count is the only
            // difference between CB0001 and CB0004.
            byte[][] records = Enumerable.Range(0, itemCount).Select(i => (i < items.Length) ? items[i] : new byte[152]).ToArray();
            // A single ARRY record holds two ushorts, 1 at 0 and 2 at 2.
            Edf.Write(path, Misc.ID_COMMON_BLOCK_FILE, editorId, ModifyTime,
                "FDTI", 152, records, "FCMN", 2056, menus, "ARRY", 4, new[] { Edf.Record(4, 0, (ushort)1, 2, (ushort)2) });
        }

        /// <summary>
        /// Lays out the common blocks at the Windows-style paths the library builds: CommonBlock.dat, CB0001 and CB0002,
        /// CB0003 of another kind, CB0004 with 63 data items, CB0005 with modify time 0, and UnitCB.edf
        /// </summary>
        private void LayCommonBlocks()
        {
            // Tab-separated lines: number, name, comment.
            File.WriteAllLines(Path.Combine(this.SystemViewPath, "CommonBlock.dat"), new[] { "1\tCBA\tCommon block A", "2\tCBB\tCommon block B", "5\tCBE\tCommon block E" });
            // Built with backslashes, as the library builds the path, rather than with
            // Path.Combine. Where '/' is the separator, the file name then holds the backslashes
            // the library looks for.
            string folder = this.SystemViewPath + @"\Batch\COMMON_BLOCK\";
            // The four items differ in the bytes at 59 (1, 2, 0, 5) and at 143. Only the first
            // also sets the ushorts at 136 and 138.
            byte[][] items =
            {
                Edf.Record(152, 0, "ITM1", 8, "Item one", 24, "10", 59, (byte)1, 136, (ushort)2, 138, (ushort)3, 143, (byte)1),
                Edf.Record(152, 0, "ITM2", 8, "Item two", 24, "ABC", 59, (byte)2, 143, (byte)2),
                Edf.Record(152, 0, "ITM3", 8, "Item three", 59, (byte)0, 143, (byte)3),
                Edf.Record(152, 0, "ITM4", 8, "Item four", 59, (byte)5),
            };
            // CB0001 has 64 items and three FCMN records. Each FCMN record has a ushort at 0 and
            // string pairs at 8/24 and 40/56. The third record has no second string of either
            // pair.
            WriteCommonBlock(folder + "CB0001.edf", Misc.ID_COMMON_BLOCK_BUILDER, 64, items,
                Edf.Record(2056, 0, (ushort)1, 8, "LOW", 24, "L", 40, "HIGH", 56, "H"),
                Edf.Record(2056, 0, (ushort)2, 8, "A", 24, "1", 40, "B", 56, "2"),
                Edf.Record(2056, 0, (ushort)3, 8, "X", 40, "Y"));
            WriteCommonBlock(folder + "CB0002.edf", Misc.ID_COMMON_BLOCK_BUILDER, 64,
                new[] { Edf.Record(152, 0, "QTY", 8, "Quantity"), Edf.Record(152, 0, "TEMP", 8, "Temperature", 59, (byte)2) });
            // Same content as CB0001 but with the procedure editor id, so the file is of another
            // kind.
            WriteCommonBlock(folder + "CB0003.edf", Misc.ID_RECIPE_PROCEDURE_BUILDER, 64, items);
            // 63 items instead of 64.
            WriteCommonBlock(folder + "CB0004.edf", Misc.ID_COMMON_BLOCK_BUILDER, 63, items);
            // Modify time 0 and no sections at all.
            Edf.Write(folder + "CB0005.edf", Misc.ID_COMMON_BLOCK_FILE, Misc.ID_COMMON_BLOCK_BUILDER, 0);

            // UTCB maps units to common blocks: UNIT1 to CBA and CBB, UNIT2 to CBB. OPCB and GNCB
            // do the same for OPA and for the generic name CHG.
            Edf.Write(this.SystemViewPath + @"\Batch\" + Misc.FILE_NAME_UNIT_COMMON_BLOCK, Misc.ID_UNIT_COMMON_BLOCK_FILE, Misc.ID_UNIT_COMMON_BLOCK_BUILDER, ModifyTime,
                "UTCB", 144, new[] { Edf.Record(144, 0, "UNIT1", 16, "CBA", 24, "CBB"), Edf.Record(144, 0, "UNIT2", 16, "CBB") },
                "OPCB", 144, new[] { Edf.Record(144, 0, "OPA", 16, "CBA") },
                "GNCB", 136, new[] { Edf.Record(136, 0, "CHG", 8, "CBA", 16, "CBB") });
        }

        /// <summary>
        /// Lays out the SystemView project: Project.atr, the FCS folders, the tag table and function blocks, trains and paths
        /// </summary>
        private void LaySystemView()
        {
            Directory.CreateDirectory(Path.Combine(this.SystemViewPath, "HIS0164"));
            File.WriteAllText(Path.Combine(this.SystemViewPath, Misc.FILE_PROJECT_ATTRIBUTE), "SV1:SystemView project");
            // The tag table takes only the first five columns. Model and generic names go into the
            // function block files.
            File.WriteAllLines(Path.Combine(this.SystemViewPath, Misc.FILE_SUBPATH_OF_REFTAG), Tags.Select(t => string.Join("\t", t.Take(5))));
            foreach (string[] tag in Tags)
            {
                // "CHG=OPA,HEAT=UOP1" gives two GNMS records, with the generic name at 0 and the
                // tag at 16. An empty column gives no records.
                byte[][] genericNames = tag[6].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => Edf.Record(32, 0, pair.Split('=')[0], 16, pair.Split('=')[1])).ToArray();
                // The path is station\FUNCTION_BLOCK\drawing name without extension\tag.edf. UNIT1
                // is written on both FCS0101 and FCS0102, with different generic names.
                Edf.Write(Path.Combine(this.SystemViewPath, tag[0], "FUNCTION_BLOCK", Path.GetFileNameWithoutExtension(tag[1]), tag[2] + ".edf"),
                    Misc.ID_FUNCTION_BLOCK_FILE, Misc.ID_FUNCTION_BLOCK_BUILDER, ModifyTime,
                    "TAGI", 48, new[] { Edf.Record(48, 0, tag[2], 20, tag[5]) }, "GNMS", 32, genericNames);
            }

            // Tab-separated lines: number, train, path, units. "-" stands in a unit position, and
            // UNIT4,UNIT4 repeats a unit.
            File.WriteAllLines(Path.Combine(this.SystemViewPath, "TrainPath.dat"), new[]
            {
                "1\tT1\tP1\tUNIT1,UNIT3", "1\tT1\tP2\tUNIT2,UNIT1", "1\tT2\tP1\tUNIT3,UNIT2", "1\tX1\tP1\tUNIT4,-", "2\tT1\tP1\tUNIT4,UNIT4",
            });
        }
    }

    /// <summary>
    /// The tests that share the laid-out projects
    /// </summary>
    [CollectionDefinition("Project")]
    public class ProjectCollection : ICollectionFixture<ProjectFixture>
    {
    }
}
