/*
 * Decides whether cached HMI build output is stale, mostly by matching a project's changed-file
 * list against the configuration files that a window or an alarm/event item depends on.
 * InitializeFromManager must run first. It stores the project directory and the changed-file list
 * in static fields, loads the current macro file names, and collects the GUID-named,
 * extension-less files found in a directory resolved from the project path. The public checks then
 * read build-cache tables through BuildCacheDAL to learn what each window uses. Most dependency
 * tests end in IsWindowFileChanged, which compares a changed file's write time with the matching
 * window entry. Because all state is static, one project is checked at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Torvoto;
using FenviDor.Build.Metadata;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;

namespace BuildCache
{
    /// <summary>
    /// hmi工程依赖分析类
    /// </summary>
    internal class BuildCacheChecker
    {
        #region Field

        /// <summary>
        /// Project root passed to HmiPathManager and PathResolver; it is set only by
        /// InitializeFromManager.
        /// </summary>
        private static DirectoryName projectDirectory;
        /// <summary>
        /// Files reported changed by the metadata manager. Null means there is no change
        /// information, so every file-based check answers false.
        /// </summary>
        private static IList<FileMetadata> changedFileMetadatas;
        /// <summary>
        /// Window entries, one per extension-less, GUID-named file in the resolved directory.
        /// RefreshChangedFiles rebuilds it, and IsWindowFileChanged searches it for an entry newer
        /// than a changed dependency.
        /// </summary>
        private static IList<FileMetadata> needRebuildFileMetadatas;
        /// <summary>
        /// Macro file names as strings, compared case-sensitively with macro ids to detect macros
        /// that no longer exist.
        /// </summary>
        private static List<string> ExistMacroFileNames;

        #endregion

        #region InitializeFromManager

        /// <summary>
        /// 初始化已改变列表/需生成列表
        /// </summary>
        /// <param name="buildFileMetadataManager">build文件集合</param>
        public static void InitializeFromManager(MetadataManager buildFileMetadataManager)
        {
            // Rejects a null manager before any static field is assigned, so the state from an
            // earlier call stays in place.
            if (buildFileMetadataManager == null)
            {
                throw new ArgumentNullException("buildFileMetadataManager");
            }
            projectDirectory = buildFileMetadataManager.ProjectDirectory;
            changedFileMetadatas = buildFileMetadataManager.ChangedFileMetadatas;

            // A fresh list on every call, so entries from a previously initialized project do not
            // carry over.
            needRebuildFileMetadatas = new List<FileMetadata>();

            // Both calls read the fields assigned above, so they must come after those
            // assignments.
            ReloadMacroFileNames();
            RefreshChangedFiles();
        }

        private static void ReloadMacroFileNames()
        {
            ExistMacroFileNames = HmiPathManager.Macro.GetMacroFileNames(projectDirectory).Select(fileName => fileName.ToString()).ToList();
        }

        private static void RefreshChangedFiles()
        {
            // Cleared first so that a repeated call does not accumulate duplicate entries.
            needRebuildFileMetadatas.Clear();

            if (changedFileMetadatas != null)
            {
                // With no changed files, IsWindowFileChanged cannot find a dependency to compare,
                // so the directory scan is skipped and the list stays empty.
                if (changedFileMetadatas.Count > 0)
                {
                    var directoryName = (DirectoryName)PathResolver.GMP0WSXlIf((string)projectDirectory);
                    // A missing directory leaves the list empty instead of failing.
                    if (Directory.Exists((string)directoryName))
                    {
                        Directory.EnumerateFiles((string)directoryName).ForEach((fullName) =>
                        {
                            var fileName = new Torvoto.FileName(fullName);
                            // Only extension-less files are kept. A file named by a GUID alone
                            // passes, while the same GUID followed by ".xml" is skipped.
                            if (!string.IsNullOrEmpty(fileName.GetExtension()))
                            {
                                return;
                            }
                            Guid eventId;
                            // The name must parse as a GUID, because IsWindowFileChanged later
                            // matches these entries against the string form of a window id.
                            if (!Guid.TryParse(fileName.GetFileNameWithoutExtension(), out eventId))
                            {
                                return;
                            }
                            // The FileName and LastWriteDateTime of the resulting FileMetadata are
                            // what IsWindowFileChanged reads later.
                            needRebuildFileMetadatas.Add((FileMetadata)BuildLog.BaohUR1T7v(projectDirectory, fileName));
                        });
                    }
                }
            }
        }
        #endregion

        #region Window

        /// <summary>
        /// 窗口文件不存在或已改变
        /// </summary>
        /// <param name="windowFileName">窗口文件</param>
        public static bool HasValidWindowFile(FileName windowFileName)
        {
            string windowName = windowFileName.GetFileNameWithoutExtension();
            var windowDirectory = (DirectoryName)PathResolver.GMP0WSXlIf((string)projectDirectory);
            // If no file named after the window exists in the resolved directory, true is returned
            // without consulting the changed list.
            if (!File.Exists((string)windowDirectory.CombineFile(windowName)))
            {
                return true;
            }
            // Without change information, nothing can be judged changed.
            if (changedFileMetadatas == null)
            {
                return false;
            }
            // The window's own name serves both as its id and as the changed file to look for, and
            // new Guid throws FormatException if that name is not a GUID. The result is true when
            // a changed entry with that name exists and no window entry is newer than it.
            return IsWindowFileChanged(new Guid(windowName), windowName);
        }

        /// <summary>
        /// 检查开关量状态窗口及窗口使用的资源是否发生变化
        /// </summary>
        /// <param name="windowId">窗口Id</param>
        /// <param name="isCheckSwitchChanged">是否检查开关量窗口改变</param>
        public static bool IsWindowCacheStale(Guid windowId, bool isCheckSwitchChanged)
        {
            // The checks return on the first hit, in this order: window absent from the switch
            // cache, switch window changed, then resources.
            if (BuildCacheDAL.IsSwitchWindowNotExisted(windowId.ToString()))
            {
                return true;
            }
            // The switch-changed query runs only when the caller asks for it; otherwise only
            // existence and resources count.
            if (isCheckSwitchChanged && BuildCacheDAL.IsSwitchWindowChanged(windowId.ToString()))
            {
                return true;
            }

            return IsWindowResourceChanged(windowId);
        }

        public static bool ResetSwitchOrderCache()
        {
            // Returns whatever BuildCacheDAL reports for the reset; no static field here is
            // touched.
            return BuildCacheDAL.ResetBuildCacheWindowSwitchIsOrderIdChanged();
        }
        #endregion

        #region NeedsRebuild

        /// <summary>
        /// Returns true at the first stale dependency of any alarm/event item. Null or empty input
        /// yields false unless the detail-info file itself changed. Checks that pass Guid.Empty
        /// make IsWindowFileChanged report any matching changed file without comparing write times.
        /// </summary>
        public static bool NeedsRebuild(List<AlertAndEventItemModel> alertAndEventItemCollections)
        {
            //是否需要重新编译
            var isNeed = false;
            //取出报警/事件详情文件列表
            if (changedFileMetadatas != null)
            {
                // Matches the whole FileName value, whereas IsWindowFileChanged removes the
                // extension before comparing.
                if (changedFileMetadatas.Any(x => x.FileName == "AlarmAndEventDetailInfo"))
                {
                    isNeed = true;
                    return isNeed;
                }
            }
            if (alertAndEventItemCollections != null && alertAndEventItemCollections.Count > 0)
            {
                foreach (var m in alertAndEventItemCollections)
                {
                    if (m.TriggerConditionCollection != null && m.TriggerConditionCollection.Count > 0)
                    {
                        foreach (var r in m.TriggerConditionCollection)
                        {
                            // Boolean conditions depend only on a bit address; word conditions
                            // depend on a word address and possibly on two operand addresses.
                            if (r.ConditionModel == AddressType.Boolean)
                            {
                                if (IsContainLabelAddress(r.BitAddressInfo))
                                {
                                    return true;
                                }
                            }
                            else if (r.ConditionModel == AddressType.Word)
                            {
                                if (IsContainLabelAddress(r.WordAddressInfo))
                                {
                                    return true;
                                }
                                // Operand A counts only when its Type is NumberType.Address rather
                                // than a literal.
                                if (r.ConditionValue.AValue.Type == NumberType.Address)
                                {
                                    if (IsContainLabelAddress(r.ConditionValue.AValue.Variable))
                                    {
                                        return true;
                                    }
                                }
                                // Operand B is consulted only when a second relationship is set,
                                // that is, when RelationshipAB is not None.
                                if (r.ConditionValue.RelationshipAB != RelationshipType.None)
                                {
                                    if (r.ConditionValue.BValue.Type == NumberType.Address)
                                    {
                                        if (IsContainLabelAddress(r.ConditionValue.BValue.Variable))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Text usage takes one branch: a text-library item checks the text library
                    // file, and a string-table item checks both string table files.
                    if (m.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.TextLibrary)
                    {
                        if (IsTextLibraryWindowChanged(Guid.Empty))
                        {
                            return true;
                        }
                    }
                    else if (m.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.StringTable)
                    {
                        if (IsStringTableWindowChanged(Guid.Empty))
                        {
                            return true;
                        }
                    }
                    // Items with IsSong set depend on the audio configuration file.
                    if (m.IsSong)
                    {
                        if (IsAudioWindowChanged(Guid.Empty))
                        {
                            return true;
                        }
                    }

                    // Before, after and restore actions are checked the same way. A macro id
                    // absent from ExistMacroFileNames, a stale bit or word address, or a popup
                    // window that OperationRecordDAL no longer finds each forces a rebuild.
                    if (m.BeforeAction != null)
                    {
                        if (m.BeforeAction.IsMacro)
                        {
                            //宏是否存在
                            if (!ExistMacroFileNames.Contains(m.BeforeAction.MacroID.ToString()))
                            {
                                return true;
                            }
                        }
                        if (m.BeforeAction.IsBitAddr)
                        {
                            if (IsContainLabelAddress(m.BeforeAction.BitAddress))
                            {
                                return true;
                            }
                        }
                        if (m.BeforeAction.IsWordAddr)
                        {
                            if (IsContainLabelAddress(m.BeforeAction.WordAddress))
                            {
                                return true;
                            }
                        }
                        if (m.BeforeAction.IsPopupWindow)
                        {
                            if (!OperationRecordDAL.IsWindowExist(m.BeforeAction.WindowId.ToString()))
                            {
                                return true;
                            }
                        }
                    }
                    if (m.AfterAction != null)
                    {
                        if (m.AfterAction.IsMacro)
                        {
                            //宏是否存在
                            if (!ExistMacroFileNames.Contains(m.AfterAction.MacroID.ToString()))
                            {
                                return true;
                            }
                        }
                        if (m.AfterAction.IsBitAddr)
                        {
                            if (IsContainLabelAddress(m.AfterAction.BitAddress))
                            {
                                return true;
                            }
                        }
                        if (m.AfterAction.IsWordAddr)
                        {
                            if (IsContainLabelAddress(m.AfterAction.WordAddress))
                            {
                                return true;
                            }
                        }
                        if (m.AfterAction.IsPopupWindow)
                        {
                            if (!OperationRecordDAL.IsWindowExist(m.AfterAction.WindowId.ToString()))
                            {
                                return true;
                            }
                        }
                    }
                    if (m.RestoreAction != null)
                    {
                        if (m.RestoreAction.IsMacro)
                        {
                            //宏是否存在
                            if (!ExistMacroFileNames.Contains(m.RestoreAction.MacroID.ToString()))
                            {
                                return true;
                            }
                        }
                        if (m.RestoreAction.IsBitAddr)
                        {
                            if (IsContainLabelAddress(m.RestoreAction.BitAddress))
                            {
                                return true;
                            }
                        }
                        if (m.RestoreAction.IsWordAddr)
                        {
                            if (IsContainLabelAddress(m.RestoreAction.WordAddress))
                            {
                                return true;
                            }
                        }
                        if (m.RestoreAction.IsPopupWindow)
                        {
                            if (!OperationRecordDAL.IsWindowExist(m.RestoreAction.WindowId.ToString()))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached only when no dependency was stale, so isNeed is still false here.
            return isNeed;
        }
        #endregion

        #region IsWindowResourceChanged

        /// <summary>
        /// Reads the window's cached resource flags from the first row only. A null or empty table
        /// means nothing is recorded, so the result is false.
        /// </summary>
        private static bool IsWindowResourceChanged(Guid id)
        {
            DataTable windowInfo = BuildCacheDAL.GetBuildCacheWindowInfoById(id.ToString());
            if (windowInfo == null || windowInfo.Rows.Count <= 0)
            {
                return false;
            }
            var row = windowInfo.Rows[0];

            // Each Has* column is read as text and passed to bool.Parse, so it must hold True or
            // False in any letter case. The related check runs only when the flag is true, and the
            // first stale resource ends the scan.
            if (row["HasDataSample"] != null && bool.Parse(row["HasDataSample"].ToString()) && IsDataSampleWindowChanged(id))
            {
                return true;
            }
            if (row["HasPicture"] != null && bool.Parse(row["HasPicture"].ToString()) && IsGraphWindowChanged(id))
            {
                return true;
            }
            if (row["HasTextLib"] != null && bool.Parse(row["HasTextLib"].ToString()) && IsTextLibraryWindowChanged(id))
            {
                return true;
            }
            if (row["HasAddressLabel"] != null && bool.Parse(row["HasAddressLabel"].ToString()) && IsAddressLabelWindowChanged(id))
            {
                return true;
            }
            if (row["HasAudio"] != null && bool.Parse(row["HasAudio"].ToString()) && IsAudioWindowChanged(id))
            {
                return true;
            }
            if (row["HasWatchAddress"] != null && bool.Parse(row["HasWatchAddress"].ToString()) && IsWatchAddressWindowChanged(id))
            {
                return true;
            }
            if (row["HasTagDevice"] != null && bool.Parse(row["HasTagDevice"].ToString()) && IsDeviceTagWindowChanged(id))
            {
                return true;
            }
            // HasStructTagDevice is answered by the variable tag node files of the window's type-2
            // properties, not by a single configuration file.
            if (row["HasStructTagDevice"] != null && bool.Parse(row["HasStructTagDevice"].ToString()) && IsPropertyWindowChanged(id))
            {
                return true;
            }
            // HasMacro checks for macros that no longer exist rather than for file changes.
            if (row["HasMacro"] != null && bool.Parse(row["HasMacro"].ToString()) && IsMacroWindowChanged(id))
            {
                return true;
            }
            if (row["HasFomular"] != null && bool.Parse(row["HasFomular"].ToString()) && IsFormulaWindowChanged(id))
            {
                return true;
            }
            if (row["HasStringTable"] != null && bool.Parse(row["HasStringTable"].ToString()) && IsStringTableWindowChanged(id))
            {
                return true;
            }
            if (row["HasFontStyle"] != null && bool.Parse(row["HasFontStyle"].ToString()) && IsFontStyleWindowChanged(id))
            {
                return true;
            }

            return false;
        }

        private static bool IsDataSampleWindowChanged(Guid id)
        {
            // The configuration file name without its extension is what IsWindowFileChanged
            // matches against changed entries; the wrappers below follow the same pattern.
            return IsWindowFileChanged(id, HmiPathManager.Configurations.GetDataSampleConfigFileName(projectDirectory).GetFileNameWithoutExtension());
        }

        private static bool IsGraphWindowChanged(Guid id)
        {
            return IsWindowFileChanged(id, HmiPathManager.GraphLibrary.GetGraphConfigFileName(projectDirectory).GetFileNameWithoutExtension());
        }

        private static bool IsTextLibraryWindowChanged(Guid id)
        {
            return IsWindowFileChanged(id, HmiPathManager.GetTextLibraryFileName(projectDirectory).GetFileNameWithoutExtension());
        }

        private static bool IsAddressLabelWindowChanged(Guid id)
        {
            return IsWindowFileChanged(id, HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(projectDirectory).GetFileNameWithoutExtension());
        }

        private static bool IsAudioWindowChanged(Guid id)
        {
            return IsWindowFileChanged(id, HmiPathManager.Audio.GetAudioConfigFileName(projectDirectory).GetFileNameWithoutExtension());
        }

        private static bool IsWatchAddressWindowChanged(Guid id)
        {
            return IsWindowFileChanged(id, HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(projectDirectory).GetFileNameWithoutExtension());
        }

        private static bool IsDeviceTagWindowChanged(Guid id)
        {
            return IsWindowFileChanged(id, HmiPathManager.DeviceTagLibTable.GetDeviceTagLibTableConfigFileName(projectDirectory).GetFileNameWithoutExtension());
        }

        /// <summary>
        /// 根据窗口使用的属性检查变量节点是否发生改变
        /// </summary>
        /// <param name="windowId">窗口Id</param>
        /// <returns>true/false改变/未改变</returns>
        private static bool IsPropertyWindowChanged(Guid windowId)
        {
            var result = false;
            // Rows of property type 2. An empty window id uses the query without a window filter.
            DataTable propertyTable = windowId.Equals(Guid.Empty)
                ? BuildCacheDAL.GetPropertyIdByPropertyType(2)
                : BuildCacheDAL.GetPropertyIdByWindowIdAndpropertyType(windowId.ToString(), 2);
            if (propertyTable == null || propertyTable.Rows.Count <= 0)
            {
                return result;
            }

            foreach (DataRow row in propertyTable.Rows)
            {
                var value = row["PropertyId"];
                Guid propertyId;
                // Rows whose PropertyId is not a GUID are skipped rather than failing the whole
                // check.
                if (!Guid.TryParse(value == null ? null : value.ToString(), out propertyId))
                {
                    continue;
                }
                // Each property id names its own variable tag node file, and the first stale one
                // stops the loop.
                if (IsVariableTagNodeWindowChanged(propertyId, windowId))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 窗口使用的宏是否已不存在
        /// </summary>
        /// <param name="windowId">窗口Id</param>
        /// <returns>true/false改变/未改变</returns>
        private static bool IsMacroWindowChanged(Guid windowId)
        {
            var result = false;
            // Type-1 rows hold macro ids as text, which are compared directly with
            // ExistMacroFileNames.
            DataTable propertyTable = BuildCacheDAL.GetPropertyIdByWindowIdAndpropertyType(windowId.ToString(), 1);
            if (propertyTable == null || propertyTable.Rows.Count <= 0)
            {
                return result;
            }

            foreach (DataRow row in propertyTable.Rows)
            {
                var value = row["PropertyId"];
                var macroId = value == null ? null : value.ToString();
                // Empty ids are ignored. Only an id with no macro file of exactly that name marks
                // the window as changed.
                if (string.IsNullOrEmpty(macroId) || ExistMacroFileNames.Contains(macroId))
                {
                    continue;
                }
                result = true;
                break;
            }
            return result;
        }

        private static bool IsFormulaWindowChanged(Guid id)
        {
            return IsWindowFileChanged(id, HmiPathManager.Formula.GetFormulaLibraryConfigFileName(projectDirectory).GetFileNameWithoutExtension());
        }

        /// <summary>
        /// 判断变量是否需要重新编译
        /// </summary>
        /// <param name="addressInfo">地址实体</param>
        /// <returns>true/false需要/不需要</returns>
        private static bool IsContainLabelAddress(object addressInfo)
        {
            // Expects an AddressModel; the cast throws InvalidCastException for any other type.
            var address = (AddressModel)addressInfo;
            // The label and tag checks pass Guid.Empty, so any change to the relevant file counts,
            // regardless of write times.
            if (address.IsLabelAddress && IsAddressLabelWindowChanged(Guid.Empty))
            {
                return true;
            }
            if (!string.IsNullOrEmpty(address.TagName) && IsDeviceTagWindowChanged(Guid.Empty))
            {
                return true;
            }
            // The variable tag node file is keyed by the address's DeviceId.
            if (!string.IsNullOrEmpty(address.TagName) && IsVariableTagNodeWindowChanged(address.DeviceId, Guid.Empty))
            {
                return true;
            }
            // Falls through to the formula library check, so a changed formula file makes every
            // address report true even without a label or tag.
            return IsFormulaWindowChanged(Guid.Empty);
        }

        private static bool IsVariableTagNodeWindowChanged(Guid dataSampleId, Guid id)
        {
            // Example: an id whose string form is 3f2504e0-4f89-11d3-9a0c-0305e82c3301 gives
            // VariableTagNodeInfo_3f2504e0-4f89-11d3-9a0c-0305e82c3301, since Guid.ToString
            // defaults to the lowercase, hyphenated format.
            var fileName = string.Format("{0}_{1}", "VariableTagNodeInfo", dataSampleId);
            return IsWindowFileChanged(id, fileName);
        }

        private static bool IsStringTableWindowChanged(Guid dataSampleId)
        {
            // A change to either string table file counts, and the second file is not checked once
            // the first reports true. The parameter is passed on as the window id.
            return IsWindowFileChanged(dataSampleId, "StringTableInfo") || IsWindowFileChanged(dataSampleId, "StringTableContent");
        }

        private static bool IsFontStyleWindowChanged(Guid id)
        {
            return IsWindowFileChanged(id, HmiPathManager.GetFontStyleLibFileName(projectDirectory).GetFileNameWithoutExtension());
        }
        #endregion

        #region IsWindowFileChanged

        /// <summary>
        /// Central staleness test. It is false without change information or without a changed file
        /// of this base name. Otherwise it is true for a project-wide check, or when the window has
        /// no entry written after that change.
        /// </summary>
        private static bool IsWindowFileChanged(Guid windowId, string checkFileName)
        {
            if (changedFileMetadatas == null)
            {
                return false;
            }
            FileMetadata fileMetadata = null;
            if (changedFileMetadatas.Count > 0)
            {
                // Only the first changed entry with this base name is used, and names are compared
                // after their extensions are removed.
                fileMetadata = changedFileMetadatas.FirstOrDefault(x => new Torvoto.FileName(x.FileName).GetFileNameWithoutExtension() == checkFileName);
            }
            if (fileMetadata == null)
            {
                return false;
            }
            // Guid.Empty marks a project-wide check, so any matching change counts as stale.
            if (windowId.Equals(Guid.Empty))
            {
                return true;
            }
            // Looks for the window's own entry written later than the change. Example: with a
            // change at 10:00, a window entry at 11:00 is found and false is returned, while an
            // entry at 09:00 or no entry gives null and true. Equal times also count as stale
            // because the comparison is strict.
            var fileMetadataToday = needRebuildFileMetadatas.FirstOrDefault(x => new Torvoto.FileName(x.FileName).GetFileNameWithoutExtension() == windowId.ToString() && x.LastWriteDateTime > fileMetadata.LastWriteDateTime);
            return fileMetadataToday == null;
        }
        #endregion
    }
}
