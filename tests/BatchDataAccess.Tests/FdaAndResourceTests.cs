using System;
using System.IO;
using System.Linq;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess;
using Xunit;

namespace BatchDataAccess.Tests
{
    /// <summary>
    /// FDA permission, certification and log entry; module resource handle
    /// </summary>
    [Collection("Project")]
    public class FdaAndResourceTests
    {
        /// <summary>
        /// The laid-out projects
        /// </summary>
        private readonly ProjectFixture fixture;

        /// <summary>
        /// Initializes a new instance of the <see cref="FdaAndResourceTests" /> class.
        /// </summary>
        /// <param name="fixture">The laid-out projects</param>
        public FdaAndResourceTests(ProjectFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Permission and certification granted, and a log record with the unit recipe path from \Recipe\ on
        /// </summary>
        [Fact]
        public void FdaPermissionCertificationAndLogEntry()
        {
            // The log is expected in the TEMP subfolder of this folder.
            string recipePath = Path.Combine(this.fixture.Root, "FDA");
            string reason;
            Assert.Equal(Misc.SUCCEED, BatchFdaWrapper.FDACheckPermission(1, 2, ProjectFixture.Project, "RG01", recipePath));
            Assert.Equal(Misc.SUCCEED, BatchFdaWrapper.FDACertifyEngineer(1, "RcpPT01.edf", 2, ProjectFixture.Project, out reason));

            // The full path is given, but the logged record keeps only the part from \Recipe\ on.
            Assert.Equal(Misc.SUCCEED, BatchFdaWrapper.FDAEntryLogAndFiles(1, "RcpPT01.edf", 3, ProjectFixture.Project, "New temperature", "Saved",
                recipePath, @"C:\CENTUMVP\eng\BKProject\BATCH1\Recipe\RG01\RCP0001\RcpPT01.edf"));
            // Single() requires exactly one line. Every fixture has a fresh Root, and no other
            // test writes here.
            string[] record = File.ReadAllLines(Path.Combine(recipePath, "TEMP", "FDA.log")).Single().Split('\t');
            // The first tab-separated field is not compared.
            Assert.Equal(new[] { "RcpPT01.edf", "3", ProjectFixture.Project, "New temperature", "Saved", @"\Recipe\RG01\RCP0001\RcpPT01.edf" }, record.Skip(1));
        }

        /// <summary>
        /// A refused call gives ERROR_FDA_FAILED, and certification an empty reason
        /// </summary>
        [Fact]
        public void FdaRefusal()
        {
            string reason;
            // An empty project name is refused even though the group and folder exist.
            Assert.Equal(Misc.ERROR_FDA_FAILED, BatchFdaWrapper.FDACheckPermission(1, 2, string.Empty, "RG01", this.fixture.Root));
            Assert.Equal(Misc.ERROR_FDA_FAILED, BatchFdaWrapper.FDACertifyEngineer(1, "RcpPT01.edf", 2, string.Empty, out reason));
            // The out reason is the empty string, not null.
            Assert.Equal(string.Empty, reason);
        }

        /// <summary>
        /// A module file gives a handle, the same one twice; a missing one gives none
        /// </summary>
        [Fact]
        public void ModuleResourceHandle()
        {
            string module = typeof(Misc).Assembly.Location;
            IntPtr handle = CommonResourceHandler.LoadModuleResource(module);
            Assert.NotEqual(IntPtr.Zero, handle);
            // Loading the same module again must give back the very same handle.
            Assert.Equal(handle, CommonResourceHandler.LoadModuleResource(module));
            // Missing.dll is never created under Root.
            Assert.Equal(IntPtr.Zero, CommonResourceHandler.LoadModuleResource(Path.Combine(this.fixture.Root, "Missing.dll")));
        }
    }
}
