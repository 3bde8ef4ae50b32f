/*
 * Decides, from per-file metadata, whether compiled windows, the alert/event configuration or a
 * single metadata file must be rebuilt. Initialize must run first: it fills the static state that
 * every other method reads, which is the project directory, the list of changed files, the
 * per-window metadata records found on disk and the macro file names. Window checks read cached
 * flags through BuildCacheDAL and then test only the shared resource files the window uses.
 * CheckChangedFile makes the final decision. A window is stale when a changed resource has no
 * later per-window metadata timestamp. Guid.Empty means that any change counts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Data;

using Torvoto;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Build.Metadata;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using System.Collections;
using PathUtilities;
using AddressMapping;
using Torvoto.Obdetor.Commons.Collections;

namespace BuildMetadataChanges
{
    /// <summary>
    /// 检查工程文件变化，判断窗口是否需要重新编译
    /// </summary>
    internal class ProjectChangeDetector
    {
        /// <summary>
        /// Root directory used to resolve every configuration file name and the metadatas
        /// directory.
        /// </summary>
        private static DirectoryName _projectPath;
        /// <summary>
        /// Files reported as changed by the MetadataManager. When this is null, CheckChangedFile
        /// always returns false, so nothing is reported as changed through that path.
        /// </summary>
        private static IList<FileMetadata> _changedFileMetadatas;
        /// <summary>
        /// Metadata records for the extension-less, GUID-named files in the metadatas directory.
        /// CheckChangedFile compares their write times against those of changed files.
        /// </summary>
        private static IList<FileMetadata> _fileMetadatas;
        /// <summary>
        /// Macro file names as strings. Macro references count as changed when their ID string is
        /// not in this list, so it must be loaded before HasAlertChanges or CheckMacroChanged run.
        /// </summary>
        private static List<string> _macrofileNames;

        /// <summary>
        /// Takes an object that must be a MetadataManager, otherwise the casts below throw. It
        /// overwrites all static state, so a second call replaces the previous project's data.
        /// </summary>
        public static void Initialize(object buildFileMetadataManager)
        {
            if (buildFileMetadataManager == null)
            {
                throw new ArgumentNullException("buildFileMetadataManager");
            }

            // Both values are read from the same manager. The changed list is stored by reference,
            // not copied.
            _projectPath = ((MetadataManager)buildFileMetadataManager).ProjectDirectory;
            _changedFileMetadatas = ((MetadataManager)buildFileMetadataManager).ChangedFileMetadatas;

            // 1 list all file meta
            _fileMetadatas = new List<FileMetadata>();
            // Macros are loaded before the file scan, but neither step depends on the other.
            LoadMacros();
            RefreshNewFiles();
        }

        /// <summary>
        /// Takes an object that must be a FileName. Its name without extension must parse as a
        /// GUID, because new Guid(title) below throws otherwise.
        /// </summary>
        public static bool IsMetadataChanged(object fileName)
        {
            bool result = false;
            string title = ((FileName)fileName).GetFileNameWithoutExtension();

            DirectoryName metadatasDirectory = PathProvider.MetadatasDirectory((string)_projectPath);
            // A missing metadata file means the item was never recorded, so it is treated as
            // changed without consulting the changed list.
            if (!File.Exists((string)metadatasDirectory.CombineFile(title)))
            {
                return true;
            }
            if (_changedFileMetadatas != null)
            {
                // The title is used as both the window ID and the file name. The result is true
                // when that file is in the changed list and its own on-disk metadata record is not
                // newer than the change.
                result = CheckChangedFile(new Guid(title), title);
            }
            return result;
        }

        /// <summary>
        /// 窗口是否需要重新编译
        /// </summary>
        /// <param name="id">窗口ID</param>
        /// <param name="checkSwitchChanged">是否检查开关窗变化</param>
        /// <returns></returns>
        public static bool ShouldRebuildWindow(Guid id, bool checkSwitchChanged)
        {
            // Checks run from cheapest to broadest. A window missing from the switch cache is
            // always rebuilt. A switch change matters only when the caller asks. Only after both
            // does the per-resource comparison run.
            if (BuildCacheDAL.IsSwitchWindowNotExisted(id.ToString()))
            {
                return true;
            }
            if (checkSwitchChanged && BuildCacheDAL.IsSwitchWindowChanged(id.ToString()))
            {
                return true;
            }
            return HasWindowDataChanged(id);
        }

        public static bool ResetOrderIdChanged()
        {
            // Delegates entirely to BuildCacheDAL. The returned flag comes from the data layer,
            // and nothing in this class reads it.
            return BuildCacheDAL.ResetBuildCacheWindowSwitchIsOrderIdChanged();
        }

        private static void LoadMacros()
        {
            // The names are converted to strings once, so later Contains checks compare them with
            // Guid.ToString() output.
            _macrofileNames = HmiPathManager.Macro.GetMacroFileNames(_projectPath).Select(t => t.ToString()).ToList();
        }

        private static void RefreshNewFiles()
        {
            // Cleared first so that repeated calls do not accumulate records.
            _fileMetadatas.Clear();
            // The scan is skipped when nothing changed. That is harmless, because CheckChangedFile
            // returns false before consulting _fileMetadatas whenever no changed file matches.
            if (_changedFileMetadatas != null && _changedFileMetadatas.Count > 0)
            {
                DirectoryName path = PathProvider.MetadatasDirectory((string)_projectPath);
                if (Directory.Exists((string)path))
                {
                    Directory.EnumerateFiles((string)path).ForEach(fullName =>
                    {
                        FileName file = new FileName(fullName);
                        string filename = file.GetFileNameWithoutExtension();
                        // Only files without an extension are kept, so for example "3f2a….xml" is
                        // skipped while a bare GUID name passes on to the next test.
                        if (!string.IsNullOrEmpty(file.GetExtension()))
                        {
                            return;
                        }
                        Guid fileId;
                        // Names that are not GUIDs are ignored. The parsed value itself is not
                        // used; only the successful parse matters.
                        if (!Guid.TryParse(filename, out fileId))
                        {
                            return;
                        }
                        // The record is built from the project path and the file. Its
                        // LastWriteDateTime is what later comparisons rely on.
                        _fileMetadatas.Add(AddressMapper.CreateFileMetadata(_projectPath, file));
                    });
                }
            }
        }

        /// <summary>
        /// 报警事件是否需要更新
        /// </summary>
        /// <param name="listAlertAndEventItemModel">报警事件集合</param>
        /// <returns>是否更新</returns>
        public static bool HasAlertChanges(List<AlertAndEventItemModel> listAlertAndEventItemModel)
        {
            if (_changedFileMetadatas != null)
            {
                // This entry is matched on the full FileName without stripping an extension,
                // unlike CheckChangedFile. Any change to the alarm detail file forces an update.
                if (_changedFileMetadatas.Any(x => x.FileName == "AlarmAndEventDetailInfo")) return true;
            }
            if (listAlertAndEventItemModel != null && listAlertAndEventItemModel.Count > 0)
            {
                foreach (var item in listAlertAndEventItemModel)
                {
                    if (item.TriggerConditionCollection != null && item.TriggerConditionCollection.Count > 0)
                    {
                        foreach (var condition in item.TriggerConditionCollection)
                        {
                            // Bit conditions check only their bit address. Word conditions also
                            // check the A operand and, when a relationship is set, the B operand,
                            // but only for operands that are variables.
                            if (condition.ConditionModel == AddressType.Bit)
                            {
                                if (CheckAddress(condition.BitAddressInfo)) return true;
                            }
                            if (condition.ConditionModel == AddressType.Word)
                            {
                                if (CheckAddress(condition.WordAddressInfo)) return true;
                                if (condition.ConditionValue.AValue.Type == NumberType.Variable)
                                {
                                    if (CheckAddress(condition.ConditionValue.AValue.Variable)) return true;
                                }
                                if (condition.ConditionValue.RelationshipAB != RelationshipType.None)
                                {
                                    if (condition.ConditionValue.BValue.Type == NumberType.Variable)
                                    {
                                        if (CheckAddress(condition.ConditionValue.BValue.Variable)) return true;
                                    }
                                }
                            }
                        }
                    }
                    // All resource checks in this method pass Guid.Empty, so any change to the
                    // text library, string table or audio file triggers an update without
                    // comparing timestamps.
                    if (item.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.TextLib)
                    {
                        if (CheckTextLibraryChanged(Guid.Empty)) return true;
                    }
                    if (item.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.StringTable)
                    {
                        if (CheckStringTableChanged(Guid.Empty)) return true;
                    }

                    if (item.IsSong)
                    {
                        if (CheckAudioChanged(Guid.Empty)) return true;
                    }
                    if (item.BeforeAction != null)
                    {
                        if (item.BeforeAction.IsMacro)
                        {
                            // A macro action whose ID is no longer among the project's macro files
                            // counts as a change.
                            if (!_macrofileNames.Contains(item.BeforeAction.MacroID.ToString())) return true;
                        }
                        if (item.BeforeAction.IsBitAddr)
                        {
                            if (CheckAddress(item.BeforeAction.BitAddress)) return true;
                        }
                        if (item.BeforeAction.IsWordAddr)
                        {
                            if (CheckAddress(item.BeforeAction.WordAddress)) return true;
                        }
                        if (item.BeforeAction.IsPopupWindow)
                        {
                            // A popup target window that the data layer no longer reports as
                            // existing forces an update. The same checks repeat for the after and
                            // restore actions.
                            if (!OperationRecordDAL.IsWindowExist(item.BeforeAction.WindowId.ToString()))
                            {
                                return true;
                            }
                        }
                    }
                    if (item.AfterAction != null)
                    {
                        if (item.AfterAction.IsMacro)
                        {
                            if (!_macrofileNames.Contains(item.AfterAction.MacroID.ToString())) return true;
                        }
                        if (item.AfterAction.IsBitAddr)
                        {
                            if (CheckAddress(item.AfterAction.BitAddress)) return true;
                        }
                        if (item.AfterAction.IsWordAddr)
                        {
                            if (CheckAddress(item.AfterAction.WordAddress)) return true;
                        }
                        if (item.AfterAction.IsPopupWindow)
                        {
                            if (!OperationRecordDAL.IsWindowExist(item.AfterAction.WindowId.ToString()))
                            {
                                return true;
                            }
                        }
                    }
                    if (item.RestoreAction != null)
                    {
                        if (item.RestoreAction.IsMacro)
                        {
                            if (!_macrofileNames.Contains(item.RestoreAction.MacroID.ToString())) return true;
                        }
                        if (item.RestoreAction.IsBitAddr)
                        {
                            if (CheckAddress(item.RestoreAction.BitAddress)) return true;
                        }
                        if (item.RestoreAction.IsWordAddr)
                        {
                            if (CheckAddress(item.RestoreAction.WordAddress)) return true;
                        }
                        if (item.RestoreAction.IsPopupWindow)
                        {
                            if (!OperationRecordDAL.IsWindowExist(item.RestoreAction.WindowId.ToString()))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private static bool CheckAddress(object v)
        {
            // The argument must be an AddressModel, otherwise the cast throws. Callers pass bit,
            // word and variable address properties here.
            AddressModel address = (AddressModel)v;
            // Label addresses depend on the address-label file. Tag-named addresses depend on the
            // device tag library and on the variable tag node file named after the address's
            // DeviceId.
            if (address.IsLabelAddress && CheckAddressLabelChanged(Guid.Empty)) return true;
            if (!string.IsNullOrEmpty(address.TagName))
            {
                if (CheckDeviceTagLibChanged(Guid.Empty)) return true;
                if (CheckVariableTagNodeChanged(address.DeviceId, Guid.Empty)) return true;
            }
            // Reached for every address that passes the earlier tests, so any formula library
            // change returns true for every address checked.
            return CheckFormulaLibChanged(Guid.Empty);
        }

        /// <summary>
        /// 判断窗口引用的资源是否有变化
        /// </summary>
        /// <param name="id">窗口Id</param>
        /// <returns>是否更新</returns>
        private static bool HasWindowDataChanged(Guid id)
        {
            // Only the first row of the cached window record is read. A window with no cached row
            // reports no change here, although ShouldRebuildWindow has already returned true for
            // windows missing from the switch cache.
            DataTable dt = BuildCacheDAL.GetBuildCacheWindowInfoById(id.ToString());
            if (dt == null || dt.Rows.Count <= 0)
            {
                return false;
            }

            DataRow row = dt.Rows[0];
            // Each flag is read as text and parsed with bool.Parse, which accepts only "True" or
            // "False" in any case and throws on anything else. A resource is checked only when its
            // flag is true, and the first changed resource ends the search.
            if (row["HasDataSample"] != null && bool.Parse(row["HasDataSample"].ToString()) && CheckDataSampleChanged(id))
            {
                return true;
            }
            if (row["HasPicture"] != null && bool.Parse(row["HasPicture"].ToString()) && CheckGraphConfigChanged(id))
            {
                return true;
            }
            if (row["HasTextLib"] != null && bool.Parse(row["HasTextLib"].ToString()) && CheckTextLibraryChanged(id))
            {
                return true;
            }
            if (row["HasAddressLabel"] != null && bool.Parse(row["HasAddressLabel"].ToString()) && CheckAddressLabelChanged(id))
            {
                return true;
            }
            if (row["HasAudio"] != null && bool.Parse(row["HasAudio"].ToString()) && CheckAudioChanged(id))
            {
                return true;
            }
            if (row["HasWatchAddress"] != null && bool.Parse(row["HasWatchAddress"].ToString()) && CheckWatchAddressChanged(id))
            {
                return true;
            }
            if (row["HasTagDevice"] != null && bool.Parse(row["HasTagDevice"].ToString()) && CheckDeviceTagLibChanged(id))
            {
                return true;
            }
            if (row["HasStructTagDevice"] != null && bool.Parse(row["HasStructTagDevice"].ToString()) && CheckPropertyChanged(id))
            {
                return true;
            }
            if (row["HasMacro"] != null && bool.Parse(row["HasMacro"].ToString()) && CheckMacroChanged(id))
            {
                return true;
            }
            if (row["HasFomular"] != null && bool.Parse(row["HasFomular"].ToString()) && CheckFormulaLibChanged(id))
            {
                return true;
            }
            if (row["HasStringTable"] != null && bool.Parse(row["HasStringTable"].ToString()) && CheckStringTableChanged(id))
            {
                return true;
            }
            if (row["HasFontStyle"] != null && bool.Parse(row["HasFontStyle"].ToString()) && CheckFontStyleChanged(id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each of these helpers resolves its configuration file name under the project path, drops
        /// the extension to match how CheckChangedFile compares names, and passes the window ID
        /// through unchanged.
        /// </summary>
        static bool CheckDataSampleChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.Configurations.GetDataSampleConfigFileName(_projectPath).GetFileNameWithoutExtension());

        static bool CheckGraphConfigChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.GraphLibrary.GetGraphConfigFileName(_projectPath).GetFileNameWithoutExtension());

        static bool CheckTextLibraryChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.GetTextLibraryFileName(_projectPath).GetFileNameWithoutExtension());

        static bool CheckAddressLabelChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(_projectPath).GetFileNameWithoutExtension());

        static bool CheckAudioChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.Audio.GetAudioConfigFileName(_projectPath).GetFileNameWithoutExtension());

        static bool CheckWatchAddressChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(_projectPath).GetFileNameWithoutExtension());

        static bool CheckDeviceTagLibChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.DeviceTagLibTable.GetDeviceTagLibTableConfigFileName(_projectPath).GetFileNameWithoutExtension());

        static bool CheckFormulaLibChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.Formula.GetFormulaLibraryConfigFileName(_projectPath).GetFileNameWithoutExtension());

        static bool CheckFontStyleChanged(Guid windowId) => CheckChangedFile(windowId, HmiPathManager.GetFontStyleLibFileName(_projectPath).GetFileNameWithoutExtension());

        /// <summary>
        /// 窗口引用的结构体是否有变化
        /// </summary>
        static bool CheckPropertyChanged(Guid windowId)
        {
            bool result = false;
            DataTable dt;
            // With Guid.Empty, every struct property of type 2 in the cache is checked. Otherwise
            // only the window's own struct properties are checked.
            if (Guid.Empty.Equals(windowId))
            {
                dt = BuildCacheDAL.GetPropertyIdByPropertyType(2);
            }
            else
            {
                dt = BuildCacheDAL.GetPropertyIdByWindowIdAndpropertyType(windowId.ToString(), 2);
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow item in dt.Rows)
                {
                    var _dataObj = item["PropertyId"];
                    string guid = null;
                    if (_dataObj != null)
                        guid = _dataObj.ToString();
                    Guid _fileId;
                    // Rows whose PropertyId is null or not a GUID are skipped instead of failing
                    // the whole check.
                    if (!Guid.TryParse(guid, out _fileId)) continue;
                    if (CheckVariableTagNodeChanged(_fileId, windowId))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 窗口引用的宏是否已不存在
        /// </summary>
        static bool CheckMacroChanged(Guid windowId)
        {
            bool result = false;
            // Type 1 rows are the window's macro references. The lookup always uses the window ID,
            // even when it is Guid.Empty.
            DataTable dt = BuildCacheDAL.GetPropertyIdByWindowIdAndpropertyType(windowId.ToString(), 1);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow item in dt.Rows)
                {
                    string guid = null;
                    var _dataObj = item["PropertyId"];
                    if (_dataObj != null)
                        guid = _dataObj.ToString();
                    if (string.IsNullOrEmpty(guid)) continue;
                    // The match is on exact strings. For example, a stored "0b1c…" matches only if
                    // the macro file name is the same text.
                    if (!_macrofileNames.Contains(guid))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        static bool CheckVariableTagNodeChanged(Guid structGuid, Guid windowId)
        {
            // Builds names like "VariableTagNodeInfo_6f9619ff-8b86-d011-b42d-00cf4fc964ff". Guid
            // formatting in string.Format produces lowercase, hyphenated text.
            string fileName = string.Format("{0}_{1}", "VariableTagNodeInfo", structGuid);
            return CheckChangedFile(windowId, fileName);
        }

        /// <summary>
        /// The string table is stored in two files, and a change to either one counts.
        /// </summary>
        static bool CheckStringTableChanged(Guid windowId) => CheckChangedFile(windowId, "StringTableInfo") || CheckChangedFile(windowId, "StringTableContent");

        /// <summary>
        /// 文件是否变化，且比窗口的编译信息更新
        /// </summary>
        /// <param name="windowId">窗口Id</param>
        /// <param name="checkFileName">文件名(不含后缀)</param>
        /// <returns>是否更新</returns>
        static bool CheckChangedFile(Guid windowId, string checkFileName)
        {
            // A null list means there is no change information, which is read as "unchanged"
            // rather than as "everything changed".
            if (_changedFileMetadatas == null)
            {
                return false;
            }

            FileMetadata changedFile = null;
            if (_changedFileMetadatas.Count > 0)
            {
                // Only the first changed entry whose name without extension matches is used. If
                // the list has duplicates, later entries are ignored.
                changedFile = _changedFileMetadatas.FirstOrDefault(x => new FileName(x.FileName).GetFileNameWithoutExtension() == checkFileName);
            }
            if (changedFile == null)
            {
                return false;
            }
            // Guid.Empty callers only need to know whether the file changed at all, so the
            // timestamp comparison is skipped.
            if (Guid.Empty.Equals(windowId))
            {
                return true;
            }

            string windowName = windowId.ToString();
            // Returns true unless the window's own metadata record was written after the change.
            // For example, a change at 10:00 with window metadata written at 10:05 gives false.
            // Window metadata from 09:00, or none at all, gives true.
            return _fileMetadatas.FirstOrDefault(x => new FileName(x.FileName).GetFileNameWithoutExtension() == windowName
                && x.LastWriteDateTime > changedFile.LastWriteDateTime) == null;
        }
    }
}
