using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Error codes, file names and fixed values of the batch data access library
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// Success
        /// </summary>
        public const uint SUCCEED = 0;

        /// <summary>
        /// Success of a wrapper interface
        /// </summary>
        public const uint SUCCEED_INTERFACE = 0;

        /// <summary>
        /// An argument is wrong
        /// </summary>
        public const uint ERROR_ARGUMENT_ERROR = 0x80000001;

        /// <summary>
        /// The batch project is not registered
        /// </summary>
        public const uint ERROR_PROJECT_NAME_ERROR = 0x80000002;

        /// <summary>
        /// A folder is not found
        /// </summary>
        public const uint ERROR_UNFOUND_DIRECTORY = 0x80000003;

        /// <summary>
        /// A file is not found
        /// </summary>
        public const uint ERROR_UNFOUND_FILE = 0x80000004;

        /// <summary>
        /// The node asked for (group, recipe, subgroup, FCS, tag) does not exist
        /// </summary>
        public const uint ERROR_CURRENT_NODE_ERROR = 0x80000005;

        /// <summary>
        /// A file or folder can not be accessed
        /// </summary>
        public const uint ERROR_FILE_ACCESS_ERROR = 0x80000006;

        /// <summary>
        /// A file can not be read
        /// </summary>
        public const uint ERROR_FILE_ERROR = 0x80000007;

        /// <summary>
        /// A file is not of the expected format
        /// </summary>
        public const uint ERROR_FILE_FORMAT_ERROR = 0x80000008;

        /// <summary>
        /// A wrapper interface failed
        /// </summary>
        public const uint ERROR_INTERFACE_ERROR = 0x80000009;

        /// <summary>
        /// A wrapper interface failed for an unknown reason
        /// </summary>
        public const uint ERROR_INTERFACE_UNKNOWN_ERROR = 0x8000000A;

        /// <summary>
        /// No SystemView project is referenced by the batch project
        /// </summary>
        public const uint ERROR_NO_REF_SYSTEMVIEW_PROJECT = 0x8000000B;

        /// <summary>
        /// A tag is defined more than once
        /// </summary>
        public const uint ERROR_DUPLICATE_DEFINE = 0x8000000C;

        /// <summary>
        /// An FDA call failed (-1)
        /// </summary>
        public const uint ERROR_FDA_FAILED = 0xFFFFFFFF;

        /// <summary>
        /// Sub folder of the recipes in a batch project
        /// </summary>
        public const string FILE_SUBPATH_OF_RECIPE = "Recipe";

        /// <summary>
        /// Sub folder of the recipe operations
        /// </summary>
        public const string FILE_SUBPATH_OF_OPERATIONS = "Operations";

        /// <summary>
        /// Folder name format of a recipe group
        /// </summary>
        public const string DIRECTORY_FORMAT_RECIPE_GROUP = "RG??";

        /// <summary>
        /// File name of a recipe header
        /// </summary>
        public const string FILE_NAME_RECIPE_HEADER = "RcpHD.edf";

        /// <summary>
        /// File name of a recipe procedure
        /// </summary>
        public const string FILE_NAME_RECIPE_PROCEDURE = "RcpPD.edf";

        /// <summary>
        /// File name of the subgroups of a recipe group
        /// </summary>
        public const string FILE_NAME_SUBGROUP = "SubGroup.txt";

        /// <summary>
        /// Extension of an EDF file
        /// </summary>
        public const string EXTENSION_NAME_EDF = ".edf";

        /// <summary>
        /// File name format of a recipe operation
        /// </summary>
        public const string FILE_NAME_FORMAT_OPERATIONS = "*.edf";

        /// <summary>
        /// File name format of a common block
        /// </summary>
        public const string FILE_NAME_FORMAT_COMMON_BLOCK = "CB{0}.edf";

        /// <summary>
        /// File name of the unit common block
        /// </summary>
        public const string FILE_NAME_UNIT_COMMON_BLOCK = "UnitCB.edf";

        /// <summary>
        /// File name of the project attribute
        /// </summary>
        public const string FILE_PROJECT_ATTRIBUTE = "Project.atr";

        /// <summary>
        /// File name of the tag reference table
        /// </summary>
        public const string FILE_SUBPATH_OF_REFTAG = "RefTag.dat";

        /// <summary>
        /// Registry key of the batch projects
        /// </summary>
        public const string REGISTERY_BATCH_PROJECT_PATH = @"SOFTWARE\Welbetor\CENTUMVP\Batch\Projects\";

        /// <summary>
        /// Registry key of the SystemView projects
        /// </summary>
        public const string REGISTERY_SYSTEMVIEW_PROJECT_PATH = @"SOFTWARE\Welbetor\CENTUMVP\SystemView\Projects\";

        /// <summary>
        /// Maximum number of recipe groups
        /// </summary>
        public const int FIXED_MAX_COUNT_RECIPE_GROUP = 99;

        /// <summary>
        /// Maximum number of recipes in a group
        /// </summary>
        public const int FIXED_MAX_COUNT_RECIPE_IN_GROUP = 9999;

        /// <summary>
        /// Maximum number of unit recipe procedures in a recipe
        /// </summary>
        public const int FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE = 16;

        /// <summary>
        /// Number of data items in a common block
        /// </summary>
        public const int COMMON_BLOCK_DATA_ITEM_NUMBER = 64;

        /// <summary>
        /// Entry method of a common block item: menu label
        /// </summary>
        public const uint COMMON_BLOCK_ENTRY_METHOD_MENULABEL = 1;

        /// <summary>
        /// Entry method of a common block item: menu data
        /// </summary>
        public const uint COMMON_BLOCK_ENTRY_METHOD_MENUDATA = 2;

        /// <summary>
        /// Entry method of a common block item: menu number
        /// </summary>
        public const uint COMMON_BLOCK_ENTRY_METHOD_MENUNUMBER = 3;

        /// <summary>
        /// Instrument category: unit
        /// </summary>
        public const uint INST_UINT = 1;

        /// <summary>
        /// Instrument category: operation
        /// </summary>
        public const uint INST_OPERATION = 2;

        /// <summary>
        /// Instrument category: unit operation
        /// </summary>
        public const uint INST_UNIT_OPERATION = 3;

        /// <summary>
        /// Initial value of a tag search condition (matches all)
        /// </summary>
        public const uint BKE_REF_COND_INIT = 0xFFFFFFFF;

        /// <summary>
        /// Ascending sort order of a tag search
        /// </summary>
        public const uint BKE_REF_ASCEND_ORDER = 1;

        /// <summary>
        /// A hyphen: no unit
        /// </summary>
        public const string SIGNAL_STRING_HYPHEN = "-";

        /// <summary>
        /// An asterisk: any train or path
        /// </summary>
        public const string SIGNAL_STRING_ASTERISK = "*";

        /// <summary>
        /// An asterisk character
        /// </summary>
        public const char SIGNAL_CHAR_ASTERISK = '*';

        /// <summary>
        /// EDF file name of a recipe header
        /// </summary>
        public const string ID_RECIPE_HEADER_FILE = "RCPHEADER";

        /// <summary>
        /// EDF editor id of a recipe header
        /// </summary>
        public const uint ID_RECIPE_HEADER_BUILDER = 0x0101;

        /// <summary>
        /// EDF file name of a recipe procedure
        /// </summary>
        public const string ID_RECIPE_PROCEDURE_FILE = "RCPPROC";

        /// <summary>
        /// EDF editor id of a recipe procedure
        /// </summary>
        public const uint ID_RECIPE_PROCEDURE_BUILDER = 0x0102;

        /// <summary>
        /// EDF file name of a function block
        /// </summary>
        public const string ID_FUNCTION_BLOCK_FILE = "FUNCBLOCK";

        /// <summary>
        /// EDF editor id of a function block
        /// </summary>
        public const uint ID_FUNCTION_BLOCK_BUILDER = 0x0201;

        /// <summary>
        /// EDF file name of a common block
        /// </summary>
        public const string ID_COMMON_BLOCK_FILE = "COMBLOCK";

        /// <summary>
        /// EDF editor id of a common block
        /// </summary>
        public const uint ID_COMMON_BLOCK_BUILDER = 0x0301;

        /// <summary>
        /// EDF file name of the unit common block
        /// </summary>
        public const string ID_UNIT_COMMON_BLOCK_FILE = "UNITCOMBLK";

        /// <summary>
        /// EDF editor id of the unit common block
        /// </summary>
        public const uint ID_UNIT_COMMON_BLOCK_BUILDER = 0x0302;

        /// <summary>
        /// Origin of UNIX time, 1970-01-01 UTC
        /// </summary>
        public static readonly DateTime UNIX_ORIGAL_TIME = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Names the calling method, with its file and line where known
        /// </summary>
        /// <returns>The source location of the caller</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetErrorSourceLocation()
        {
            StackFrame frame = new StackFrame(1, true);
            MethodBase method = frame.GetMethod();
            return string.Format("{0}.{1} ({2}:{3})", method.DeclaringType.Name, method.Name, frame.GetFileName(), frame.GetFileLineNumber());
        }
    }
}
