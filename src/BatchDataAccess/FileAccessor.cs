/*
 * Reads an EDF engineering file opened read-only and turns its header and named sections into
 * plain values for callers. The constructor opens one FileStream, and every other method shares
 * it. The Is* checks and GetModifyTime read the file header at offset 0. Each Get* method asks
 * EdfFileAccessor.GetSpecifiedContent for a four-letter section, checks its byte length against
 * Marshal.SizeOf of the matching Edf*Content struct, slices it into one buffer per record and
 * deserializes each record. Most failures come back as a false return with an INFO log entry
 * rather than as an exception. Callers construct, check IsInvalid, call the readers in any order
 * and finally call Close.
 */
namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess {
    using Welbetor.IA.iPCS.Platform.Infra.Common;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Security;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Owns the FileStream for one file and is not disposable, so Close must be called to release
    /// the handle; after Close every Is* check returns false.
    /// </summary>
    class FileAccessor {
        /// <summary>
        /// Null when the constructor could not open the file, or after Close; IsInvalid is derived
        /// only from this field.
        /// </summary>
        private FileStream handle;

        public bool IsInvalid
        {
            get { return this.handle == null; }
        }

        /// <summary>
        /// Opens the file for reading and never throws for the three caught exception types: they
        /// are logged and leave handle null, so callers must test IsInvalid before relying on any
        /// reader.
        /// </summary>
        public FileAccessor(string path) {
            try
            {
                // FileShare.ReadWrite lets other processes keep the file open for reading or
                // writing while this reader holds it, so section contents can change between
                // separate reads.
                this.handle = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (SecurityException e)
            {
                // Only SecurityException, UnauthorizedAccessException and IOException are caught;
                // a null or empty path throws ArgumentNullException or ArgumentException straight
                // out of the constructor.
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
            }
            catch (IOException e)
            {
                // IOException also covers FileNotFoundException and DirectoryNotFoundException, so
                // a missing file or folder ends up here with handle still null.
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
            }
        }

        /// <summary>
        /// Sets handle to null after closing, so a second Close does nothing and IsInvalid turns
        /// true.
        /// </summary>
        public void Close() {
            if (this.handle != null) {
                this.handle.Close();
                this.handle = null;
            }
        }

        /// <summary>
        /// True only when the header names the recipe procedure editor and file; an invalid handle
        /// or a header read error gives false instead of an exception.
        /// </summary>
        public bool IsRecipeProcedure() {
            if (this.IsInvalid) {
                return false;
            }
            // This default struct exists only for definite assignment; on success ReadStruct
            // replaces it, and on failure the method returns before it is used.
            EdfFileHeader header = new EdfFileHeader();

            try
            {
                // Passes offset 0 explicitly instead of relying on where an earlier read left the
                // stream, so the Is* checks can run in any order and more than once.
                header = EdfFileAccessor.ReadStruct<EdfFileHeader>(this.handle, 0);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            // Both header fields must match: a header whose editor ID fits but whose file name
            // differs is not counted as a recipe procedure.
            if (header.EditorID == Misc.ID_RECIPE_PROCEDURE_BUILDER && header.FileName == Misc.ID_RECIPE_PROCEDURE_FILE) {
                return true;
            }

            return false;
        }

        
        /// <summary>
        /// Same header test as IsRecipeProcedure, using the recipe header editor and file ID pair.
        /// </summary>
        public bool IsRecipeHeader(){
            if (this.IsInvalid ) {
                return false;
            }
            EdfFileHeader header = new EdfFileHeader();

            try
            {
                header = EdfFileAccessor.ReadStruct<EdfFileHeader>(this.handle, 0);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            if (header.EditorID == Misc.ID_RECIPE_HEADER_BUILDER && header.FileName == Misc.ID_RECIPE_HEADER_FILE)
            {
                return true;
            }

            return false;

        }


        /// <summary>
        /// Same header test with the function block ID pair; every Is* method reads the header
        /// afresh, so there is no caching between checks.
        /// </summary>
        public bool IsFunctionBlock(){
            if (this.IsInvalid) {
                return false;
            }
            EdfFileHeader header = new EdfFileHeader();

            try
            {
                header = EdfFileAccessor.ReadStruct<EdfFileHeader>(this.handle, 0);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            if (header.EditorID == Misc.ID_FUNCTION_BLOCK_BUILDER && header.FileName == Misc.ID_FUNCTION_BLOCK_FILE)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Same header test with the common block ID pair; it does not match unit common block
        /// files, which IsUnitCommonBlk checks.
        /// </summary>
        public bool IsCommonBlock() {
            if (this.IsInvalid) {
                return false;
            }
            EdfFileHeader header = new EdfFileHeader();

            try
            {
                header = EdfFileAccessor.ReadStruct<EdfFileHeader>(this.handle, 0);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            if (header.EditorID == Misc.ID_COMMON_BLOCK_BUILDER && header.FileName == Misc.ID_COMMON_BLOCK_FILE) {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Same header test with the unit common block ID pair.
        /// </summary>
        public bool IsUnitCommonBlk()
        {
            if (this.IsInvalid)
            {
                return false;
            }
            EdfFileHeader header = new EdfFileHeader();

            try
            {
                header = EdfFileAccessor.ReadStruct<EdfFileHeader>(this.handle, 0);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            if (header.EditorID == Misc.ID_UNIT_COMMON_BLOCK_BUILDER && header.FileName == Misc.ID_UNIT_COMMON_BLOCK_FILE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the Is* checks, this method neither tests IsInvalid nor catches exceptions from
        /// ReadStruct, so it expects a file that was opened successfully.
        /// </summary>
        public bool GetModifyTime(out DateTime time) 
        {
            EdfFileHeader header = EdfFileAccessor.ReadStruct<EdfFileHeader>(this.handle, 0);

            // time is assigned before the test, so it holds the header value even when the method
            // returns false.
            time = header.ModifyTime;

            // A raw timestamp of 0 counts as unset. The header value is compared with what
            // UintToDatetime returns for 0, and an equal value fails with a log entry that names
            // the file.
            if (header.ModifyTime != EdfFileAccessor.UintToDatetime(0))
            {
                return true;
            }

            Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), handle.Name + " : ModifyTime Error.");

            return false;
        }


        /// <summary>
        /// get OPMG
        /// </summary>
        /// <param name="unitOperationGenericName"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        public bool GetOperationInfo(out string unitOperationGenericName, out string comment) {
            // Both outputs are set to empty strings first so they hold defined values on every
            // false return.
            unitOperationGenericName = string.Empty;
            comment = string.Empty;
            // A null result means the section could not be obtained; this method then returns
            // false without writing a log entry of its own.
            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "OPMG");
            if (byteContent == null)
            {
                return false;
            }

            // OPMG holds exactly one record, so its length must equal the struct size; both longer
            // and shorter content is rejected before deserializing.
            if (byteContent.Length != Marshal.SizeOf(typeof(EdfOPMGContent)))
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent OPMG error");
                return false;
            }

            EdfOPMGContent opmg = new EdfOPMGContent();
            try
            {
                // Deserialize takes the buffer by ref; any exception from it is logged and turned
                // into a false return.
                opmg = EdfFileAccessor.Deserialize<EdfOPMGContent>(ref byteContent);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            // The outputs are overwritten only after deserialization succeeds, so a partly decoded
            // record never reaches the caller.
            unitOperationGenericName = opmg.UnitOperationGenericName;
            comment = opmg.OperationComment;
            return true;
        }


        // get recipe name and comment
        public bool GetRecipeNameAndComment(out string recipeName, out string recipeComment)
        {
            recipeName = String.Empty;
            recipeComment = String.Empty;

            // MRCB is read the same way as OPMG: one record whose length must equal the struct
            // size exactly.
            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "MRCB");
            if (byteContent == null)
            {
                return false;
            }

            if (byteContent.Length != Marshal.SizeOf(typeof(EdfMRCBContent)))
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent MRCB error");
                return false;
            }

            EdfMRCBContent mrcb = new EdfMRCBContent();
            try
            {
                mrcb = EdfFileAccessor.Deserialize<EdfMRCBContent>(ref byteContent);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            recipeName = mrcb.RecipeName;
            recipeComment = mrcb.RecipeComment;
            return true;
        }

        // get unit recipe comments
        public bool GetUnitRecipeComment(out string[] unitRecipeComments)
        {
            // The array is allocated at full size before any read. If decoding fails partway
            // through, the earlier slots stay filled, the remaining slots stay null and the method
            // returns false.
            unitRecipeComments = new string[Misc.FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE];

            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle,"URCB");
            if (byteContent == null)
            {
                return false;
            }

            // URCB is a fixed table and must hold exactly FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE
            // records, one per unit recipe slot, whether the slot is used or not.
            if (byteContent.Length != Misc.FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE * Marshal.SizeOf(typeof(EdfURCBContent)))
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent URCB error");
                return false;
            }

            EdfURCBContent urcb = new EdfURCBContent();
            byte[] singleContent = new byte[Marshal.SizeOf(typeof(EdfURCBContent))];
            for (int i = 0; i < Misc.FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE; i++)
            {
                // Record i starts at i × SizeOf(EdfURCBContent), so for i = 2 the copy skips two
                // whole records. The copy fills the whole record-sized buffer on every pass.
                Array.Copy(byteContent, i * Marshal.SizeOf(typeof(EdfURCBContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfURCBContent)));
                try
                {
                    urcb = EdfFileAccessor.Deserialize<EdfURCBContent>(ref singleContent);
                }
                catch (System.Exception e)
                {
                    Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                    return false;
                }

                // Slot i of the result matches record i of the section, so index 0 holds the
                // comment of unit recipe 1.
                unitRecipeComments[i] = urcb.UnitComment;
            }

            return true;
        }

        // get unit instruments
        public bool GetUnitInstruments(uint unitRecipeNumber, out string[] instrumentNames)
        {
            // instrumentNames stays null on every false return, while the other readers hand back
            // empty strings or lists.
            instrumentNames = null;

            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle,"MRUM");
            if (byteContent == null)
            {
                return false;
            }

            // MRUM uses the same fixed table size as URCB, one record per unit recipe slot.
            if (byteContent.Length != Misc.FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE * Marshal.SizeOf(typeof(EdfMRUMContent)))
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent MRUM error");
                return false;
            }

            byte[] singleContent = new byte[Marshal.SizeOf(typeof(EdfMRUMContent))];
             
            // unitRecipeNumber is 1-based: number 1 selects the record at offset 0 and number 3
            // the record at 2 × SizeOf. The copy sits outside the try, so a number outside 1 to
            // FIXED_MAX_COUNT_UNIT_RECIPE_PROCEDURE surfaces as an exception from Array.Copy
            // rather than a false return.
            Array.Copy(byteContent, (unitRecipeNumber - 1) * Marshal.SizeOf(typeof(EdfMRUMContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfMRUMContent)));

            EdfMRUMContent mrum = new EdfMRUMContent(); 
            try
            {
                mrum = EdfFileAccessor.Deserialize<EdfMRUMContent>(ref singleContent);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }
            // Only the selected unit recipe's record is decoded. The names come from GetUnitNames
            // on that record and are copied into a new array.
            instrumentNames = mrum.GetUnitNames().ToArray();

            return true;
       }

        // get train path

        public bool GetTrainPath(out List<TrainPathPair> trainPathDef)
        {
            // The list is created before any read, so on a false return the caller gets an empty
            // list, or a partial list if a later record fails to decode.
            trainPathDef = new List<TrainPathPair>();

            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "MRTN");
            // MRTN is variable-length and any whole number of records is accepted. Zero bytes
            // loops zero times and returns true with an empty list. A length that leaves a
            // remainder returns false, and unlike the other readers this check writes no log.
            if (byteContent == null || byteContent.Length % Marshal.SizeOf(typeof(EdfMRTNContent)) > 0)
            {
                return false;
            }

            EdfMRTNContent mrtn = new EdfMRTNContent();
            byte[] singleContent = new byte[Marshal.SizeOf(typeof(EdfMRTNContent))];
            // The record count is the content length divided by the record size, so a section of 3
            // × SizeOf bytes is read as records 0, 1 and 2.
            for (int i = 0; i < byteContent.Length /Marshal.SizeOf(typeof(EdfMRTNContent)); i++)
            {
                Array.Copy(byteContent, i * Marshal.SizeOf(typeof(EdfMRTNContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfMRTNContent)));
                try
                {
                    mrtn = EdfFileAccessor.Deserialize<EdfMRTNContent>(ref singleContent);
                }
                catch (System.Exception e)
                {
                    Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                    return false;
                }

                // Each record is decoded into its own pair, so later iterations do not change
                // entries already added to the list.
                TrainPathPair trainPathPair = new TrainPathPair();
                trainPathPair.TrainName = mrtn.TrainName;
                trainPathPair.PathName = mrtn.PathName;

                // 如果没有则不管
                if (!String.IsNullOrEmpty(trainPathPair.PathName))
                {
                    trainPathDef.Add(trainPathPair);
                }
            }

            return true;
        }

        /// <summary>
        /// get TAG Model Name
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public bool GetTagModelName(out string modelName)
        {
            // modelName is set to empty first so it stays defined on every false return.
            modelName = string.Empty;

            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "TAGI");
            if (byteContent == null)
            {
                return false;
            }

            if (byteContent == null || byteContent.Length != Marshal.SizeOf(typeof(EdfTAGIContent)))
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent TAGI error");
                return false;
            }

            EdfTAGIContent tAGIContent = new EdfTAGIContent();
            try
            {
                // TAGI holds one record; only its instrument type name is used.
                tAGIContent = EdfFileAccessor.Deserialize<EdfTAGIContent>(ref byteContent);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            modelName = tAGIContent.InstrumentTypeName;
            return true;
        }

        // get unit instrument generic name
        public bool GetUnitInstrumentGenericNames(out List<GenericNamePair> genericNames)
        {
            // The list is created up front, so callers get an empty list when the section is
            // missing or fails the size check.
            genericNames = new List<GenericNamePair>();

            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "GNMS");
            if (byteContent == null)
            {
                return false;
            }

            // GNMS is variable-length like MRTN: any whole number of records passes, including
            // zero, which returns true with an empty list.
            if (byteContent.Length % Marshal.SizeOf(typeof(EdfGNMSContent)) != 0)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent GNMS error");
                return false;
            }

            byte[] singleContent = new byte[Marshal.SizeOf(typeof(EdfGNMSContent))];

            EdfGNMSContent gnms = new EdfGNMSContent();
            for (int i = 0; i < byteContent.Length / Marshal.SizeOf(typeof(EdfGNMSContent)); i++)
            {
                Array.Copy(byteContent, i * Marshal.SizeOf(typeof(EdfGNMSContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfGNMSContent)));

                try
                {
                    gnms = EdfFileAccessor.Deserialize<EdfGNMSContent>(ref singleContent);
                }
                catch (System.Exception e)
                {
                    Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                    return false;
                }

                GenericNamePair genericNamePair = new GenericNamePair();
                genericNamePair.OperationGenericName = gnms.OperationGenericName;
                genericNamePair.TagName = gnms.TagName;

                // Every record is added, including ones with empty names; unlike GetTrainPath
                // there is no filter here.
                genericNames.Add(genericNamePair);
            }

            return true;
        }

        

        /// <summary>
        /// Finds the first FDTI data item named itemName and, if its entry method is one of the
        /// three menu methods, builds its menu from the FCMN record whose ItemNo is that item's
        /// 1-based position. Both FDTI and FCMN must be readable or the method returns false before
        /// touching menu.
        /// </summary>
        public bool GetCommonBlockMenu(string itemName, ref CommonBlockMenu menu)
        {
            bool retVal = false;

            List<EdfFDTIContent> commonBlockDataItemList;

            //get FDTI
            retVal = this.GetCommonBlockDataItemInfoList(out commonBlockDataItemList);
            if (!retVal)
            {
                return false;
            }

            //get FCMN
            List<EdfFCMNContent> commonBlockMenuList;

            retVal = this.GetCommonBlockMenuList(out commonBlockMenuList);
            if (!retVal)
            {
                return false;
            }

            // IndexNo, IsMenuItem and incDecMethod carry the matching item's position and entry
            // method from the search loop to the FCMN lookup below.
            uint IndexNo = 0;

            bool IsMenuItem = false;

            UInt32 incDecMethod = 0;

            for (int i = 0; i < commonBlockDataItemList.Count; i++)
            {
                // Names are compared with ordinal, case-sensitive string.Equals; the loop breaks
                // in both branches, so only the first matching FDTI entry counts.
                if (commonBlockDataItemList[i].ItemName.Equals(itemName))
                {
                    // MENULABEL, MENUDATA and MENUNUMBER count as menus. Any other entry method
                    // gives a new menu object with HasMenu false, and no FCMN lookup follows.
                    if (commonBlockDataItemList[i].IncDecMethod == Misc.COMMON_BLOCK_ENTRY_METHOD_MENULABEL ||
                        commonBlockDataItemList[i].IncDecMethod == Misc.COMMON_BLOCK_ENTRY_METHOD_MENUDATA ||
                        commonBlockDataItemList[i].IncDecMethod == Misc.COMMON_BLOCK_ENTRY_METHOD_MENUNUMBER)
                    {
                        menu = new CommonBlockMenu();

                        menu.HasMenu = true;

                        // The FDTI list holds the whole fixed table in file order, so its index
                        // plus one is the key FCMN uses: the entry at i = 4 is matched by an FCMN
                        // record with ItemNo 5.
                        IndexNo = (uint)(i + 1);

                        incDecMethod = commonBlockDataItemList[i].IncDecMethod;

                        IsMenuItem = true;
                        break;
                    }
                    else
                    {
                        menu = new CommonBlockMenu();

                        menu.HasMenu = false;

                        break;
                    }
                }
            }

            // If no FDTI name matched, menu is left as the caller passed it and the method still
            // returns true. If a menu item matched but no FCMN record has its ItemNo, menu stays
            // the HasMenu = true object created above.
            if (IsMenuItem)
            {
                foreach (EdfFCMNContent fCMN in commonBlockMenuList)
                {
                    if (fCMN.ItemNo == IndexNo)
                    {
                        List<CommonBlockMenuItem> menuItemList = new List<CommonBlockMenuItem>();

                        for (int i = 0; i < fCMN.CommonBlockMenuItems.Length; i++)
                        {
                            // For MENUDATA and MENULABEL, a slot whose label decodes to nothing
                            // once NUL characters are removed is skipped, so blank slots never
                            // appear. MENUNUMBER keeps every slot, blank or not.
                            if ((incDecMethod == Misc.COMMON_BLOCK_ENTRY_METHOD_MENUDATA ||
                                    incDecMethod == Misc.COMMON_BLOCK_ENTRY_METHOD_MENULABEL) &&
                                    Encoding.Default.GetString(fCMN.CommonBlockMenuItems[i].Label).Replace("\0", "") == "")
                            {
                                continue;
                            }

                            if (incDecMethod == Misc.COMMON_BLOCK_ENTRY_METHOD_MENUDATA)
                            {
                                // MENUDATA pairs each label with the data bytes stored in the same
                                // slot.
                                CommonBlockMenuItem menuItem = new CommonBlockMenuItem(fCMN.CommonBlockMenuItems[i].Label, fCMN.CommonBlockMenuItems[i].Data);
                                menuItemList.Add(menuItem);
                            }
                            else if (incDecMethod == Misc.COMMON_BLOCK_ENTRY_METHOD_MENULABEL)
                            {
                                // MENULABEL puts an empty byte array first and the label bytes in
                                // the position that MENUDATA fills with data.
                                CommonBlockMenuItem menuItem = new CommonBlockMenuItem(Encoding.ASCII.GetBytes(""), fCMN.CommonBlockMenuItems[i].Label);
                                menuItemList.Add(menuItem);
                            }
                            else if (incDecMethod == Misc.COMMON_BLOCK_ENTRY_METHOD_MENUNUMBER)
                            {
                                // MENUNUMBER makes the second value from the slot position as
                                // ASCII digits: i = 0 gives "1" and i = 9 gives "10". No slots are
                                // skipped in this mode, so the numbers follow the FCMN slot order
                                // with no gaps.
                                CommonBlockMenuItem menuItem = new CommonBlockMenuItem(fCMN.CommonBlockMenuItems[i].Label, Encoding.ASCII.GetBytes((i + 1).ToString()));
                                menuItemList.Add(menuItem);
                            }
                        }

                        CommonBlockMenuItem[] menuStr = menuItemList.ToArray();

                        // The menu built from the collected items replaces the placeholder, and
                        // only the first FCMN record with the matching ItemNo is used.
                        CommonBlockMenu commonBlockMenu = new CommonBlockMenu(menuStr);

                        menu = commonBlockMenu;
                        break;
                    }

                }

            }


            return true;
        }

       

        /// <summary>
        /// Reads the display data type of the first FDTI item whose name matches; type is a ref
        /// parameter and keeps its incoming value unless a matching item is found.
        /// </summary>
        public bool GetCommonBlockItemDataType(string itemName, ref CommonBlockItemDataType type)
        {
            bool retVal = false;

            List<EdfFDTIContent> commonBlockDataItemList;

            //get FDTI
            retVal = this.GetCommonBlockDataItemInfoList(out commonBlockDataItemList);
            if (!retVal)
            {
                return false;
            }

            for (int i = 0; i < commonBlockDataItemList.Count; i++)
            {
                if (commonBlockDataItemList[i].ItemName.Equals(itemName))
                {
                    // CDataType codes 0, 1 and 2 map to SettingValue, Parameter and ResultData.
                    // Any other code sets Unknown and returns false at once.
                    switch (commonBlockDataItemList[i].DispFormat.CDataType)
                    {
                        case 0:
                            type = CommonBlockItemDataType.SettingValue;
                            break;
                        case 1:
                            type = CommonBlockItemDataType.Parameter;
                            break;
                        case 2:
                            type = CommonBlockItemDataType.ResultData;
                            break;
                        default:
                            type = CommonBlockItemDataType.Unknown;
                            return false;
                    }

                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Copies the comment of the first FDTI item with the given name, using the same ordinal
        /// name match as the other lookups; comment is changed only on a match.
        /// </summary>
        public bool GetCommenBlockItemComment(string itemName, ref string comment)
        {
            bool retVal = false;

            List<EdfFDTIContent> commonBlockDataItemList;

            //get FDTI
            retVal = this.GetCommonBlockDataItemInfoList(out commonBlockDataItemList);
            if (!retVal)
            {
                return false;
            }

            for (int i = 0; i < commonBlockDataItemList.Count; i++)
            {
                if (commonBlockDataItemList[i].ItemName.Equals(itemName))
                {
                    comment = commonBlockDataItemList[i].ItemComment;

                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so the list must not be null and
        /// calling twice with the same list repeats every entry.
        /// </summary>
        public bool GetCommonBlockItems(ref List<CommonBlockItemDefinition> commonBlockItems)
        {
            bool retVal = false;

            List<EdfFDTIContent> commonBlockDataItemList;

            //get FDTI
            retVal = this.GetCommonBlockDataItemInfoList(out commonBlockDataItemList);
            if (!retVal)
            {
                return false;
            }

            foreach (EdfFDTIContent item in commonBlockDataItemList)
            {
                // Unused FDTI slots have an empty name and are skipped, so the output holds only
                // defined items, in table order.
                if (item.ItemName=="") continue;

                CommonBlockItemDefinition tempItem = new CommonBlockItemDefinition();

                tempItem.Array1 = item.Array1;

                tempItem.Array2 = item.Array2 ;

                tempItem.ItemComment = item.ItemComment;

                // The code is cast straight to the enum rather than passed through the switch in
                // GetCommonBlockItemDataType, so the result depends on the enum's underlying
                // values and an unknown code is not turned into Unknown.
                tempItem.ItemDataType = (CommonBlockItemDataType)item.DispFormat.CDataType;

                tempItem.ItemInitialValue = item.ItemInitialValue;

                tempItem.ItemName = item.ItemName;

                commonBlockItems.Add(tempItem);

            }

            return true;
        }

        //get FDTI
        private bool GetCommonBlockDataItemInfoList(out List<EdfFDTIContent> commonBlockDataItemList)
        {
            // Shared by every common block item lookup. Each call rereads and decodes the whole
            // FDTI section; nothing is cached between calls.
            commonBlockDataItemList = new List<EdfFDTIContent>();

            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "FDTI");
            if (byteContent == null)
            {
                return false;
            }

            // FDTI is a fixed table of COMMON_BLOCK_DATA_ITEM_NUMBER records, empty ones included,
            // and any other length is rejected. On success the list therefore always has that many
            // entries, which is what lets GetCommonBlockMenu treat list position plus one as the
            // FCMN ItemNo.
            if (byteContent.Length != Misc.COMMON_BLOCK_DATA_ITEM_NUMBER * Marshal.SizeOf(typeof(EdfFDTIContent)))
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent FDTI error");
                return false;
            }

            for (int i = 0; i < Misc.COMMON_BLOCK_DATA_ITEM_NUMBER; i++)
            {
                // A fresh buffer and struct are made for each record, so nothing from a previous
                // record can carry over.
                byte[] singleContent = new byte[Marshal.SizeOf(typeof(EdfFDTIContent))];

                EdfFDTIContent fDTI = new EdfFDTIContent();

                Array.Copy(byteContent, i * Marshal.SizeOf(typeof(EdfFDTIContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfFDTIContent)));
                try
                {
                    // One undecodable record fails the whole table: the error is logged and false
                    // is returned, and the list keeps the records already added.
                    fDTI = EdfFileAccessor.Deserialize<EdfFDTIContent>(ref singleContent);
                }
                catch (System.Exception e)
                {
                    Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                    return false;
                }

                commonBlockDataItemList.Add(fDTI);
            }
            return true;
        }

        //get FCMN
        private bool GetCommonBlockMenuList(out List<EdfFCMNContent> commonBlockMenuList)
        {
            // FCMN records are returned in file order. GetCommonBlockMenu searches them by ItemNo
            // rather than by position, so the table may be sparse.
            commonBlockMenuList = new List<EdfFCMNContent>();

            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "FCMN");
            if (byteContent == null) {
                return false;
            }

            // FCMN is variable-length: any whole number of records passes, including zero, which
            // gives an empty list and true.
            if (byteContent.Length % Marshal.SizeOf(typeof(EdfFCMNContent)) != 0)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent FCMN error");
                return false;
            }

            byte[] singleContent = new byte[Marshal.SizeOf(typeof(EdfFCMNContent))];

            EdfFCMNContent fCMN = new EdfFCMNContent();

            // num is computed once from the length that was already checked to divide evenly, so
            // the loop never reads a partial record.
            int num = byteContent.Length / Marshal.SizeOf(typeof(EdfFCMNContent));
            for (int i = 0; i < num; i++)
            {
                Array.Copy(byteContent, i * Marshal.SizeOf(typeof(EdfFCMNContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfFCMNContent)));
                try
                {
                    fCMN = EdfFileAccessor.Deserialize<EdfFCMNContent>(ref singleContent);
                }
                catch (System.Exception e)
                {
                    Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                    return false;
                }

                commonBlockMenuList.Add(fCMN);
            }
            return true;
        }

        /// <summary>
        /// Reads UTCB, OPCB and GNCB in that order into the caller's lists and stops at the first
        /// section that fails. Lists filled by earlier sections keep what was appended, so a false
        /// return can leave partial results. All three lists are appended to, not cleared.
        /// </summary>
        public bool GetUnitCommonBlk(ref List<CommonBlockUnit> commonBlockUnitList,
            ref List<CommonBlockOperation> commonBlockOperationList,
            ref List<CommonBlockGenericName> commonBlockGenericNameList)
        {

            bool retVal;

            // unit common block

            retVal = GetEdfUTCBContent(ref commonBlockUnitList);

            if (!retVal)
            {
                return false;
            }

            // operation common block

            retVal = GetEdfOPCBContent(ref commonBlockOperationList);

            if (!retVal)
            {
                return false;
            }

            // generic name common block

            retVal = GetEdfGNCBContent(ref commonBlockGenericNameList);

            if (!retVal)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ARRY holds one record. Its two fields are written to the ref parameters only on success,
        /// so on a false return they keep the caller's values.
        /// </summary>
        public bool GetEdfARRYContent(ref CommonBlockArrayCorrespondenceType array1, ref CommonBlockArrayCorrespondenceType array2)
        {
            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "ARRY");
            if (byteContent == null)
            {
                return false;
            }

            if (byteContent.Length != Marshal.SizeOf(typeof(EdfARRYContent)))
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent FCMN error");
                return false;
            }

            byte[] singleContent = new byte[Marshal.SizeOf(typeof(EdfARRYContent))];

            EdfARRYContent aRRY = new EdfARRYContent();

            // The whole section is copied into a separate record-sized buffer before
            // deserializing, so the buffer passed by ref is not the section buffer itself.
            Array.Copy(byteContent, singleContent, Marshal.SizeOf(typeof(EdfARRYContent)));
            try
            {
                aRRY = EdfFileAccessor.Deserialize<EdfARRYContent>(ref singleContent);
            }
            catch (System.Exception e)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                return false;
            }

            array1 = aRRY.Array1;
            array2 = aRRY.Array2;

            return true;
        }

        /// <summary>
        /// get unit common blocks
        /// </summary>
        /// <returns></returns>
        private bool GetEdfUTCBContent(ref List<CommonBlockUnit> commonBlockUnitList)
        {

            // Each UTCB record becomes one CommonBlockUnit appended to the caller's list, which
            // must not be null. Zero-length content is accepted and adds nothing.
            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle,"UTCB");
            if (byteContent == null)
            {
                return false;
            }

            // The record count must be whole; content with a remainder is rejected before any
            // record is decoded, so nothing is appended in that case.
            if (byteContent.Length % Marshal.SizeOf(typeof(EdfUTCBContent)) != 0)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent FCMN error");
                return false;
            }

            byte[] singleContent;

            EdfUTCBContent uTCB;

            int num = byteContent.Length / Marshal.SizeOf(typeof(EdfUTCBContent));
            for (int i = 0; i < num; i++)
            {
                // A new buffer and struct are made per record, as in the FDTI reader.
                singleContent = new byte[Marshal.SizeOf(typeof(EdfUTCBContent))];

                uTCB = new EdfUTCBContent();

                Array.Copy(byteContent, i * Marshal.SizeOf(typeof(EdfUTCBContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfUTCBContent)));
                try
                {
                    uTCB = EdfFileAccessor.Deserialize<EdfUTCBContent>(ref singleContent);
                }
                catch (System.Exception e)
                {
                    Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                    return false;
                }

                CommonBlockUnit commonBlockUnit = new CommonBlockUnit();

                commonBlockUnit.UnitName = uTCB.UnitName;
                // The name array is sized from the record's own CommonNames array, so every slot
                // is copied across, empty names included.
                string[] commonName = new string[uTCB.CommonNames.Length];

                for (int j = 0; j < uTCB.CommonNames.Length; j++)
                {
                    commonName[j] = uTCB.CommonNames[j].CommonName;
                }

                commonBlockUnit.CommonNames = commonName;

                commonBlockUnitList.Add(commonBlockUnit);
            }

            return true;
        }       

        /// <summary>
        /// get operation common block
        /// </summary>
        /// <returns></returns>
        private bool GetEdfOPCBContent(ref List<CommonBlockOperation> commonBlockOperationList)
        {
            // Each OPCB record becomes one CommonBlockOperation, built the same way as the UTCB
            // units: the operation name plus every common name slot.
            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle, "OPCB");
            if (byteContent == null)
            {
                return false;
            }

            if (byteContent.Length % Marshal.SizeOf(typeof(EdfOPCBContent)) != 0)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent FCMN error");
                return false;
            }

            byte[] singleContent;

            EdfOPCBContent oPCB;

            // A section of 3 × SizeOf(EdfOPCBContent) bytes gives num = 3 and three appended
            // operations.
            int num = byteContent.Length / Marshal.SizeOf(typeof(EdfOPCBContent));
            for (int i = 0; i < num; i++)
            {
                singleContent = new byte[Marshal.SizeOf(typeof(EdfOPCBContent))];

                oPCB = new EdfOPCBContent();

                Array.Copy(byteContent, i * Marshal.SizeOf(typeof(EdfOPCBContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfOPCBContent)));
                try
                {
                    oPCB = EdfFileAccessor.Deserialize<EdfOPCBContent>(ref singleContent);
                }
                catch (System.Exception e)
                {
                    Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                    return false;
                }

                CommonBlockOperation commonBlockOperation = new CommonBlockOperation();
                commonBlockOperation.OperationName = oPCB.OperationName;
                // Like the unit reader, this copies every CommonNames slot and does not drop empty
                // names.
                string[] commonName = new string[oPCB.CommonNames.Length];

                for (int j = 0; j < oPCB.CommonNames.Length; j++)
                {
                    commonName[j] = oPCB.CommonNames[j].CommonName;
                }

                commonBlockOperation.CommonNames = commonName;

                commonBlockOperationList.Add(commonBlockOperation);
            }

            return true;
        }

        /// <summary>
        /// get generic name common block
        /// </summary>
        /// <returns></returns>
        private bool GetEdfGNCBContent(ref List<CommonBlockGenericName> commonBlockGenericNameList)
        {
            // Each GNCB record becomes one CommonBlockGenericName holding the generic name and all
            // of its common name slots; zero-length content adds nothing and returns true.
            byte[] byteContent = EdfFileAccessor.GetSpecifiedContent(this.handle,"GNCB");
            if (byteContent == null)
            {
                return false;
            }

            if (byteContent.Length % Marshal.SizeOf(typeof(EdfGNCBContent)) != 0)
            {
                Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), "Size of conent FCMN error");
                return false;
            }

            byte[] singleContent;

            EdfGNCBContent gNCB;

            int num = byteContent.Length / Marshal.SizeOf(typeof(EdfGNCBContent));
            for (int i = 0; i < num; i++)
            {
                singleContent = new byte[Marshal.SizeOf(typeof(EdfGNCBContent))];

                gNCB = new EdfGNCBContent();

                Array.Copy(byteContent, i * Marshal.SizeOf(typeof(EdfGNCBContent)), singleContent, 0, Marshal.SizeOf(typeof(EdfGNCBContent)));
                try
                {
                    gNCB = EdfFileAccessor.Deserialize<EdfGNCBContent>(ref singleContent);
                }
                catch (System.Exception e)
                {
                    Logger.SetLog(LogType.INFO, 0, Misc.GetErrorSourceLocation(), e.Message);
                    // A decode failure stops the loop. Generic names already appended stay in the
                    // caller's list, which GetUnitCommonBlk passes on with its false result.
                    return false;
                }

                CommonBlockGenericName commonBlockGenericName = new CommonBlockGenericName();
                commonBlockGenericName.GenericName = gNCB.GenericName;

                string[] commonName = new string[gNCB.CommonNames.Length];

                for (int j = 0; j < gNCB.CommonNames.Length; j++)
                {
                    commonName[j] = gNCB.CommonNames[j].CommonName;
                }

                commonBlockGenericName.CommonNames = commonName;

                commonBlockGenericNameList.Add(commonBlockGenericName);
            }

            return true;
        }
    }
}
