/*
 * Reads batch recipe project data for callers that work with status codes rather than exceptions.
 * Methods with out parameters give them empty defaults on entry, then return a Misc code, often
 * logging through Logger when a step fails. Recipe-side data is found by turning the project name
 * into a folder through the registry and walking group folders (RG plus a two-digit number) and
 * recipe folders (RCP plus a four-digit number) with FileAccessor readers. Plant-side data comes
 * from the referenced SYSTEMVIEW project that GetSystemViewProjectName resolves, queried through
 * wrapper classes that need an init or open call before use and a Dispose or DBClose afterwards.
 * Public methods build on shared private helpers, such as GetInstrumentByUnitRecipeHP for a unit
 * recipe's instruments and GetGenericNamesByUnitHP for generic names. No state is kept between
 * calls; each method creates its own wrappers and readers, except that GetGenericNamesByUnitHP
 * borrows the caller's file-path wrapper.
 */
namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security;

    using Microsoft.Win32;

    using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper;
    using Welbetor.IA.iPCS.Platform.Infra.Common;

    /// <summary>
    /// Batch Data Access Library
    /// </summary>
    public static class BatchDataAccessLibrary
    {
        /// <summary>
        /// Check whether the specified batch project exists.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <returns>Error Code.</returns>
        public static uint IsProjectExist(string recipeProjectName)
        {
            // Existence here means the registry gives a directory for the name and that directory
            // holds the recipe subfolder Misc.FILE_SUBPATH_OF_RECIPE; no file inside it is opened
            // or checked. An unknown name and a key without a string Path value both come back as
            // an empty or null directory and map to ERROR_PROJECT_NAME_ERROR, while a registered
            // project whose recipe subfolder is gone gives ERROR_UNFOUND_DIRECTORY.
            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);

            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);

            if (!Directory.Exists(recipeProjectPath))
            {
                return Misc.ERROR_UNFOUND_DIRECTORY;
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Check whether the specified batch project exists.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <returns>Error Code.</returns>
        public static uint IsSystemViewProjectExist(string recipeProjectName)
        {
            // Only the bool result decides the outcome. It is false both when the recipe project
            // can't be read through CBKERcpUtilWrapper and when no registry entry matches its
            // reference, so both cases report ERROR_NO_REF_SYSTEMVIEW_PROJECT. Unlike most other
            // callers, this method doesn't also require the returned name and path to be
            // non-empty.
            string systemViewProjectName;
            string systemViewProjectPath;
            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);
            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get the information of the specified batch project.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="projectInformation">Project information</param>
        /// <returns>Error Code.</returns>
        public static uint GetProjectInformation(string recipeProjectName, out RecipeProjectInformation projectInformation)
        {
            // The out value is created before the wrapper call, so a caller gets a non-null object
            // even on failure, with its fields at their defaults. The wrapper's own code is logged
            // and replaced by ERROR_INTERFACE_UNKNOWN_ERROR; the wrapper's success value is
            // Misc.SUCCEED_INTERFACE, which the code keeps apart from this library's Misc.SUCCEED.
            projectInformation = new RecipeProjectInformation();

            BKERcpProjectDetail info = new BKERcpProjectDetail();

            uint ret = CBKERcpUtilWrapper.GetProjectInfo(recipeProjectName, ref info);

            if (ret != Misc.SUCCEED_INTERFACE)
            {
                Logger.SetLog(LogType.ERROR, ret, Misc.GetErrorSourceLocation(), "CBKERcpUtilWrapper.GetProjectInfo() error!");
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // ProjectName echoes the caller's argument rather than a value read back.
            // RefProjectDirectory is where GetSystemViewProjectName later reads the project
            // attribute file, so an empty value here means no SYSTEMVIEW project can be resolved
            // for this project.
            projectInformation.ProjectName = recipeProjectName;
            projectInformation.Comment = info.Comment;
            projectInformation.Directory = info.ProjectDir;
            projectInformation.DatabaseComputerName = info.ProjectHost;
            projectInformation.RefProjectDirectory = info.RefProjectDir;
            // Any positive VerAutoInc counts as automatic version management; zero or less gives
            // Manual. For example, a detail with VerAutoInc 1 gives Auto, and 0 gives Manual.
            projectInformation.Status = (info.VerAutoInc > 0) ? AutoManageVersion.Auto : AutoManageVersion.Manual;

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all recipe groups in the specified batch project.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="groupInformations">For gettting recipe groups informations.</param>
        /// <returns>Error Code.</returns>
        public static uint GetRecipeGroupsByProject(string recipeProjectName, out List<RecipeGroupInformation> groupInformations)
        {
            // Groups are found from folder names on disk rather than from a list in a file, so the
            // result holds only groups whose folder exists under the recipe subfolder.
            groupInformations = new List<RecipeGroupInformation>();

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);

            // A missing recipe subfolder is reported as ERROR_CURRENT_NODE_ERROR here, while
            // IsProjectExist reports the same situation as ERROR_UNFOUND_DIRECTORY; callers
            // comparing codes must expect the one that matches the method they call.
            if (!Directory.Exists(recipeProjectPath))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("Project {0} is not exist!", recipeProjectName));
                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            string[] folders = null;
            try
            {
                // Only the top level is searched, with the group-folder pattern from Misc. Access
                // denial and I/O failure are told apart in the return code, and in both cases the
                // list stays empty. Entries follow whatever order GetDirectories gives; nothing
                // sorts them afterwards.
                folders = Directory.GetDirectories(recipeProjectPath, Misc.DIRECTORY_FORMAT_RECIPE_GROUP, SearchOption.TopDirectoryOnly);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }
            catch (IOException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                return Misc.ERROR_UNFOUND_DIRECTORY;
            }

            foreach (string folderPath in folders)
            {
                int groupNumber = 0;
                DirectoryInfo dInfo = null;

                try
                {
                    // A SecurityException for one folder skips only that folder; the loop goes on
                    // with the rest.
                    dInfo = new DirectoryInfo(folderPath);
                }
                catch (SecurityException ex)
                {
                    Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                    continue;
                }

                string numberStr = string.Empty;
                if (null != dInfo)
                {
                    // The group number is the folder name after its first two characters, matching
                    // the RG prefix other methods use when they build a group path with the
                    // two-digit format. For example, RG05 gives 05 and then 5.
                    numberStr = dInfo.Name.Substring(2);
                }

                bool ret = int.TryParse(numberStr, out groupNumber);

                // Folders whose suffix isn't an integer or lies outside 1 to
                // Misc.FIXED_MAX_COUNT_RECIPE_GROUP are left out silently, with no log and no
                // entry. For example, a suffix of 00 parses to 0 and is dropped.
                if (ret && (0 < groupNumber && groupNumber <= Misc.FIXED_MAX_COUNT_RECIPE_GROUP))
                {
                    // Reads the recipe group information from file.
                    BKERcpGroupDetail rcpGroupInfo = new BKERcpGroupDetail();
                    // Group details come from the recipe utility wrapper, which is given the whole
                    // folder path rather than the project name and number.
                    uint retInterface = CBKERcpUtilWrapper.GetRecipeGroupInfo(folderPath, ref rcpGroupInfo);

                    if (Misc.SUCCEED_INTERFACE == retInterface)
                    {
                        RecipeGroupInformation rcpGroupInformation = new RecipeGroupInformation();
                        rcpGroupInformation.GroupNumber = (uint)groupNumber;
                        rcpGroupInformation.Comment = rcpGroupInfo.Comment;
                        // Only the first two entries of ServerArray are used, each falling back to
                        // an empty string when the array is shorter. An array of one server sets
                        // Server1 and leaves Server2 empty; entries past the second are ignored.
                        rcpGroupInformation.LoadDestinationServer1 = (rcpGroupInfo.ServerArray.Length >= 1) ? rcpGroupInfo.ServerArray[0] : "";
                        rcpGroupInformation.LoadDestinationServer2 = (rcpGroupInfo.ServerArray.Length >= 2) ? rcpGroupInfo.ServerArray[1] : "";
                        rcpGroupInformation.HasError = Misc.SUCCEED;
                        groupInformations.Add(rcpGroupInformation);
                    }
                    else
                    {
                        // A group whose details can't be read still appears, with only its number
                        // and HasError set to ERROR_INTERFACE_ERROR. The method's own return stays
                        // SUCCEED, so per-group failures must be read from each entry.
                        RecipeGroupInformation rcpGroupInformation = new RecipeGroupInformation();
                        rcpGroupInformation.GroupNumber = (uint)groupNumber;
                        rcpGroupInformation.HasError = Misc.ERROR_INTERFACE_ERROR;
                        groupInformations.Add(rcpGroupInformation);
                    }
                }
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get recipes and sub-groups with the specified group and path.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeGroupNumber">Recipe Group No.</param>
        /// <param name="subgroupPath">Sub-Group full path: /01/A1/B2 or / when contains all.</param>
        /// <param name="recipes">For gettting recipes under the subgroup.</param>
        /// <param name="subgroups">For gettting subgroups under the subgroup.</param>
        /// <returns>Error Code.</returns>
        public static uint GetRecipesAndSubgroupsByPath(string recipeProjectName, uint recipeGroupNumber, string subgroupPath,
                                                        out List<RecipeInformation> recipes, out List<SubgroupInformation> subgroups)
        {
            // Both output lists are created up front so callers get empty, non-null lists on every
            // failure path.
            recipes = new List<RecipeInformation>();
            subgroups = new List<SubgroupInformation>();

            // A null path is rejected, but an empty string is passed on to SubgroupInformation and
            // the analyser as it is.
            if (null == subgroupPath)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Subgroup path is null!");
                return Misc.ERROR_ARGUMENT_ERROR;
            }

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            // The subgroup descriptor is built from the raw path string before any folder checks;
            // per the parameter notes, the path takes forms like /01/A1/B2, or / for everything in
            // the group.
            SubgroupInformation subgroupInformation = new SubgroupInformation(subgroupPath);
            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            // Group folders are named RG plus the number formatted with at least two digits, so
            // group 3 becomes RG03 and group 12 becomes RG12. No range check is made here; an
            // out-of-range number just leads to a folder that isn't found and
            // ERROR_CURRENT_NODE_ERROR.
            string groupPath = Path.Combine(recipeProjectPath, string.Format("RG{0}", recipeGroupNumber.ToString("00")));

            if (!Directory.Exists(groupPath))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("Folder {0} is not exist!", groupPath));
                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            SubgroupAnalyser analyser = new SubgroupAnalyser();
            uint ret = Misc.SUCCEED;

            // The analyser must be initialized on the group folder before AnalyzeSubgroup runs.
            // Any non-SUCCEED code from either step is passed back unchanged; since the lists go
            // in by ref, their content after a failure depends on the analyser.
            ret = analyser.Initialize(groupPath);
            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            ret = analyser.AnalyzeSubgroup(subgroupInformation, ref recipes, ref subgroups);
            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get recipe procedure information by specifying the group and recipe.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeGroupNumber">Recipe Group No.</param>
        /// <param name="recipeNumber">Recipe No.</param>
        /// <param name="recipeProcedureInformations">For Returning recipe procedure information</param>
        /// <returns>Error Code.</returns>
        public static uint GetRecipeProcedureByRecipe(string recipeProjectName, uint recipeGroupNumber, uint recipeNumber,
                                                      out RecipeProcedureInformation recipeProcedureInformations)
        {
            // The out value is created first so a caller gets an object even when the method
            // returns early with an error.
            recipeProcedureInformations = new RecipeProcedureInformation();

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            string groupPath = Path.Combine(recipeProjectPath, string.Format("RG{0}", recipeGroupNumber.ToString("00")));
            // The recipe folder is RCP plus the number in at least four digits inside the group
            // folder, so group 2 and recipe 15 give RG02 and then RCP0015. Procedure and header
            // file names come from Misc constants and both sit in that recipe folder.
            string recipeFolderPath = Path.Combine(groupPath, string.Format("RCP{0}", recipeNumber.ToString("0000")));
            string recipeProcedureFilePath = Path.Combine(recipeFolderPath, Misc.FILE_NAME_RECIPE_PROCEDURE);
            string recipeHeaderFilePath = Path.Combine(recipeFolderPath, Misc.FILE_NAME_RECIPE_HEADER);

            if (!Directory.Exists(recipeFolderPath))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("Folder {0} is not exist.", recipeFolderPath));
                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            // A recipe folder without a procedure file isn't an error: the result has empty name,
            // path and comment, Misc.UNIX_ORIGAL_TIME as its time and HasError SUCCEED. Callers
            // can tell this case apart by the empty FilePath.
            if (!File.Exists(recipeProcedureFilePath))
            {
                recipeProcedureInformations.Name = string.Empty;
                recipeProcedureInformations.FilePath = string.Empty;
                recipeProcedureInformations.Comment = string.Empty;
                recipeProcedureInformations.ModifiedDateTime = Misc.UNIX_ORIGAL_TIME;
                recipeProcedureInformations.HasError = Misc.SUCCEED;
                return Misc.SUCCEED;
            }

            // From here HasError starts as ERROR_FILE_ERROR and is only replaced at the end, so
            // every early return below leaves the entry marked as failed while FilePath already
            // names the procedure file.
            recipeProcedureInformations.FilePath = recipeProcedureFilePath;
            recipeProcedureInformations.HasError = Misc.ERROR_FILE_ERROR;

            // The header supplies the name and comment, so a procedure file without a header
            // returns ERROR_UNFOUND_FILE even though the procedure file itself exists.
            if (!File.Exists(recipeHeaderFilePath))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "No Recipe Header is Found!");
                return Misc.ERROR_UNFOUND_FILE;
            }

            uint ret = Misc.SUCCEED;
            FileAccessor recipeProcedureFile = new FileAccessor(recipeProcedureFilePath);
            FileAccessor recipeHeaderFile = new FileAccessor(recipeHeaderFilePath);

            // Open failure is checked before format, so the format checks only run when both files
            // opened. The two files are checked together; either one failing stops the method, and
            // both readers are closed before returning.
            if (recipeHeaderFile.IsInvalid || recipeProcedureFile.IsInvalid)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "File open error!");
                ret = Misc.ERROR_FILE_ACCESS_ERROR;
            }
            else if (!recipeHeaderFile.IsRecipeHeader() || !recipeProcedureFile.IsRecipeProcedure())
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "File format error!");
                ret = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            if (ret != Misc.SUCCEED)
            {
                recipeHeaderFile.Close();
                recipeProcedureFile.Close();
                return ret;
            }

            bool ret2 = true;
            // The &= operator on bool doesn't short-circuit, so both reads run even if the first
            // fails, and the result is true only when both succeed. A failed read only sets
            // HasError to ERROR_FILE_ERROR; the method still returns SUCCEED with whatever the out
            // fields received.
            ret2 &= recipeProcedureFile.GetModifyTime(out recipeProcedureInformations.ModifiedDateTime);
            ret2 &= recipeHeaderFile.GetRecipeNameAndComment(out recipeProcedureInformations.Name, out recipeProcedureInformations.Comment);

            recipeProcedureInformations.HasError = ret2 ? Misc.SUCCEED : Misc.ERROR_FILE_ERROR;

            recipeProcedureFile.Close();
            recipeHeaderFile.Close();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all unit recipe procedures by specifying the group and recipe.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeGroupNumber">Recipe Group No.</param>
        /// <param name="recipeNumber">Recipe No.</param>
        /// <param name="unitRecipeInformations">For returning all unit recipe procedures</param>
        /// <returns>Error Code.</returns>
        public static uint GetUnitRecipeProceduresByRecipe(string recipeProjectName, uint recipeGroupNumber, uint recipeNumber,
                                                           out List<UnitRecipeProcedureInformation> unitRecipeInformations)
        {
            // The list is created first so callers get an empty, non-null list on every failure
            // path.
            unitRecipeInformations = new List<UnitRecipeProcedureInformation>();

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            string groupPath = Path.Combine(recipeProjectPath, string.Format("RG{0}", recipeGroupNumber.ToString("00")));
            string recipeFolderPath = Path.Combine(groupPath, string.Format("RCP{0}", recipeNumber.ToString("0000")));
            string recipeHeadFile = Path.Combine(recipeFolderPath, Misc.FILE_NAME_RECIPE_HEADER);

            if (!Directory.Exists(recipeFolderPath))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("Folder {0} is not exist.", recipeFolderPath));
                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            string[] comments = null;
            string recipeName;
            string recipeComment;
            // The header supplies the recipe name and the per-unit-recipe comments. It is fully
            // read and closed before any unit recipe file is opened, and each of those is closed
            // before the next, so at most one reader is open at a time.
            FileAccessor recipeHeadFileReader = new FileAccessor(recipeHeadFile);
            if (recipeHeadFileReader.IsInvalid)
            {
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }

            if (!recipeHeadFileReader.IsRecipeHeader())
            {
                recipeHeadFileReader.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            // The header must yield exactly Misc.FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE comments,
            // one per unit recipe slot; any other count is treated as a format error. The || chain
            // stops at the first failing read, so the recipe name is only read after the comments
            // were. That fixed length bounds the later comments[number - 1] lookup.
            if (!recipeHeadFileReader.GetUnitRecipeComment(out comments) ||
                !recipeHeadFileReader.GetRecipeNameAndComment(out recipeName, out recipeComment) ||
                comments == null || Misc.FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE != comments.Length)
            {
                recipeHeadFileReader.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            recipeHeadFileReader.Close();

            string[] files = null;

            try
            {
                // Unit recipe procedure files are found by the RcpPT??.edf pattern at the top of
                // the recipe folder. Enumeration exceptions are logged and leave files null, which
                // the check below turns into ERROR_FILE_ACCESS_ERROR with an empty list.
                files = Directory.GetFiles(recipeFolderPath, "RcpPT??.edf", SearchOption.TopDirectoryOnly);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }
            catch (IOException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }

            if (null == files)
            {
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }

            foreach (string filePath in files)
            {
                // Every unit recipe entry carries the recipe's name from the header, not a name of
                // its own, and starts marked ERROR_FILE_ERROR until all the reads below succeed.
                UnitRecipeProcedureInformation rcpInformation = new UnitRecipeProcedureInformation();
                rcpInformation.Name = recipeName;
                rcpInformation.FilePath = filePath;
                rcpInformation.HasError = Misc.ERROR_FILE_ERROR;

                uint ret = Misc.SUCCEED;
                FileAccessor file = new FileAccessor(filePath);

                if (file.IsInvalid)
                {
                    ret = Misc.ERROR_FILE_ACCESS_ERROR;
                }
                else if (!file.IsRecipeProcedure())
                {
                    ret = Misc.ERROR_FILE_FORMAT_ERROR;
                }

                // A file that can't be opened or isn't a recipe procedure is still listed, with
                // its path and the failed marker, so the output has one entry per matching file.
                if (ret != Misc.SUCCEED)
                {
                    Logger.SetLog(LogType.ERROR, ret, Misc.GetErrorSourceLocation(), "Unit Recipe format error : " + filePath);
                    file.Close();
                    unitRecipeInformations.Add(rcpInformation);
                    continue;
                }

                bool ret2 = true;

                string fileName = Path.GetFileNameWithoutExtension(filePath);
                // The unit recipe number is the text after the first five characters of the file
                // name without extension, matching the RcpPT prefix. For example, RcpPT03.edf
                // gives 03, so number 3, and its comment is comments[2]. A number of 0 or above
                // the comment count leaves the comment empty and the entry marked failed. The
                // modify-time read still runs after a bad number, since &= doesn't short-circuit.
                ret2 &= uint.TryParse(fileName.Substring(5), out rcpInformation.UnitRecipeNumber) &&
                        rcpInformation.UnitRecipeNumber > 0 && rcpInformation.UnitRecipeNumber <= comments.Length;
                rcpInformation.Comment = ret2 ? comments[rcpInformation.UnitRecipeNumber - 1] : string.Empty;
                ret2 &= file.GetModifyTime(out rcpInformation.ModifiedDateTime);
                rcpInformation.HasError = !ret2 ? Misc.ERROR_FILE_ERROR : Misc.SUCCEED;
                file.Close();
                unitRecipeInformations.Add(rcpInformation);
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get equipment requirement instruments(tages) by unit recipe procedure.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeGroupNumber">Recipe Group No.</param>
        /// <param name="recipeNumber">Recipe No.</param>
        /// <param name="unitRecipeNumber">Unit Recipe No.</param>
        /// <param name="instrumentInformations">For returning instrument informations</param>
        /// <returns>Error Code.</returns>
        public static uint GetInstrumentByUnitRecipe(string recipeProjectName, uint recipeGroupNumber, uint recipeNumber,
                                                     uint unitRecipeNumber, out List<TagInformation> instrumentInformations)
        {
            // Instruments are gathered in three stages: names from the recipe header and train
            // paths, tag rows of type Misc.INST_UINT matching those names, then one function block
            // lookup per row for model name and comment. Every non-SUCCEED code from the first two
            // stages is returned as it is.
            instrumentInformations = new List<TagInformation>();

            List<string> tagNames = null;
            uint ret = GetInstrumentByUnitRecipeHP(
                recipeProjectName,
                recipeGroupNumber,
                recipeNumber,
                unitRecipeNumber,
                out tagNames);

            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            // Get tag information
            List<BKETagTblInfo> tagInfos = null;
            ret = GetTagInfosByNames(recipeProjectName, tagNames, Misc.INST_UINT, out tagInfos);
            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            // Get szstem view path
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;
            // The SYSTEMVIEW project is resolved here as well because the file-path wrapper needs
            // the project name for InitProject.
            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            CBKEFilePathWrapper filePathWrapper = new CBKEFilePathWrapper();
            if (Misc.SUCCEED_INTERFACE != filePathWrapper.InitProject(systemViewProjectName))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEFilePathWrapper.InitProject() failed : " + systemViewProjectName);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Format instrument information
            foreach (string tag in tagNames)
            {
                // Lookup is by exact tag name over every station, so one name can match several
                // rows. A name with no row still gets an entry holding only TagName, so callers
                // see names from the recipe that the tag table lacks.
                List<BKETagTblInfo> tmpTagInfos = tagInfos.FindAll(
                    delegate(BKETagTblInfo t)
                    {
                        return (t.strTagName == tag);
                    });
                if (null == tmpTagInfos || tmpTagInfos.Count == 0)
                {
                    TagInformation information = new TagInformation();
                    information.TagName = tag;
                    instrumentInformations.Add(information);
                    continue;
                }

                // Each matching row yields its own entry. When a name matches more than one row,
                // every one of those entries is marked ERROR_DUPLICATE_DEFINE, replacing whatever
                // GetTagInfo set; with a single row the entry keeps GetTagInfo's HasError.
                // GetTagInfo's return code isn't read because its outcome is already in
                // info.HasError.
                foreach (BKETagTblInfo tagInfo in tmpTagInfos)
                {
                    TagInformation info;
                    GetTagInfo(filePathWrapper, tagInfo, out info);
                    info.HasError = (tmpTagInfos.Count > 1) ? Misc.ERROR_DUPLICATE_DEFINE : info.HasError;
                    instrumentInformations.Add(info);
                }
            }

            // The wrapper is released only after the loop, because GetTagInfo uses it for every
            // row.
            filePathWrapper.Dispose();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get generic names for the specified fcs and unit.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="fcsName">Fcs name.</param>
        /// <param name="unitName">Unit Recipe No.</param>
        /// <param name="genericNameInformations">For returning generic name informations.</param>
        /// <returns>Error Code.</returns>
        public static uint GetGenericNamesByUnit(string recipeProjectName, string fcsName, string unitName,
                                                 out List<GenericNameInformation> genericNameInformations)
        {
            // Generic names for one unit come from the unit's function block file; each name pair
            // is then matched against operation and unit-operation tags across all stations to add
            // model name and comment.
            genericNameInformations = new List<GenericNameInformation>();

            // Get szstem view path
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;
            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            // Create wrapper
            CBKEFilePathWrapper filePathWrapper = new CBKEFilePathWrapper();
            if (Misc.SUCCEED_INTERFACE != filePathWrapper.InitProject(systemViewProjectName))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEFilePathWrapper.InitProject() failed : " + systemViewProjectName);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            CBKEEdaRefTagWrapper refTagWrapper = new CBKEEdaRefTagWrapper();
            // The ref-tag database is opened from the SYSTEMVIEW project path joined with
            // Misc.FILE_SUBPATH_OF_REFTAG. From here on, each failure path releases the file-path
            // wrapper and closes the database before returning.
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.DBOpen(Path.Combine(systemViewProjectPath, Misc.FILE_SUBPATH_OF_REFTAG), 0, 1))
            {
                filePathWrapper.Dispose();
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEEdaRefTagWrapper.DBOpen() failed : " + systemViewProjectPath);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Get unit tag information
            BKETagTblInfo[] retTagInfos = null;
            // The station and unit name must identify exactly one tag row; zero rows and several
            // rows are both rejected as ERROR_CURRENT_NODE_ERROR.
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.TagTblList(fcsName, "", unitName, "", "", ref retTagInfos) ||
                null == retTagInfos || retTagInfos.Length != 1)
            {
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(),
                    string.Format("CBKEEdaRefTagWrapper.TagTblList() failed. Station :{0}, Name :{1}", fcsName, unitName));

                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            // Get unit genric names
            string filePath = string.Empty;
            // The block file is located from the station, the tag's file name without its
            // extension and the tag name. Failures to locate, open or recognise the file are all
            // returned as ERROR_INTERFACE_UNKNOWN_ERROR; the more specific code goes only to the
            // log.
            uint nRet = filePathWrapper.GetFCSBlockPathByName(retTagInfos[0].strStatinName, Path.GetFileNameWithoutExtension(retTagInfos[0].strFileName), retTagInfos[0].strTagName, ref filePath);
            if (nRet != Misc.SUCCEED_INTERFACE)
            {
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), " CBKEFilePathWrapper.GetFCSBlockPathByName() failed");
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            FileAccessor file = new FileAccessor(filePath);
            nRet = Misc.SUCCEED;
            if (file.IsInvalid)
            {
                nRet = Misc.ERROR_FILE_ACCESS_ERROR;
            }
            else if (!file.IsFunctionBlock())
            {
                nRet = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            if (Misc.SUCCEED != nRet)
            {
                file.Close();
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), "Instrument file error : " + filePath);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            List<GenericNamePair> genericPairs = new List<GenericNamePair>();
            if (!file.GetUnitInstrumentGenericNames(out genericPairs) || null == genericPairs)
            {
                file.Close();
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            file.Close();

            // Operation and unit-operation tags across every station are merged into one list,
            // operation tags first, so a lookup by name finds an operation tag before a
            // unit-operation tag of the same name. Both lists must load; if either is null the
            // method fails with ERROR_INTERFACE_ERROR.
            List<BKETagTblInfo> operationAndUnitOpTagInfos = new List<BKETagTblInfo>();
            BKETagTblInfo[] operationTagInfos = GetTagInfoByType(refTagWrapper, string.Empty, Misc.INST_OPERATION);
            BKETagTblInfo[] unitOpTagInfos = GetTagInfoByType(refTagWrapper, string.Empty, Misc.INST_UNIT_OPERATION);

            if (null == operationTagInfos || null == unitOpTagInfos)
            {
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                return Misc.ERROR_INTERFACE_ERROR;
            }

            operationAndUnitOpTagInfos.AddRange(operationTagInfos);
            operationAndUnitOpTagInfos.AddRange(unitOpTagInfos);

            // Out put
            foreach (GenericNamePair genericPair in genericPairs)
            {
                // A pair is reported only if both names are set and its tag name appears in the
                // merged list; pairs matching no tag are dropped without logging. Find returns the
                // first match, so with repeated names only one row is used. Model name and comment
                // come from GetTagInfo and stay at their defaults if that lookup failed.
                if (!string.IsNullOrEmpty(genericPair.OperationGenericName) && !string.IsNullOrEmpty(genericPair.TagName))
                {
                    BKETagTblInfo info = operationAndUnitOpTagInfos.Find(i => i.strTagName == genericPair.TagName);
                    if (null != info)
                    {
                        TagInformation ti;
                        GetTagInfo(filePathWrapper, info, out ti);
                        GenericNameInformation gni = new GenericNameInformation();
                        gni.TagName = genericPair.TagName;
                        gni.GenericName = genericPair.OperationGenericName;
                        gni.ModelName = ti.ModelName;
                        gni.TagComment = ti.TagComment;
                        gni.HasError = Misc.SUCCEED;
                        genericNameInformations.Add(gni);
                    }
                }
            }

            filePathWrapper.Dispose();
            refTagWrapper.DBClose();
            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get recipe-operations by project
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="operationInformations">For returning operation informations</param>
        /// <returns>Error Code.</returns>
        public static uint GetRecipeOperationsByProject(string recipeProjectName, out List<RecipeOperationInformation> operationInformations)
        {
            // Recipe operations are files in the operations subfolder of the recipe subfolder, one
            // entry per file matching Misc.FILE_NAME_FORMAT_OPERATIONS.
            operationInformations = new List<RecipeOperationInformation>();

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            string recipeOperationsFolder = Path.Combine(recipeProjectPath, Misc.FILE_SUBPATH_OF_OPERATIONS);

            // A project directory that is registered but missing on disk gives
            // ERROR_CURRENT_NODE_ERROR.
            if (!Directory.Exists(recipeProjectDir))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("Folder {0} is not exist.", recipeProjectDir));
                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            // When the project directory exists but has no operations folder, the result is an
            // empty list with SUCCEED, so an empty result doesn't imply an error.
            if (!Directory.Exists(recipeOperationsFolder) && Directory.Exists(recipeProjectDir))
            {
                return Misc.SUCCEED;
            }

            string[] files = null;

            try
            {
                files = Directory.GetFiles(recipeOperationsFolder, Misc.FILE_NAME_FORMAT_OPERATIONS, SearchOption.TopDirectoryOnly);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }
            catch (IOException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }

            foreach (string fPath in files)
            {
                RecipeOperationInformation rcpOPInformation = new RecipeOperationInformation();
                // Name is the file name without extension. Each entry starts marked
                // ERROR_FILE_ERROR; files that fail to open or aren't recipe procedures are still
                // listed with that marker, and files that open have it cleared only when both the
                // operation info and the modify time are read.
                rcpOPInformation.Name = Path.GetFileNameWithoutExtension(fPath);
                rcpOPInformation.FilePath = fPath;
                rcpOPInformation.HasError = Misc.ERROR_FILE_ERROR;

                uint ret = Misc.SUCCEED;
                FileAccessor file = new FileAccessor(fPath);

                if (file.IsInvalid)
                {
                    ret = Misc.ERROR_FILE_ACCESS_ERROR;
                }
                else if (!file.IsRecipeProcedure())
                {
                    ret = Misc.ERROR_FILE_FORMAT_ERROR;
                }

                if (ret != Misc.SUCCEED)
                {
                    file.Close();
                    operationInformations.Add(rcpOPInformation);
                    continue;
                }

                bool ret2 = true;
                ret2 &= file.GetOperationInfo(out rcpOPInformation.UnitOperationGenericName, out rcpOPInformation.Comment);
                ret2 &= file.GetModifyTime(out rcpOPInformation.ModifiedDateTime);
                rcpOPInformation.HasError = !ret2 ? Misc.ERROR_FILE_ERROR : Misc.SUCCEED;
                file.Close();
                operationInformations.Add(rcpOPInformation);
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get fcs name list by project.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="fcsInformations">For returning operation informations</param>
        /// <returns>Error Code.</returns>
        public static uint GetFcsListByProject(string recipeProjectName, out List<FcsInformation> fcsInformations)
        {
            // FCS names come straight from the system-object wrapper for the resolved SYSTEMVIEW
            // project; every name gets HasError SUCCEED and no file is opened per station.
            fcsInformations = new List<FcsInformation>();
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;

            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            string[] fcsNames = null;
            CBKEEdaSysObjWrapper sysObjWrapper = new CBKEEdaSysObjWrapper();

            uint nRet = Misc.SUCCEED_INTERFACE;
            // Init must succeed before FCSList is called. The wrapper is disposed on each of the
            // three exits, and a null name array from a successful call is treated as a failure.
            nRet = sysObjWrapper.Init(systemViewProjectName);
            if (nRet != Misc.SUCCEED_INTERFACE)
            {
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), "CBKEEdaSysObjWrapper.Init() failed.");
                sysObjWrapper.Dispose();
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            nRet = sysObjWrapper.FCSList(ref fcsNames);
            if (nRet != Misc.SUCCEED_INTERFACE || null == fcsNames)
            {
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), "CBKEEdaSysObjWrapper.FCSList() failed.");
                sysObjWrapper.Dispose();
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            foreach (string fcsName in fcsNames)
            {
                FcsInformation fcsInformation = new FcsInformation();
                fcsInformation.Name = fcsName;
                fcsInformation.HasError = Misc.SUCCEED;
                fcsInformations.Add(fcsInformation);
            }

            sysObjWrapper.Dispose();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all operations of fcs.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="fcsName">Fcs name of which has operations.</param>
        /// <param name="operationTagInforatmions">For returning operation informations</param>
        /// <returns>Error Code.</returns>
        public static uint GetOperationsByFcs(string recipeProjectName, string fcsName, out List<TagInformation> operationTagInforatmions)
        {
            // The FCS name must first be found by exact, case-sensitive match in the station list;
            // a missing station and a failed station lookup both give ERROR_CURRENT_NODE_ERROR, so
            // callers can't tell them apart by code.
            operationTagInforatmions = new List<TagInformation>();
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;

            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            bool bfound = false;
            if (Misc.SUCCEED != CheckFcsExist(systemViewProjectName, fcsName, out bfound) || !bfound)
            {
                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            CBKEFilePathWrapper filePathWrpper = new CBKEFilePathWrapper();
            if (Misc.SUCCEED_INTERFACE != filePathWrpper.InitProject(systemViewProjectName))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEFilePathWrapper.InitProject() failed : " + systemViewProjectName);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            CBKEEdaRefTagWrapper refTagWrapper = new CBKEEdaRefTagWrapper();
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.DBOpen(Path.Combine(systemViewProjectPath, Misc.FILE_SUBPATH_OF_REFTAG), 0, 1))
            {
                filePathWrpper.Dispose();
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEEdaRefTagWrapper.DBOpen() failed : " + systemViewProjectPath);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Only operation tags of that station are listed, sorted by tag name ascending. A null
            // result is an interface failure; an empty array gives SUCCEED with no entries.
            BKETagTblInfo[] tagInfos = GetTagInfoByType(refTagWrapper, fcsName, Misc.INST_OPERATION);

            if (null == tagInfos)
            {
                filePathWrpper.Dispose();
                refTagWrapper.DBClose();
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(),
                    string.Format("Get tag information failed. FCS: {0}, Type:{1}", fcsName, Misc.INST_OPERATION.ToString()));
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Each tag is resolved to its function block for model name; per-tag failures stay in
            // that entry's HasError and don't stop the loop.
            foreach (BKETagTblInfo tagInfo in tagInfos)
            {
                TagInformation information;
                GetTagInfo(filePathWrpper, tagInfo, out information);
                operationTagInforatmions.Add(information);
            }

            filePathWrpper.Dispose();
            refTagWrapper.DBClose();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Check whether an instrument is assigned to the unit recipe.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeGroupNumber">Recipe Group No.</param>
        /// <param name="recipeNumber">Recipe No.</param>
        /// <param name="unitRecipeNumber">Unit Recipe No.</param>
        /// <param name="hasDefinedInst">If the unit recipe has defined any instrument(ture) or not(false).</param>
        /// <returns>Error Code.</returns>
        public static uint HasInstrumentAssignedToUnitRecipe(string recipeProjectName, uint recipeGroupNumber, uint recipeNumber,
                                                    uint unitRecipeNumber, out bool hasDefinedInst)
        {
            // Group, recipe and unit recipe numbers start at 1 and are capped by the Misc fixed
            // maxima; a zero or over-limit value, or an empty project name, returns
            // ERROR_ARGUMENT_ERROR before any registry or file access.
            hasDefinedInst = false;

            if (string.IsNullOrEmpty(recipeProjectName) || 0 == recipeGroupNumber || recipeGroupNumber > Misc.FIXED_MAX_COUNT_RECIPE_GROUP ||
                0 == recipeNumber || recipeNumber > Misc.FIXED_MAX_COUNT_RECIPE_IN_GROUP ||
                0 == unitRecipeNumber || unitRecipeNumber > Misc.FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE)
            {
                return Misc.ERROR_ARGUMENT_ERROR;
            }

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            string groupPath = Path.Combine(recipeProjectPath, string.Format("RG{0}", recipeGroupNumber.ToString("00")));
            string recipeFolderPath = Path.Combine(groupPath, string.Format("RCP{0}", recipeNumber.ToString("0000")));
            string recipeHeadFile = Path.Combine(recipeFolderPath, Misc.FILE_NAME_RECIPE_HEADER);

            uint ret = Misc.SUCCEED;
            // The header file is opened directly, without first checking that the recipe folder
            // exists; an invalid reader returns ERROR_FILE_ACCESS_ERROR.
            FileAccessor recipeHeadFileReader = new FileAccessor(recipeHeadFile);

            if (recipeHeadFileReader.IsInvalid)
            {
                ret = Misc.ERROR_FILE_ACCESS_ERROR;
            }
            else if (!recipeHeadFileReader.IsRecipeHeader())
            {
                ret = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            if (ret != Misc.SUCCEED)
            {
                recipeHeadFileReader.Close();
                return ret;
            }

            string[] equipementRequirements = null;
            List<TrainPathPair> trainPaths = null;

            // Both the unit's equipment requirements and the train paths are read before the error
            // is acted on, so a header missing both logs two messages but returns a single
            // ERROR_FILE_FORMAT_ERROR. The reader is closed once, after both reads.
            if (!recipeHeadFileReader.GetUnitInstruments(unitRecipeNumber, out equipementRequirements) || null == equipementRequirements)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Get Equipement Requirement(Unit) failed : " + recipeHeadFile);
                ret = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            if (!recipeHeadFileReader.GetTrainPath(out trainPaths) || null == trainPaths)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Get Equipement Requirement(Train-Path) failed : " + recipeHeadFile);
                ret = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            recipeHeadFileReader.Close();

            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            // Any non-empty equipment requirement is enough and returns true at once. Unlike
            // GetInstrumentByUnitRecipeHP, entries equal to Misc.SIGNAL_STRING_HYPHEN aren't
            // skipped here, so such an entry also counts.
            foreach (string inst in equipementRequirements)
            {
                if (!string.IsNullOrEmpty(inst))
                {
                    hasDefinedInst = true;
                    return Misc.SUCCEED;
                }
            }

            // With no equipment requirement, a train path row counts only if both its train and
            // path names are set; a row with just one of them doesn't make the result true. The
            // return is SUCCEED either way; the answer is in hasDefinedInst.
            foreach (TrainPathPair trainPath in trainPaths)
            {
                if (!string.IsNullOrEmpty(trainPath.PathName) && !string.IsNullOrEmpty(trainPath.TrainName))
                {
                    hasDefinedInst = true;
                    break;
                }
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all operation names in operation tags
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="operations">All operation type tag in systemview</param>
        /// <returns>Error Code.</returns>
        public static uint GetOperationNameList(string recipeProjectName, out List<string> operations)
        {
            // Names come from every operation-type tag across all stations, in the ascending
            // tag-name order set in GetTagInfoByType. The same name defined on two stations
            // appears twice, since nothing removes repeats here.
            operations = new List<string>();
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;

            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            // Create wrapper
            CBKEEdaRefTagWrapper refTagWrapper = new CBKEEdaRefTagWrapper();
            // Only the ref-tag database is needed here; no file-path wrapper is created and no
            // function block file is read. A failed open returns without logging.
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.DBOpen(Path.Combine(systemViewProjectPath, Misc.FILE_SUBPATH_OF_REFTAG), 0, 1))
            {
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Get operation type tags
            BKETagTblInfo[] tagInfos = GetTagInfoByType(refTagWrapper, string.Empty, Misc.INST_OPERATION);
            if (null == tagInfos)
            {
                refTagWrapper.DBClose();
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Out put
            foreach (BKETagTblInfo tagInfo in tagInfos)
            {
                operations.Add(tagInfo.strTagName);
            }

            refTagWrapper.DBClose();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all generic name
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeGroupNumber">Recipe Group No.</param>
        /// <param name="recipeNumber">Recipe No.</param>
        /// <param name="unitRecipeNumber">Unit Recipe No.</param>
        /// <param name="genericNames">All generic name of specified unit recipe</param>
        /// <returns>Error Code.</returns>
        public static uint GetUnitOperationGenericNameList(string recipeProjectName, uint recipeGroupNumber, uint recipeNumber,
                                     uint unitRecipeNumber, out List<string> genericNames)
        {
            // The result is the sorted, distinct set of generic names whose pair points at a
            // unit-operation tag, collected from the unit tags that apply to the given unit
            // recipe.
            genericNames = new List<string>();
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;

            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            CBKEFilePathWrapper filePathWrapper = new CBKEFilePathWrapper();
            if (Misc.SUCCEED_INTERFACE != filePathWrapper.InitProject(systemViewProjectName))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEFilePathWrapper.InitProject() failed : " + systemViewProjectName);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Create wrapper
            CBKEEdaRefTagWrapper refTagWrapper = new CBKEEdaRefTagWrapper();
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.DBOpen(Path.Combine(systemViewProjectPath, Misc.FILE_SUBPATH_OF_REFTAG), 0, 1))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEEdaRefTagWrapper.DBOpen() failed. Project path is : " + systemViewProjectPath);
                filePathWrapper.Dispose();
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Get all unit tags
            List<string> allUnitNames = new List<string>();
            // allUnitNames holds the distinct names of all unit-operation tags across stations; it
            // becomes the filter GetGenericNamesByUnitHP uses to keep only pairs whose tag name is
            // one of them.
            BKETagTblInfo[] tagInfos = GetTagInfoByType(refTagWrapper, string.Empty, Misc.INST_UNIT_OPERATION);
            if (null == tagInfos)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(),
                    string.Format("Get tag information failed. FCS: {0}, Type:{1}", string.Empty, Misc.INST_UNIT_OPERATION.ToString()));
                refTagWrapper.Dispose();
                filePathWrapper.Dispose();
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }
            foreach (BKETagTblInfo tagInfo in tagInfos)
            {
                if (!allUnitNames.Contains(tagInfo.strTagName))
                {
                    allUnitNames.Add(tagInfo.strTagName);
                }
            }

            // Out put
            bool hasDefinedInst;
            // Which unit tags to scan depends on whether the unit recipe has any instrument
            // assigned. If it has, only the units named by the recipe header and its train paths
            // are used; if not, every tag of type Misc.INST_UINT in the project is scanned, so an
            // unassigned unit recipe yields the generic names of all units.
            uint retInst = HasInstrumentAssignedToUnitRecipe(recipeProjectName, recipeGroupNumber, recipeNumber, unitRecipeNumber, out hasDefinedInst);
            if (retInst != Misc.SUCCEED)
            {
                filePathWrapper.Dispose();
                refTagWrapper.Dispose();
                return retInst;
            }

            List<BKETagTblInfo> unitTagInfos = null;
            if (hasDefinedInst)
            {
                List<string> unitNames;
                retInst = GetInstrumentByUnitRecipeHP(recipeProjectName, recipeGroupNumber, recipeNumber, unitRecipeNumber, out unitNames);
                if (retInst == Misc.SUCCEED)
                {
                    retInst = GetTagInfosByNames(recipeProjectName, unitNames, Misc.INST_UINT, out unitTagInfos);
                }
            }
            else
            {
                BKETagTblInfo[] allUnitTags = GetTagInfoByType(refTagWrapper, string.Empty, Misc.INST_UINT);
                if (null == allUnitTags)
                {
                    retInst = Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
                }
                else
                {
                    unitTagInfos = new List<BKETagTblInfo>(allUnitTags);
                }
            }

            // The ref-tag wrapper is released before the per-unit loop; from here only the
            // file-path wrapper is needed, which GetGenericNamesByUnitHP borrows for each unit.
            refTagWrapper.Dispose();

            if (retInst != Misc.SUCCEED)
            {
                filePathWrapper.Dispose();
                return retInst;
            }
            // Rows sharing a tag name on different stations are reduced to one, so each unit
            // name's block file is read once.
            unitTagInfos = RemoveDuplexNameTags(unitTagInfos);

            foreach (BKETagTblInfo unitTag in unitTagInfos)
            {
                List<GenericNameInformation> genericNameInfos = null;
                // A unit whose block file can't be located, opened or read is logged and skipped;
                // its failure doesn't change the method's SUCCEED result.
                retInst = GetGenericNamesByUnitHP(recipeProjectName, filePathWrapper, allUnitNames, unitTag, out genericNameInfos);
                if (retInst != Misc.SUCCEED || null == genericNameInfos)
                {
                    Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Get Generic Names Failed. Tag name is : " + unitTag.strTagName);
                    continue;
                }

                foreach (GenericNameInformation gni in genericNameInfos)
                {
                    if (!genericNames.Contains(gni.GenericName))
                    {
                        genericNames.Add(gni.GenericName);
                    }
                }
            }

            // The distinct names are sorted with the default string comparer before return, so
            // output order doesn't follow tag order.
            genericNames.Sort();

            filePathWrapper.Dispose();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all generic name
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeGroupNumber">Recipe Group No.</param>
        /// <param name="recipeNumber">Recipe No.</param>
        /// <param name="unitRecipeNumber">Unit Recipe No.</param>
        /// <param name="genericNames">All generic name for the specified unit recipe</param>
        /// <returns>Error Code.</returns>
        public static uint GetOperationGenericNameList(string recipeProjectName, uint recipeGroupNumber, uint recipeNumber,
                                    uint unitRecipeNumber, out List<string> genericNames)
        {
            // Unlike GetUnitOperationGenericNameList, this method uses only the units assigned to
            // the unit recipe, and filters pairs by operation tag names instead of unit-operation
            // tag names.
            genericNames = new List<string>();

            List<string> unitNames;
            uint ret = GetInstrumentByUnitRecipeHP(
                recipeProjectName,
                recipeGroupNumber,
                recipeNumber,
                unitRecipeNumber,
                out unitNames);
            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            // Get tag information
            List<BKETagTblInfo> unitTagInfos;
            ret = GetTagInfosByNames(recipeProjectName, unitNames, Misc.INST_UINT, out unitTagInfos);
            if (ret != Misc.SUCCEED)
            {
                return ret;
            }
            // Duplicate unit rows are reduced before the SYSTEMVIEW project is resolved. If the
            // unit recipe resolves to no instrument names, unitTagInfos is empty and, provided the
            // later steps succeed, the result is an empty list with SUCCEED.
            unitTagInfos = RemoveDuplexNameTags(unitTagInfos);

            // Get szstem view path
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;
            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            CBKEFilePathWrapper filePathWrapper = new CBKEFilePathWrapper();
            if (Misc.SUCCEED_INTERFACE != filePathWrapper.InitProject(systemViewProjectName))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEFilePathWrapper.InitProject() failed : " + systemViewProjectName);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            List<string> allOperationNames;
            // If operation names can't be read, the filter becomes an empty list rather than an
            // error; then no pair passes GetGenericNamesByUnitHP's filter and the method returns
            // SUCCEED with no generic names.
            if (Misc.SUCCEED != GetOperationNameList(recipeProjectName, out allOperationNames) || null == allOperationNames)
            {
                allOperationNames = new List<string>();
            }

            foreach (BKETagTblInfo unitTag in unitTagInfos)
            {
                List<GenericNameInformation> genericNameInfos = null;
                ret = GetGenericNamesByUnitHP(recipeProjectName, filePathWrapper, allOperationNames, unitTag, out genericNameInfos);
                if (ret != Misc.SUCCEED || null == genericNameInfos)
                {
                    Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Get Generic Names Failed. Tag name is : " + unitTag.strTagName);
                    continue;
                }

                foreach (GenericNameInformation gni in genericNameInfos)
                {
                    if (!genericNames.Contains(gni.GenericName))
                    {
                        genericNames.Add(gni.GenericName);
                    }
                }
            }

            genericNames.Sort();
            filePathWrapper.Dispose();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all operation names in recipe operation
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeOperations">All defined operations in recipe project Operations folder</param>
        /// <returns>Error Code.</returns>
        public static uint GetRecipeOperationNameList(string recipeProjectName, out List<string> recipeOperations)
        {
            // Returns just the names of operation files that pass the recipe procedure format
            // check; files that fail it are left out rather than listed with an error as
            // GetRecipeOperationsByProject does.
            recipeOperations = new List<string>();
            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            // Here a missing project directory gives ERROR_UNFOUND_DIRECTORY, while
            // GetRecipeOperationsByProject reports the same case as ERROR_CURRENT_NODE_ERROR.
            if (!Directory.Exists(recipeProjectDir))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "No project folder is found : " + recipeProjectDir);
                return Misc.ERROR_UNFOUND_DIRECTORY;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            string recipeOperationsFolder = Path.Combine(recipeProjectPath, Misc.FILE_SUBPATH_OF_OPERATIONS);

            if (!Directory.Exists(recipeOperationsFolder) && Directory.Exists(recipeProjectDir))
            {
                return Misc.SUCCEED;
            }

            string[] files = null;

            try
            {
                // Enumeration exceptions are logged and leave files null, which the check below
                // turns into ERROR_FILE_ACCESS_ERROR.
                files = Directory.GetFiles(recipeOperationsFolder, Misc.FILE_NAME_FORMAT_OPERATIONS, SearchOption.TopDirectoryOnly);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }
            catch (IOException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }

            if (null == files)
            {
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }

            foreach (string file in files)
            {
                FileAccessor fileAccesssor = new FileAccessor(file);
                // Each file is opened only for the format check and closed right after; the listed
                // name is the file name without extension.
                if (fileAccesssor.IsRecipeProcedure())
                {
                    recipeOperations.Add(Path.GetFileNameWithoutExtension(file));
                }

                fileAccesssor.Close();
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all unit operation instruments(tages)
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="unitOperations">All unit operation instruments(tages) in system view.</param>
        /// <returns>Error Code.</returns>
        public static uint GetUnitOperationInstrumentList(string recipeProjectName, out List<string> unitOperations)
        {
            // Lists every unit-operation tag name across stations in ascending order, without
            // removing names repeated on several stations.
            unitOperations = new List<string>();
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;

            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            CBKEEdaRefTagWrapper refTagWrapper = new CBKEEdaRefTagWrapper();
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.DBOpen(Path.Combine(systemViewProjectPath, Misc.FILE_SUBPATH_OF_REFTAG), 0, 1))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEEdaRefTagWrapper.DBOpen() failed. Project path is : " + systemViewProjectPath);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            BKETagTblInfo[] tagInfos = GetTagInfoByType(refTagWrapper, string.Empty, Misc.INST_UNIT_OPERATION);
            if (null == tagInfos)
            {
                refTagWrapper.DBClose();
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            foreach (BKETagTblInfo tagInfo in tagInfos)
            {
                unitOperations.Add(tagInfo.strTagName);
            }

            refTagWrapper.DBClose();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get recipe operation information by recipe operation name
        /// </summary>
        /// <param name="recipeProjectName">recipeProjectName</param>
        /// <param name="recipeOperationName">Batch project name.</param>
        /// <param name="information">Recipe operation information</param>
        /// <returns>Error Code.</returns>
        public static uint GetRecipeOperationInformation(string recipeProjectName, string recipeOperationName, out RecipeOperationInformation information)
        {
            // The operation file path is the given name plus Misc.EXTENSION_NAME_EDF inside the
            // operations folder, so the name must be passed without extension, as the listing
            // methods return it.
            information = new RecipeOperationInformation();

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            string recipeOperationsFolder = Path.Combine(recipeProjectPath, Misc.FILE_SUBPATH_OF_OPERATIONS);
            string recipeOperationFile = Path.Combine(recipeOperationsFolder, recipeOperationName + Misc.EXTENSION_NAME_EDF);

            if (!File.Exists(recipeOperationFile))
            {
                return Misc.ERROR_UNFOUND_FILE;
            }

            FileAccessor file = new FileAccessor(recipeOperationFile);

            if (file.IsInvalid)
            {
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }

            if (!file.IsRecipeProcedure())
            {
                file.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            // Only UnitOperationGenericName and Comment are filled; Name, FilePath and
            // ModifiedDateTime keep their defaults, unlike the entries
            // GetRecipeOperationsByProject builds. A failed read returns ERROR_FILE_ACCESS_ERROR
            // even though the file opened.
            bool ret = file.GetOperationInfo(out information.UnitOperationGenericName, out information.Comment);

            file.Close();

            if (!ret)
            {
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all generic name
        /// </summary>
        /// <param name="recipeProjectName">recipeProjectName</param>
        /// <param name="genericList">Generic list in system view</param>
        /// <returns>Error Code.</returns>
        public static uint GetAllGenericNameList(string recipeProjectName, out List<string> genericList)
        {
            // Collects, sorted and without repeats, the generic names of every unit in the
            // SYSTEMVIEW project whose pairs point at an operation tag; no recipe is involved.
            genericList = new List<string>();
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;

            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            // Create wrapper
            CBKEEdaRefTagWrapper refTagWrapper = new CBKEEdaRefTagWrapper();
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.DBOpen(Path.Combine(systemViewProjectPath, Misc.FILE_SUBPATH_OF_REFTAG), 0, 1))
            {
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Get all unit tags
            BKETagTblInfo[] tagInfos = GetTagInfoByType(refTagWrapper, string.Empty, Misc.INST_UINT);
            // The database is closed as soon as the unit rows are read, before they are checked
            // for null, since nothing later in this method uses it.
            refTagWrapper.DBClose();

            if (null == tagInfos)
            {
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            List<BKETagTblInfo> unitTagInfos = new List<BKETagTblInfo>(tagInfos);
            // Unit rows sharing a name across stations are reduced to one before any block file is
            // read.
            List<BKETagTblInfo> formattedUnitTags = RemoveDuplexNameTags(unitTagInfos);

            CBKEFilePathWrapper filePathWrpper = new CBKEFilePathWrapper();
            if (Misc.SUCCEED_INTERFACE != filePathWrpper.InitProject(systemViewProjectName))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEFilePathWrapper.InitProject() failed : " + systemViewProjectName);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Get all operation names
            List<string> opList;
            // GetOperationNameList opens the ref-tag database again on its own. If it fails, an
            // empty filter is used, every pair is rejected, and the result is an empty list with
            // SUCCEED.
            if (Misc.SUCCEED != GetOperationNameList(recipeProjectName, out opList) || null == opList)
            {
                opList = new List<string>();
            }

            foreach (BKETagTblInfo t in formattedUnitTags)
            {
                List<GenericNameInformation> genericInfos = null;
                // Per-unit failures are logged and skipped, so one unreadable block file doesn't
                // stop the rest.
                uint ret = GetGenericNamesByUnitHP(recipeProjectName, filePathWrpper, opList, t, out genericInfos);
                if (ret != Misc.SUCCEED || null == genericInfos)
                {
                    Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Get Generic Names Failed. Tag name is : " + t.strTagName);
                    continue;
                }

                foreach (GenericNameInformation gni in genericInfos)
                {
                    if (!genericList.Contains(gni.GenericName))
                    {
                        genericList.Add(gni.GenericName);
                    }
                }
            }

            filePathWrpper.Dispose();

            genericList.Sort();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get common blocks in SystemView projects and modified time. 
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="isNeedModifiedTime">If the lastmodify time already info is needed.</param>
        /// <param name="commonBlocks">For returning common blocksinformations.</param>
        /// <returns>Error Code.</returns>
        public static uint GetCommonBlocksByProject(string recipeProjectName, bool isNeedModifiedTime,
                                                    out List<CommonBlockDefinition> commonBlocks)
        {
            // Common block definitions come from the process-management wrapper, initialized with
            // both the SYSTEMVIEW name and path. It is released right after the name list is read,
            // before any block file is opened.
            commonBlocks = new List<CommonBlockDefinition>();
            string systemViewProjectName;
            string systemViewProjectPath;

            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);
            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            CBKEBatchEpaPrcMngWrapper epaPrcMngWrapper = new CBKEBatchEpaPrcMngWrapper();
            uint ret = epaPrcMngWrapper.Initialize(systemViewProjectName, systemViewProjectPath);
            if (ret != Misc.SUCCEED_INTERFACE)
            {
                Logger.SetLog(LogType.ERROR, ret, Misc.GetErrorSourceLocation(), "CBKEBatchEpaPrcMngWrapper.Initialize() error!");
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Get common block informations in prc data base of system view.
            BKECommonBlockNameInfo[] retInfo = null;
            ret = epaPrcMngWrapper.CommonBlockNameList(ref retInfo);
            if (ret != Misc.SUCCEED_INTERFACE)
            {
                epaPrcMngWrapper.Dispose();
                Logger.SetLog(LogType.ERROR, ret, Misc.GetErrorSourceLocation(), "CBKEBatchEpaPrcMngWrapper.CommonBlockNameList() error!");
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            epaPrcMngWrapper.Dispose();

            // With isNeedModifiedTime, each block's file is opened to read its time. The file name
            // is Misc.FILE_NAME_FORMAT_COMMON_BLOCK with the block's file number in at least four
            // digits, so file number 7 fills in 0007, under the Batch\COMMON_BLOCK folder of the
            // SYSTEMVIEW project.
            if (isNeedModifiedTime)
            {
                foreach (BKECommonBlockNameInfo cbi in retInfo)
                {
                    string edfFileName = string.Format(Misc.FILE_NAME_FORMAT_COMMON_BLOCK, cbi.nFileNumber.ToString("0000"));
                    string edfFilePath = systemViewProjectPath + @"\Batch\COMMON_BLOCK\" + edfFileName;

                    FileAccessor file = new FileAccessor(edfFilePath);
                    // A file that fails the common block format check stops the whole call with
                    // ERROR_FILE_FORMAT_ERROR, and blocks already added stay in the out list. A
                    // failed time read only logs and skips that block, so with times requested the
                    // list can be shorter than the wrapper's list.
                    if (!file.IsCommonBlock())
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    DateTime lastModifyTime;
                    bool bRet3 = file.GetModifyTime(out lastModifyTime);
                    file.Close();
                    if (!bRet3)
                    {
                        Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("File({0}) error!!", edfFilePath));
                        continue;
                    }

                    CommonBlockDefinition cbDef = new CommonBlockDefinition(cbi, lastModifyTime);
                    commonBlocks.Add(cbDef);
                }
            }
            else
            {
                // Without times, every block from the wrapper is returned and no file is touched.
                foreach (BKECommonBlockNameInfo cbi in retInfo)
                {
                    CommonBlockDefinition cbDef = new CommonBlockDefinition(cbi);
                    commonBlocks.Add(cbDef);
                }
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get common block items by common blockname.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="commonBlockName">Common block name of which want to get all data items.</param>
        /// <param name="commonBlockItems">For returning common block items.</param>
        /// <returns>Error Code.</returns>
        public static uint GetDataItemsByCommonBlock(string recipeProjectName, string commonBlockName,
                                                     out List<CommonBlockItemDefinition> commonBlockItems)
        {
            // The block is found by name in the project's block list, read without times, and its
            // file is then built from the block number. The first block whose name matches
            // exactly, case-sensitive, is used and the loop stops there.
            commonBlockItems = new List<CommonBlockItemDefinition>();

            string systemViewProjectName;
            string systemViewProjectPath;
            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);
            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            List<CommonBlockDefinition> commonBlocks = null;
            // Any failure of the block list is reported as ERROR_FILE_ACCESS_ERROR whatever its
            // cause; GetCommentsByItems and the methods after it pass that code through instead.
            uint ret = GetCommonBlocksByProject(recipeProjectName, false, out commonBlocks);
            if (ret != Misc.SUCCEED)
            {
                return Misc.ERROR_FILE_ACCESS_ERROR;
            }

            bool bfound = false;
            foreach (CommonBlockDefinition cb in commonBlocks)
            {
                // find the common block name,get common block file
                if (cb.CommonBlockNam.Equals(commonBlockName))
                {
                    bfound = true;
                    string edfFileName = string.Format(Misc.FILE_NAME_FORMAT_COMMON_BLOCK, cb.CommonBlockNo.ToString("0000"));
                    string edfFilePath = systemViewProjectPath + @"\Batch\COMMON_BLOCK\" + edfFileName;

                    FileAccessor file = new FileAccessor(edfFilePath);
                    if (!file.IsCommonBlock())
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    bRet = file.GetCommonBlockItems(ref commonBlockItems);
                    if (!bRet)
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    file.Close();

                    break;
                }
            }

            // A name that matches no block returns ERROR_UNFOUND_FILE with an empty item list.
            return bfound ? Misc.SUCCEED : Misc.ERROR_UNFOUND_FILE;
        }

        /// <summary>
        /// Get common block items by common blockNO.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="commonBlockNumber">Common block DEFINITION NO of  which to get all data items.</param>
        /// <param name="commonBlockItems">Return common block items.</param>
        /// <returns>Error Code.</returns>
        public static uint GetDataItemsByCommonBlock(string recipeProjectName, uint commonBlockNumber,
                                                     out List<CommonBlockItemDefinition> commonBlockItems)
        {
            // Goes straight to the file built from the given number in at least four digits; there
            // is no check that the number appears in the project's block list, only that the file
            // passes IsCommonBlock.
            commonBlockItems = new List<CommonBlockItemDefinition>();

            string systemViewProjectName;
            string systemViewProjectPath;
            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);
            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            // get common block file
            string edfFileName = string.Format(Misc.FILE_NAME_FORMAT_COMMON_BLOCK, commonBlockNumber.ToString("0000"));
            string edfFilePath = systemViewProjectPath + @"\Batch\COMMON_BLOCK\" + edfFileName;

            FileAccessor file = new FileAccessor(edfFilePath);
            if (!file.IsCommonBlock())
            {
                file.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            bRet = file.GetCommonBlockItems(ref commonBlockItems);
            if (!bRet)
            {
                file.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            file.Close();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get comment for item by common block name and item name.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="commonBlockName">Common block name.</param>
        /// <param name="itemName">Data item name.</param>
        /// <param name="comment">Retuen comment for items.</param>
        /// <returns>Error Code.</returns>
        public static uint GetCommentsByItems(string recipeProjectName, string commonBlockName, string itemName, out string comment)
        {
            // Uses the same name lookup as GetDataItemsByCommonBlock and then asks the block file
            // for one item's comment; a block-list failure is passed back with its own code.
            comment = string.Empty;

            string systemViewProjectName;
            string systemViewProjectPath;
            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);
            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            List<CommonBlockDefinition> commonBlocks = null;
            uint ret = GetCommonBlocksByProject(recipeProjectName, false, out commonBlocks);
            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            bool bfound = false;
            foreach (CommonBlockDefinition cb in commonBlocks)
            {
                // find the common block name,get common block file
                if (cb.CommonBlockNam.Equals(commonBlockName))
                {
                    bfound = true;
                    string edfFileName = string.Format(Misc.FILE_NAME_FORMAT_COMMON_BLOCK, cb.CommonBlockNo.ToString("0000"));
                    string edfFilePath = systemViewProjectPath + @"\Batch\COMMON_BLOCK\" + edfFileName;

                    FileAccessor file = new FileAccessor(edfFilePath);
                    if (!file.IsCommonBlock())
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    // A missing item and an unreadable file both come back as
                    // ERROR_FILE_FORMAT_ERROR, since only the reader's bool is available here.
                    bRet = file.GetCommenBlockItemComment(itemName, ref comment);
                    if (!bRet)
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    file.Close();

                    break;
                }
            }

            // bfound chooses between SUCCEED and the literal value 1 when no block name matches;
            // comment then stays empty.
            return bfound ? Misc.SUCCEED : 1;
        }

        /// <summary>
        /// Get menu item for value type(ENGR/ARRAY) by common block name and item name.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="commonBlockName">Common block name.</param>
        /// <param name="itemName">Data item name.</param>
        /// <param name="menu">Menu item.</param>
        /// <returns>Error Code.</returns>
        public static uint GetCommonBlockItemMenu(string recipeProjectName, string commonBlockName, string itemName, out CommonBlockMenu menu)
        {
            // The out menu starts as a new CommonBlockMenu, so callers get an object even when the
            // block or item isn't found.
            menu = new CommonBlockMenu();

            string systemViewProjectName;
            string systemViewProjectPath;
            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);
            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            List<CommonBlockDefinition> commonBlocks = null;
            uint ret = GetCommonBlocksByProject(recipeProjectName, false, out commonBlocks);
            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            bool bfound = false;
            foreach (CommonBlockDefinition cb in commonBlocks)
            {
                // find the common block name,get common block file
                if (cb.CommonBlockNam.Equals(commonBlockName))
                {
                    bfound = true;
                    string edfFileName = string.Format(Misc.FILE_NAME_FORMAT_COMMON_BLOCK, cb.CommonBlockNo.ToString("0000"));
                    string edfFilePath = systemViewProjectPath + @"\Batch\COMMON_BLOCK\" + edfFileName;

                    FileAccessor file = new FileAccessor(edfFilePath);
                    if (!file.IsCommonBlock())
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    // The reader fills the menu by reference for the named item; per the summary,
                    // this applies to ENGR and ARRAY value types.
                    bRet = file.GetCommonBlockMenu(itemName, ref menu);
                    if (!bRet)
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    file.Close();

                    break;
                }
            }

            // As in GetCommentsByItems, a name matching no block returns the literal 1 and the
            // menu stays as created.
            return bfound ? Misc.SUCCEED : 1;
        }

        /// <summary>
        /// Get data type for item by common block name and item name.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="commonBlockName">Common block name.</param>
        /// <param name="itemName">Data item name.</param>
        /// <param name="type">Returen value.</param>
        /// <returns>Error Code.</returns>
        public static uint GetCommonBlockItemDataType(string recipeProjectName, string commonBlockName, string itemName, out CommonBlockItemDataType type)
        {
            // The type starts as Unknown and changes only if the matching block's file reports a
            // type for the item.
            type = CommonBlockItemDataType.Unknown;

            string systemViewProjectName;
            string systemViewProjectPath;
            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);

            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            List<CommonBlockDefinition> commonBlocks = null;
            uint ret = GetCommonBlocksByProject(recipeProjectName, false, out commonBlocks);
            if (ret != Misc.SUCCEED)
            {
                return ret;
            }

            bool bfound = false;

            foreach (CommonBlockDefinition cb in commonBlocks)
            {
                if (cb.CommonBlockNam.Equals(commonBlockName))
                {
                    bfound = true;
                    string edfFileName = string.Format(Misc.FILE_NAME_FORMAT_COMMON_BLOCK, cb.CommonBlockNo.ToString("0000"));
                    string edfFilePath = systemViewProjectPath + @"\Batch\COMMON_BLOCK\" + edfFileName;

                    FileAccessor file = new FileAccessor(edfFilePath);
                    if (!file.IsCommonBlock())
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    bRet = file.GetCommonBlockItemDataType(itemName, ref type);
                    if (!bRet)
                    {
                        file.Close();
                        return Misc.ERROR_FILE_FORMAT_ERROR;
                    }

                    file.Close();

                    break;
                }
            }

            // With no matching block, the type stays Unknown and the return value is the literal
            // 1.
            return bfound ? Misc.SUCCEED : 1;
        }

        /// <summary>
        /// Get common block of unit, operation and generic name from unit common block file.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="commonBlockUnitList">Unit common block</param>
        /// <param name="commonBlockOperationList">Operation common block</param>
        /// <param name="commonBlockGenericNameList">Generic name list of operation</param>
        /// <returns>Error Code.</returns>
        public static uint GetUnitCommonBlk(string recipeProjectName, out List<CommonBlockUnit> commonBlockUnitList,
                                            out List<CommonBlockOperation> commonBlockOperationList,
                                            out List<CommonBlockGenericName> commonBlockGenericNameList)
        {
            // All three lists come from one unit common block file,
            // Misc.FILE_NAME_UNIT_COMMON_BLOCK in the SYSTEMVIEW project's Batch folder, and are
            // filled together by a single reader call.
            commonBlockUnitList = new List<CommonBlockUnit>();
            commonBlockOperationList = new List<CommonBlockOperation>();
            commonBlockGenericNameList = new List<CommonBlockGenericName>();

            string systemViewProjectName;
            string systemViewProjectPath;
            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);

            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            string unitFilePath = systemViewProjectPath + @"\Batch\" + Misc.FILE_NAME_UNIT_COMMON_BLOCK;

            FileAccessor file = new FileAccessor(unitFilePath);

            if (!file.IsUnitCommonBlk())
            {
                file.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            // The lists go in by reference, so after a failed read their content depends on the
            // reader; the method then returns ERROR_FILE_FORMAT_ERROR.
            bRet = file.GetUnitCommonBlk(ref commonBlockUnitList,
                                         ref commonBlockOperationList,
                                         ref commonBlockGenericNameList);
            if (!bRet)
            {
                file.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            file.Close();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get array-array item names correspondence type by common block number
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="commonBlockNumber">common block number</param>
        /// <param name="array1Type">Return 1st correspondence of 2 arrays</param>
        /// <param name="array2Type">Return 2nd correspondence of 2 arrays</param>
        /// <returns>Error Code.</returns>
        public static uint GetCommonBlockArrayCorrespondenceType(string recipeProjectName, uint commonBlockNumber,
                                                                 out CommonBlockArrayCorrespondenceType array1Type, out CommonBlockArrayCorrespondenceType array2Type)
        {
            // Both types default to NoCorrespondence and keep that value whenever the method
            // returns early.
            array1Type = CommonBlockArrayCorrespondenceType.NoCorrespondence;
            array2Type = CommonBlockArrayCorrespondenceType.NoCorrespondence;

            string systemViewProjectName;
            string systemViewProjectPath;
            bool bRet = GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath);

            if (!bRet)
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            // The file is located from the number alone, formatted to at least four digits, with
            // no check against the block list.
            string edfFileName = string.Format(Misc.FILE_NAME_FORMAT_COMMON_BLOCK, commonBlockNumber.ToString("0000"));
            string edfFilePath = systemViewProjectPath + @"\Batch\COMMON_BLOCK\" + edfFileName;

            FileAccessor file = new FileAccessor(edfFilePath);

            if (!file.IsCommonBlock())
            {
                file.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            bRet = file.GetEdfARRYContent(ref array1Type, ref array2Type);
            if (!bRet)
            {
                file.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            file.Close();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get generic names of the specified fcs and unit.
        /// </summary>
        /// <param name="recipeProjectName">recipeProjectName</param>
        /// <param name="fcsName">Fcs name</param>
        /// <param name="unitName">Tag name</param>
        /// <param name="genericNameInformations">For returning generic name informations</param>
        /// <returns>Error Code.</returns>
        public static uint GetGenericNamesByUnitHighPERF(string recipeProjectName, string fcsName, string unitName,
                                     out List<GenericNameInformation> genericNameInformations)
        {
            // Follows the same steps as GetGenericNamesByUnit up to reading the unit's generic
            // name pairs, but then returns every pair unfiltered and without tag table lookups, so
            // model name, comment and HasError stay at their defaults and pairs with empty names
            // are included.
            genericNameInformations = new List<GenericNameInformation>();

            // Get system view project path
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;
            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            CBKEFilePathWrapper filePathWrapper = new CBKEFilePathWrapper();
            if (Misc.SUCCEED_INTERFACE != filePathWrapper.InitProject(systemViewProjectName))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEFilePathWrapper.InitProject() failed : " + systemViewProjectName);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            CBKEEdaRefTagWrapper refTagWrapper = new CBKEEdaRefTagWrapper();
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.DBOpen(Path.Combine(systemViewProjectPath, Misc.FILE_SUBPATH_OF_REFTAG), 0, 1))
            {
                filePathWrapper.Dispose();
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "CBKEEdaRefTagWrapper.DBOpen() failed : " + systemViewProjectPath);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // Get unit tag information
            BKETagTblInfo[] retTagInfos = null;
            // As in GetGenericNamesByUnit, the station and unit name must match exactly one tag
            // row.
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.TagTblList(fcsName, "", unitName, "", "", ref retTagInfos) ||
                null == retTagInfos || retTagInfos.Length != 1)
            {
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(),
                    string.Format("CBKEEdaRefTagWrapper.TagTblList() failed. Station :{0}, Name :{1}", fcsName, unitName));

                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            // Get unit genric names
            string filePath = string.Empty;
            uint nRet = filePathWrapper.GetFCSBlockPathByName(retTagInfos[0].strStatinName, Path.GetFileNameWithoutExtension(retTagInfos[0].strFileName), retTagInfos[0].strTagName, ref filePath);
            if (nRet != Misc.SUCCEED_INTERFACE)
            {
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), " CBKEFilePathWrapper.GetFCSBlockPathByName() failed");
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            FileAccessor file = new FileAccessor(filePath);
            nRet = Misc.SUCCEED;
            if (file.IsInvalid)
            {
                nRet = Misc.ERROR_FILE_ACCESS_ERROR;
            }
            else if (!file.IsFunctionBlock())
            {
                nRet = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            // Open and format failures both return ERROR_INTERFACE_UNKNOWN_ERROR; the specific
            // code only reaches the log.
            if (Misc.SUCCEED != nRet)
            {
                file.Close();
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), "Instrument file error : " + filePath);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            List<GenericNamePair> genericPairs = new List<GenericNamePair>();
            if (!file.GetUnitInstrumentGenericNames(out genericPairs) || null == genericPairs)
            {
                file.Close();
                filePathWrapper.Dispose();
                refTagWrapper.DBClose();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            file.Close();

            // Out put
            foreach (GenericNamePair genericPair in genericPairs)
            {
                // Each pair maps straight to an entry, in the order the block file gives them.
                GenericNameInformation gni = new GenericNameInformation();
                gni.TagName = genericPair.TagName;
                gni.GenericName = genericPair.OperationGenericName;

                genericNameInformations.Add(gni);
            }

            filePathWrapper.Dispose();
            refTagWrapper.DBClose();

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get the HIS names(if define) of the group
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="groupNumber">Group number of specified group</param>
        /// <param name="serverName1">HIS name1</param>
        /// <param name="serverName2">HIS name2</param>
        /// <returns>Error Code.</returns>
        public static uint GetTargetHISNames(string recipeProjectName, uint groupNumber, out string serverName1, out string serverName2)
        {
            // Both names default to empty strings. Since groupNumber is unsigned, the 0 >= test
            // only catches zero, so valid numbers run from 1 to Misc.FIXED_MAX_COUNT_RECIPE_GROUP.
            serverName1 = string.Empty;
            serverName2 = string.Empty;

            if (string.IsNullOrEmpty(recipeProjectName) || 0 >= groupNumber || groupNumber > Misc.FIXED_MAX_COUNT_RECIPE_GROUP)
            {
                return Misc.ERROR_ARGUMENT_ERROR;
            }

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            string recipeGroupPath = Path.Combine(recipeProjectPath, string.Format("RG{0}", groupNumber.ToString("00")));
            BKERcpGroupDetail recipeGroupInfo = new BKERcpGroupDetail();
            // Group details are read from the group folder path; a null ServerArray is treated
            // like a failed call, so the array is only indexed after that check.
            uint iRet = CBKERcpUtilWrapper.GetRecipeGroupInfo(recipeGroupPath, ref recipeGroupInfo);
            if (Misc.SUCCEED_INTERFACE != iRet || null == recipeGroupInfo.ServerArray)
            {
                Logger.SetLog(LogType.ERROR, iRet, Misc.GetErrorSourceLocation(), string.Format(
                    "CBKERcpUtilWrapper.GetRecipeGroupInfo() error. Project : {0}, Group : {1}",
                    recipeProjectName, groupNumber.ToString()));
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            // A one-element array gives a first name and an empty second; elements beyond the
            // second are ignored, the same rule GetRecipeGroupsByProject uses.
            serverName1 = (recipeGroupInfo.ServerArray.Length > 0) ? recipeGroupInfo.ServerArray[0] : string.Empty;
            serverName2 = (recipeGroupInfo.ServerArray.Length > 1) ? recipeGroupInfo.ServerArray[1] : string.Empty;

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get batch project path in registry.
        /// </summary>
        /// <param name="recipeProject">Batch project name.</param>
        /// <returns>Batch project directory.</returns>
        public static string GetDirectoryByRecipeProject(string recipeProject)
        {
            // The project name is appended to Misc.REGISTERY_BATCH_PROJECT_PATH without adding a
            // separator, and the key is opened under HKEY_LOCAL_MACHINE.
            string recipeProjectDir = string.Empty;
            RegistryKey recipeProjectKey = null;

            try
            {
                recipeProjectKey = Registry.LocalMachine.OpenSubKey(Misc.REGISTERY_BATCH_PROJECT_PATH + recipeProject);
            }
            catch (SecurityException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }

            // A missing key, or one that couldn't be opened for lack of rights, returns the empty
            // string after logging. Callers treat empty and null alike through
            // string.IsNullOrEmpty.
            if (null == recipeProjectKey)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Null Key!");
                return recipeProjectDir;
            }

            try
            {
                // The Path value is read with as string, so a missing value or one of another
                // registry type becomes null rather than throwing, and that null is what callers
                // receive. Read errors are logged and leave the result empty or null. The key is
                // closed on every route past this point.
                recipeProjectDir = recipeProjectKey.GetValue("Path") as string;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }
            catch (SecurityException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }
            catch (IOException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }

            recipeProjectKey.Close();

            return recipeProjectDir;
        }

        /// <summary>
        /// Check if data base is referenced by multi project and get an available SYSTEMVIEW project.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="systemViewProjectName">Name of a referenced SYSTEMVIEW project.</param>
        /// <param name="systemViewProjectPath">The referenced SYSTEMVIEW project path.</param>
        /// <returns>Succeed or fail.</returns>
        private static bool GetSystemViewProjectName(string recipeProjectName, out string systemViewProjectName, out string systemViewProjectPath)
        {
            // Resolution has three steps: the project's RefProjectDirectory from the recipe
            // utility, the name written before the first colon in that directory's project
            // attribute file, then a case-insensitive search of the SYSTEMVIEW project keys in the
            // registry for that name. Only a registry match returns true, with the matched key
            // name and its Path value.
            systemViewProjectName = string.Empty;
            systemViewProjectPath = string.Empty;

            RecipeProjectInformation projectInformation;
            uint retInt = GetProjectInformation(recipeProjectName, out projectInformation);
            if (Misc.SUCCEED != retInt || string.IsNullOrEmpty(projectInformation.RefProjectDirectory))
            {
                return false;
            }

            string recipe = projectInformation.RefProjectDirectory;

            // find sub dir name
            string szStForFile = Path.Combine(recipe, Misc.FILE_PROJECT_ATTRIBUTE);
            string content = string.Empty;

            try
            {
                // Read errors are logged and leave content as the empty string, so the extracted
                // reference name is empty too.
                content = File.ReadAllText(szStForFile);
            }
            catch (IOException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }
            catch (SecurityException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }

            // The reference name is the text before the first colon; with no colon, pos is 0 and
            // the name is empty. For example, content ABC:rest gives ABC.
            int pos = content.IndexOf(':') >= 0 ? content.IndexOf(':') : 0;
            string refProjectInfo = content.Substring(0, pos);

            // Fould referenced systemview.
            string[] strSystemviews = null;
            try
            {
                // The parent key's subkey names are the candidate SYSTEMVIEW project names. If the
                // key is missing or can't be read, the array stays null and the loop runs over an
                // empty array, giving false.
                using (RegistryKey keyToSystemviews = Registry.LocalMachine.OpenSubKey(Misc.REGISTERY_SYSTEMVIEW_PROJECT_PATH))
                {
                    strSystemviews = (null != keyToSystemviews) ? keyToSystemviews.GetSubKeyNames() : null;
                }
            }
            catch (SecurityException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }
            catch (IOException ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
            }

            // Foreach systemview
            bool isFound = false;
            foreach (string szSystemview in strSystemviews ?? new string[0])
            {
                try
                {
                    // Find systemview referenced
                    RegistryKey keyToSystemview = Registry.LocalMachine.OpenSubKey(Misc.REGISTERY_SYSTEMVIEW_PROJECT_PATH + szSystemview);
                    using (keyToSystemview)
                    {
                        // The Path value is read before the name comparison, so it is read for
                        // each key visited, not only for the match.
                        string strPath = keyToSystemview.GetValue("Path") as string;

                        // string.Compare with ignoreCase true makes the match case-insensitive;
                        // the first matching key wins and the loop stops. The returned name is the
                        // registry key's spelling, not the one from the attribute file.
                        if (0 == string.Compare(refProjectInfo, szSystemview, true))
                        {
                            systemViewProjectName = szSystemview;

                            systemViewProjectPath = strPath;

                            isFound = true;
                            break;
                        }
                    }
                }
                catch (SecurityException ex)
                {
                    Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                }
                catch (UnauthorizedAccessException ex)
                {
                    Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                }
                catch (IOException ex)
                {
                    Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                }
            }

            if (!isFound)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "No referenced SystemView project is found : " + recipeProjectName);
            }

            return isFound;
        }

        /// <summary>
        /// Get instrument (tag) individual information in the system view project
        /// </summary>
        /// <param name="filePathWrpper">Specified tag's path is retrieved from CY_FILEPATH table with the help of this wrapper</param>
        /// <param name="tagInfo">Tag information from ref-tag</param>
        /// <param name="info">Return instrument Information</param>
        /// <returns>Error Code.</returns>
        private static uint GetTagInfo(CBKEFilePathWrapper filePathWrpper, BKETagTblInfo tagInfo, out TagInformation info)
        {
            // TagName is set before anything can fail, so even a failed entry identifies its tag;
            // every route sets HasError and returns that same code.
            info = new TagInformation();
            info.TagName = tagInfo.strTagName;

            // Get function block path
            string tagInstrumentPath = null;
            // The block path must both resolve through the wrapper and exist on disk; either
            // failure marks the entry ERROR_INTERFACE_ERROR and leaves comment, model and station
            // unset. The || skips File.Exists once the wrapper call has failed.
            if ((filePathWrpper.GetFCSBlockPathByName(tagInfo.strStatinName, Path.GetFileNameWithoutExtension(tagInfo.strFileName), tagInfo.strTagName, ref tagInstrumentPath) != Misc.SUCCEED_INTERFACE)
                || !File.Exists(tagInstrumentPath))
            {
                info.HasError = Misc.ERROR_INTERFACE_ERROR;
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "GetFCSBlockPathByName failed.");
                return Misc.ERROR_INTERFACE_ERROR;
            }

            // Get model name
            FileAccessor file = new FileAccessor(tagInstrumentPath);
            string modelName = null;
            // Open, format and model-name checks run in order and stop at the first failure; each
            // gives ERROR_FILE_ERROR and closes the reader.
            if (file.IsInvalid || !file.IsFunctionBlock() || !file.GetTagModelName(out modelName))
            {
                file.Close();
                info.HasError = Misc.ERROR_FILE_ERROR;
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "File format error : " + tagInstrumentPath);
                return Misc.ERROR_FILE_ERROR;
            }

            file.Close();

            // Comment and station come from the tag row itself; only the model name needs the
            // block file.
            info.TagComment = tagInfo.strTagComment;
            info.ModelName = modelName;
            info.StationName = tagInfo.strStatinName;
            info.HasError = Misc.SUCCEED;

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get a list tag information whit the specified type.
        /// About "type", initial value of SpecifiedCondition is BKE_REF_COND_INIT. 
        /// </summary>
        /// <param name="refTagWrapper">Wrapper of CBKEEdaRefTagWrapper</param>
        /// <param name="fcsName">FCS name</param>
        /// <param name="tagType">Tag Type</param>
        /// <returns>Information List</returns>
        private static BKETagTblInfo[] GetTagInfoByType(CBKEEdaRefTagWrapper refTagWrapper, string fcsName, uint tagType)
        {
            // Do refer tag
            BKETagTblInfo specifiedCondition = new BKETagTblInfo();
            // Both condition structures are initialised through the wrapper first, and then only
            // station, category and the ascending tag-name sort are set before the query.
            BKETagTblSortInfo sortCondition = new BKETagTblSortInfo();

            refTagWrapper.TagTblInit(ref specifiedCondition, Misc.BKE_REF_COND_INIT);
            refTagWrapper.TagTblSortInit(ref sortCondition);

            // Callers that list project-wide tags pass string.Empty here; GetOperationsByFcs
            // passes a station name.
            specifiedCondition.strStatinName = fcsName;
            specifiedCondition.nInstCategory = tagType;
            sortCondition.nTagName = Misc.BKE_REF_ASCEND_ORDER;

            BKETagTblInfo[] outInfos = null;
            uint retInt = refTagWrapper.TagTblListAll(specifiedCondition, sortCondition, ref outInfos);

            // A failed call and a null array both give null, logged with the wrapper's code.
            // Callers must check for null, while an empty array means the query worked but matched
            // nothing.
            if (retInt != Misc.SUCCEED_INTERFACE || null == outInfos)
            {
                outInfos = null;
                Logger.SetLog(LogType.ERROR, retInt, Misc.GetErrorSourceLocation(), "TagTblListAll() error!");
            }

            return outInfos;
        }

        /// <summary>
        /// Check whether the specified FCS exists.
        /// </summary>
        /// <param name="systemViewProjectName">Name of SYSTEMVIEW project.</param>
        /// <param name="fcsName">FCS name.</param>
        /// <param name="bFound">For returning results.</param>
        /// <returns>Error Code.</returns>
        private static uint CheckFcsExist(string systemViewProjectName, string fcsName, out bool bFound)
        {
            // The return code only says whether the station list could be read; bFound carries
            // whether fcsName is in it. The wrapper is disposed on each exit, before the
            // comparison loop.
            bFound = false;
            uint nRet = Misc.SUCCEED_INTERFACE;

            string[] fcsNames = null;
            CBKEEdaSysObjWrapper sysObjWrapper = new CBKEEdaSysObjWrapper();

            nRet = sysObjWrapper.Init(systemViewProjectName);
            if (nRet != Misc.SUCCEED_INTERFACE)
            {
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), "CBKEEdaSysObjWrapper.Init() failed.");
                sysObjWrapper.Dispose();
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            nRet = sysObjWrapper.FCSList(ref fcsNames);
            if (nRet != Misc.SUCCEED_INTERFACE || null == fcsNames)
            {
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), "CBKEEdaSysObjWrapper.FCSList() failed.");
                sysObjWrapper.Dispose();
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            sysObjWrapper.Dispose();

            foreach (string fcs in fcsNames)
            {
                // Comparison uses ==, an exact ordinal match, so station names differing only in
                // case don't match.
                if (fcs == fcsName)
                {
                    bFound = true;
                    break;
                }
            }

            return Misc.SUCCEED;
        }

        private static uint GetGenericNamesByUnitHP(string recipeProjectName, CBKEFilePathWrapper filePathWrapper, List<string> operationTags,
                                                    BKETagTblInfo taginfo, out List<GenericNameInformation> genericNameInformations)
        {
            // Reads the generic name pairs from one unit's function block file and keeps those
            // whose tag name is in operationTags. The file-path wrapper belongs to the caller and
            // isn't disposed here, so one initialized wrapper serves every unit in the caller's
            // loop.
            genericNameInformations = new List<GenericNameInformation>();

            // Get unit genric names
            string filePath = string.Empty;
            uint nRet = filePathWrapper.GetFCSBlockPathByName(
                taginfo.strStatinName,
                Path.GetFileNameWithoutExtension(taginfo.strFileName),
                taginfo.strTagName,
                ref filePath);

            if (nRet != Misc.SUCCEED_INTERFACE)
            {
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), " CBKEFilePathWrapper.GetFCSBlockPathByName() failed");
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            FileAccessor file = new FileAccessor(filePath);
            nRet = Misc.SUCCEED;
            if (file.IsInvalid)
            {
                nRet = Misc.ERROR_FILE_ACCESS_ERROR;
            }
            else if (!file.IsFunctionBlock())
            {
                nRet = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            // Open and format failures are both reported as ERROR_INTERFACE_UNKNOWN_ERROR; the
            // specific code is only logged.
            if (Misc.SUCCEED != nRet)
            {
                file.Close();
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), "Instrument file error : " + filePath);
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            List<GenericNamePair> genericPairs = new List<GenericNamePair>();
            if (!file.GetUnitInstrumentGenericNames(out genericPairs) || null == genericPairs)
            {
                file.Close();
                return Misc.ERROR_FILE_FORMAT_ERROR;
            }

            file.Close();

            // Out put
            foreach (GenericNamePair genericPair in genericPairs)
            {
                // A pair needs both names set and its tag name present in operationTags; the match
                // is exact and case-sensitive, and pairs repeated in the file are all kept.
                if (!string.IsNullOrEmpty(genericPair.TagName) && !string.IsNullOrEmpty(genericPair.OperationGenericName) &&
                    operationTags.Contains(genericPair.TagName))
                {
                    GenericNameInformation gni = new GenericNameInformation();
                    gni.GenericName = genericPair.OperationGenericName;
                    gni.TagName = genericPair.TagName;
                    genericNameInformations.Add(gni);
                }
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all operations information of the unit recipe.
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="recipeGroupNumber">Recipe Group No.</param>
        /// <param name="recipeNumber">Recipe No.</param>
        /// <param name="unitRecipeNumber">Unit Recipe No.</param>
        /// <param name="instrumentNames">Operations information.</param>
        /// <returns>Error Code.</returns>
        private static uint GetInstrumentByUnitRecipeHP(string recipeProjectName, uint recipeGroupNumber, uint recipeNumber,
                                                        uint unitRecipeNumber, out List<string> instrumentNames)
        {
            // Collects the instrument names one unit recipe refers to, from two sources: the
            // unit's equipment requirements in the recipe header, and the units that the recipe's
            // train and path pairs place at that unit recipe position. Names are distinct and keep
            // the order first seen.
            instrumentNames = new List<string>();

            // The same range checks as HasInstrumentAssignedToUnitRecipe apply, all before any
            // registry or file access.
            if (string.IsNullOrEmpty(recipeProjectName) || 0 == recipeGroupNumber || recipeGroupNumber > Misc.FIXED_MAX_COUNT_RECIPE_GROUP ||
                0 == recipeNumber || recipeNumber > Misc.FIXED_MAX_COUNT_RECIPE_IN_GROUP ||
                0 == unitRecipeNumber || unitRecipeNumber > Misc.FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE)
            {
                return Misc.ERROR_ARGUMENT_ERROR;
            }

            string recipeProjectDir = GetDirectoryByRecipeProject(recipeProjectName);
            if (string.IsNullOrEmpty(recipeProjectDir))
            {
                return Misc.ERROR_PROJECT_NAME_ERROR;
            }

            string recipeProjectPath = Path.Combine(recipeProjectDir, Misc.FILE_SUBPATH_OF_RECIPE);
            string groupPath = Path.Combine(recipeProjectPath, string.Format("RG{0}", recipeGroupNumber.ToString("00")));
            string recipeFolderPath = Path.Combine(groupPath, string.Format("RCP{0}", recipeNumber.ToString("0000")));
            string recipeHeadFile = Path.Combine(recipeFolderPath, Misc.FILE_NAME_RECIPE_HEADER);

            if (!Directory.Exists(recipeFolderPath))
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("Folder {0} is not exist.", recipeFolderPath));
                return Misc.ERROR_CURRENT_NODE_ERROR;
            }

            RecipeProjectInformation recipeProjectInformation;
            uint nRet = GetProjectInformation(recipeProjectName, out recipeProjectInformation);
            if (nRet != Misc.SUCCEED)
            {
                return nRet;
            }

            // A project without a reference directory has no SYSTEMVIEW project to consult, so the
            // result is SUCCEED with an empty list rather than ERROR_NO_REF_SYSTEMVIEW_PROJECT.
            if (nRet == Misc.SUCCEED && string.IsNullOrEmpty(recipeProjectInformation.RefProjectDirectory))
            {
                return Misc.SUCCEED;
            }

            // Get szstem view path
            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;
            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            nRet = Misc.SUCCEED;
            FileAccessor recipeHeadFileReader = new FileAccessor(recipeHeadFile);
            if (recipeHeadFileReader.IsInvalid)
            {
                nRet = Misc.ERROR_FILE_ACCESS_ERROR;
            }
            else if (!recipeHeadFileReader.IsRecipeHeader())
            {
                nRet = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            if (nRet != Misc.SUCCEED)
            {
                recipeHeadFileReader.Close();
                return nRet;
            }

            string[] equipementRequirements = null;
            List<TrainPathPair> trainPaths = null;

            // As in HasInstrumentAssignedToUnitRecipe, both reads run before the error is acted
            // on, and the reader is closed once after them.
            if (!recipeHeadFileReader.GetUnitInstruments(unitRecipeNumber, out equipementRequirements) || null == equipementRequirements)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Get Equipement Requirement(Unit) failed : " + recipeHeadFile);
                nRet = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            if (!recipeHeadFileReader.GetTrainPath(out trainPaths) || null == trainPaths)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), "Get Equipement Requirement(Train-Path) failed : " + recipeHeadFile);
                nRet = Misc.ERROR_FILE_FORMAT_ERROR;
            }

            recipeHeadFileReader.Close();

            if (nRet != Misc.SUCCEED)
            {
                return nRet;
            }

            foreach (string inst in equipementRequirements)
            {
                // Empty entries and entries equal to Misc.SIGNAL_STRING_HYPHEN are skipped, and
                // repeats are added once.
                if (!string.IsNullOrEmpty(inst) && inst != Misc.SIGNAL_STRING_HYPHEN && !instrumentNames.Contains(inst))
                {
                    instrumentNames.Add(inst);
                }
            }

            // The process-management wrapper supplies the full train and path table for the group,
            // which the header's train and path patterns are expanded against.
            CBKEBatchEpaPrcMngWrapper epaPrcMngWrapper = new CBKEBatchEpaPrcMngWrapper();
            nRet = epaPrcMngWrapper.Initialize(systemViewProjectName, systemViewProjectPath);
            if (nRet != Misc.SUCCEED_INTERFACE)
            {
                epaPrcMngWrapper.Dispose();
                Logger.SetLog(LogType.ERROR, nRet, Misc.GetErrorSourceLocation(), "CBKEBatchEpaPrcMngWrapper.Initialize() error!");
                return Misc.ERROR_INTERFACE_ERROR;
            }

            List<BKETrainPathUnitInfo> tmpTrainPathInfos = new List<BKETrainPathUnitInfo>();
            nRet = epaPrcMngWrapper.AllTrainPathList(((int)recipeGroupNumber), ref tmpTrainPathInfos);
            if (nRet != Misc.SUCCEED_INTERFACE)
            {
                epaPrcMngWrapper.Dispose();
                return Misc.ERROR_INTERFACE_ERROR;
            }

            string lastTrain = string.Empty;
            List<TrainPathPair> trainPaths2 = new List<TrainPathPair>();

            // A row that names a path but leaves the train empty inherits the train of the last
            // earlier row that had both set. For example, rows (T1, P1) then (empty, P2) become
            // (T1, P1) and (T1, P2). The assignment writes into the stored pair, so trainPaths
            // itself changes. With no earlier complete row, lastTrain is still empty and the row
            // keeps an empty train.
            for (int i = 0; i < trainPaths.Count; i++)
            {
                if (trainPaths[i].TrainName != "" && trainPaths[i].PathName != "")
                {
                    lastTrain = trainPaths[i].TrainName;
                }
                if (trainPaths[i].PathName != "" && trainPaths[i].TrainName == "")
                {
                    trainPaths[i].TrainName = lastTrain;
                }
                // Each row is expanded against the group's table; a row matching nothing adds no
                // pairs, and two rows can produce the same pair because only each row's own result
                // is deduplicated.
                trainPaths2.AddRange(ProcessTrainPathWithAsterisk(trainPaths[i].TrainName, trainPaths[i].PathName, tmpTrainPathInfos));
            }

            foreach (TrainPathPair pair in trainPaths2)
            {
                if (!string.IsNullOrEmpty(pair.TrainName) && !string.IsNullOrEmpty(pair.PathName))
                {
                    BKETrainPathUnitInfo[] trainPathInfos = null;
                    // For each concrete pair, the unit list of its first returned row is read and
                    // the entry at unitRecipeNumber - 1 is taken, so unit recipe 2 reads
                    // aryUnit[1]. Pairs whose row list is empty or whose first row has fewer units
                    // than that position are skipped.
                    nRet = epaPrcMngWrapper.TrainPathUnitList(((int)recipeGroupNumber), ref trainPathInfos, pair.TrainName, pair.PathName);
                    if (nRet != Misc.SUCCEED || 0 == trainPathInfos.Length || null == trainPathInfos[0].aryUnit || trainPathInfos[0].aryUnit.Length < unitRecipeNumber)
                    {
                        continue;
                    }

                    string undefinedInst = trainPathInfos[0].aryUnit[unitRecipeNumber - 1];
                    // Units equal to Misc.SIGNAL_STRING_HYPHEN are skipped, and a unit already
                    // found from the header isn't added again.
                    if (!instrumentNames.Contains(undefinedInst) && undefinedInst != Misc.SIGNAL_STRING_HYPHEN)
                    {
                        instrumentNames.Add(undefinedInst);
                    }
                }
            }

            epaPrcMngWrapper.Dispose();
            return Misc.SUCCEED;
        }

        /// <summary>
        /// Get all tags referenced by batch project
        /// </summary>
        /// <param name="recipeProjectName">Batch project name.</param>
        /// <param name="tagNames">TAG Names filter</param>
        /// <param name="typeCode">Tag type code</param>
        /// <param name="tagInfos">OutPut TAGINFOS</param>
        /// <returns>Error Code.</returns>
        private static uint GetTagInfosByNames(string recipeProjectName, List<string> tagNames, uint typeCode, out List<BKETagTblInfo> tagInfos)
        {
            // Rather than querying each name, all tags of typeCode across stations are loaded and
            // filtered against tagNames, so the result follows the tag table's ascending name
            // order, not the order of tagNames. A name defined on several stations yields several
            // rows; callers either flag them or reduce them with RemoveDuplexNameTags.
            tagInfos = new List<BKETagTblInfo>();

            string systemViewProjectName = string.Empty;
            string systemViewProjectPath = string.Empty;

            if (!GetSystemViewProjectName(recipeProjectName, out systemViewProjectName, out systemViewProjectPath) ||
                string.IsNullOrEmpty(systemViewProjectName) || string.IsNullOrEmpty(systemViewProjectPath))
            {
                return Misc.ERROR_NO_REF_SYSTEMVIEW_PROJECT;
            }

            CBKEEdaRefTagWrapper refTagWrapper = new CBKEEdaRefTagWrapper();
            if (Misc.SUCCEED_INTERFACE != refTagWrapper.DBOpen(Path.Combine(systemViewProjectPath, Misc.FILE_SUBPATH_OF_REFTAG), 0, 1))
            {
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            BKETagTblInfo[] allTags = GetTagInfoByType(refTagWrapper, string.Empty, typeCode);
            // The database is closed before the null check, as nothing after this reads from it.
            refTagWrapper.DBClose();

            if (null == allTags)
            {
                return Misc.ERROR_INTERFACE_UNKNOWN_ERROR;
            }

            foreach (BKETagTblInfo tagInfo in allTags)
            {
                if (tagNames.Contains(tagInfo.strTagName))
                {
                    tagInfos.Add(tagInfo);
                }
            }

            return Misc.SUCCEED;
        }

        /// <summary>
        /// Remove those 2 tags with identical tag name but different station name
        /// </summary>
        /// <param name="tagInfos">TAGINFOS</param>
        /// <returns>no duplex named tages</returns>
        private static List<BKETagTblInfo> RemoveDuplexNameTags(List<BKETagTblInfo> tagInfos)
        {
            // A null input gives an empty list, so callers can loop over the result without a null
            // check.
            if (null == tagInfos)
            {
                return new List<BKETagTblInfo>();
            }

            // Remove duplex tag for HPIOP
            List<BKETagTblInfo> unitTagInfos = new List<BKETagTblInfo>();
            foreach (BKETagTblInfo tag in tagInfos)
            {
                // For each name, the kept row is the one whose station name sorts first under
                // string.Compare. For example, a row on FCS0102 followed by one on FCS0101 keeps
                // FCS0101. A replaced row is removed and the new one appended, so output order can
                // differ from input order.
                BKETagTblInfo resultTag = unitTagInfos.Find(t => t.strTagName == tag.strTagName);
                if (null == resultTag)
                {
                    unitTagInfos.Add(tag);
                }
                else if (string.Compare(resultTag.strStatinName, tag.strStatinName) > 0)
                {
                    unitTagInfos.Remove(resultTag);
                    unitTagInfos.Add(tag);
                }
            }

            return unitTagInfos;
        }

        /// <summary>
        /// Process train,path with asterisk.  A Train with one or more Path
        /// </summary>
        /// <param name="train">train name with asterisk.</param>
        /// <param name="path">path name with asterisk.</param>
        /// <param name="allTrainPathInfos">allTrainPathInfos.</param>
        /// <returns>back to matching list.</returns>
        private static List<TrainPathPair> ProcessTrainPathWithAsterisk(string train, string path, List<BKETrainPathUnitInfo> allTrainPathInfos)
        {
            // Expands one train and path row against the full table: the train pattern narrows the
            // rows first, the path pattern narrows those, and the remaining rows become distinct
            // train and path pairs.
            List<TrainPathPair> trainPath = new List<TrainPathPair>();
            List<BKETrainPathUnitInfo> trains = new List<BKETrainPathUnitInfo>();
            // A train equal to Misc.SIGNAL_STRING_ASTERISK matches every row; a train ending with
            // it matches by prefix after TrimEnd strips every trailing Misc.SIGNAL_CHAR_ASTERISK;
            // otherwise the match is exact. For example, TR followed by the asterisk matches TR01
            // and TR02 but not XTR01.
            if (train == Misc.SIGNAL_STRING_ASTERISK)
            {
                // In the match-all case, trains refers to the caller's list itself rather than a
                // copy; nothing below changes it.
                trains = allTrainPathInfos;
            }
            else if (train.EndsWith(Misc.SIGNAL_STRING_ASTERISK))
            {
                string preStr = train.TrimEnd(new char[] { Misc.SIGNAL_CHAR_ASTERISK });
                trains = allTrainPathInfos.FindAll(
                    delegate(BKETrainPathUnitInfo t)
                    {
                        return t.strTrain.StartsWith(preStr);
                    });
            }
            else
            {
                trains = allTrainPathInfos.FindAll(t => (t.strTrain == train));
            }
            List<BKETrainPathUnitInfo> paths = new List<BKETrainPathUnitInfo>();

            // The path pattern follows the same three rules, applied only to rows already chosen
            // by the train pattern.
            if (path == Misc.SIGNAL_STRING_ASTERISK)
            {
                paths = trains;
            }
            else if (path.EndsWith(Misc.SIGNAL_STRING_ASTERISK))
            {
                string preStr = path.TrimEnd(new char[]
                {
                    Misc.SIGNAL_CHAR_ASTERISK
                });
                paths = trains.FindAll(
                    delegate(BKETrainPathUnitInfo t)
                    {
                        return t.strPath.StartsWith(preStr);
                    });
            }
            else
            {
                paths = trains.FindAll(t => (t.strPath == path));
            }
            // Rows sharing a train and path produce one pair, kept in the order first seen.
            foreach (BKETrainPathUnitInfo item in paths)
            {
                TrainPathPair exist = trainPath.Find(
                    delegate(TrainPathPair t)
                    {
                        return t.TrainName == item.strTrain && t.PathName == item.strPath;
                    });
                if (null == exist)
                {
                    TrainPathPair pair = new TrainPathPair();
                    pair.TrainName = item.strTrain;
                    pair.PathName = item.strPath;
                    trainPath.Add(pair);
                }
            }

            return trainPath;
        }
    }
}
