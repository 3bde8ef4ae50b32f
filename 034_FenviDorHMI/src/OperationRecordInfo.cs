/*
 * Holds the HMI operation-record settings, meaning which windows and components log operator
 * actions and their descriptions in up to eight languages. It loads them from the database into
 * OperationRecordWindow trees, saves edits back, and exports or imports them as Excel sheets
 * through NPOI. LoadOperationRecordData and GetLoadRecordData share one cache entry and the
 * CurrentLangId field. On each language switch, a component's edited Description is first written
 * back into DescriptionDict under the previously shown language, then the new language's text is
 * shown. SaveOperationRecordData compares the cached tree with a fresh uncached load, and the
 * export saves before it reads rows.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Xml;
    using System.Xml.Serialization;
    using Csla;
    using Torvoto.Obdetor.Commons.Windows;
    using Torvoto.Obdetor.Commons.Collections;
    using FenviDor.Asynchronous;
    using FenviDor.Cache;
    using FenviDor.DAL;
    using FenviDor.DBModel;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart;
    using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
    using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
    using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models.Window;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.WatchAddressTable;
    using FenviDor.Hmi.Window;
    using FenviDor.Locating;
    using FenviDor.Model;
    using FenviDor.Models;
    using FenviDor.Models.HMI;
    using FenviDor.Services.Fs;
    using Microsoft.Win32;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using NPOI.XSSF.UserModel;

    /// <summary>
    /// HMI 操作记录信息类
    /// </summary>
    public class OperationRecordInfo : XmlFileModelBase<OperationRecordInfo>
    {
        #region 成员变量

        /// <summary>
        /// 操作记录数据缓存键 
        /// </summary>
        private const string OPERATION_RECORD_DATA_CACHE = "OperationRecordDataCache";

        /// <summary>
        /// 当前窗体选项卡关联的语言Id
        /// </summary>
        private int CurrentLangId;

        /// <summary>
        /// 历史数据保存信息
        /// </summary>
        public HistoryDataSaveInfo HistoryDataSaveInfo { get; set; }

        /// <summary>
        /// 是否同时显示标签和数值
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowValueAndLabelProperty = RegisterProperty<bool>(d => d.IsShowValueAndLabel);

        /// <summary>
        /// 是否同时显示标签和数值
        /// </summary>
        public bool IsShowValueAndLabel
        {
            get
            {
                return GetProperty(IsShowValueAndLabelProperty);
            }

            set
            {
                SetProperty(IsShowValueAndLabelProperty, value);
                // Runs after every assignment, even one that keeps the same value, so listeners
                // hear about each set of the flag; with no callback attached, only the CSLA
                // property is stored.
                if (this.OperationRecordPropertyChanged != null)
                {
                    this.OperationRecordPropertyChanged();
                }
            }
        }

        /// <summary>
        ///  操作记录标签拼接 - 签名用户名 
        /// </summary>
        public CharAddressInfo SignAddress { get; set; }

        /// <summary>
        /// 是否使用签名
        /// </summary>
        private static readonly PropertyInfo<bool> IsUseSignAddressProperty = RegisterProperty<bool>(c => c.IsUseSignAddress);

        /// <summary>
        /// 是否使用签名
        /// </summary>
        public bool IsUseSignAddress
        {
            get
            {
                return GetProperty(IsUseSignAddressProperty);
            }

            set
            {
                SetProperty(IsUseSignAddressProperty, value);
                // Same notification rule as IsShowValueAndLabel: the callback fires on every set.
                if (this.OperationRecordPropertyChanged != null)
                {
                    this.OperationRecordPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 是否使用操作记录
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseOperationRecordProperty =
            RegisterProperty<bool>(
                c => c.IsUseOperationRecord,
                RelationshipTypes.Child);

        /// <summary>
        /// 是否使用操作记录
        /// </summary>
        public bool IsUseOperationRecord
        {
            get
            {
                return GetProperty(IsUseOperationRecordProperty);
            }

            set
            {
                SetProperty(IsUseOperationRecordProperty, value);
                // Fires the shared OperationRecordPropertyChanged callback like the other two
                // flags, so one listener covers all three.
                if (this.OperationRecordPropertyChanged != null)
                {
                    this.OperationRecordPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 操作记录实体
        /// </summary>
        public OperationRecordEntityInfo OperationRecordEntity { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);

        /// <summary>
        /// 语言
        /// </summary>
        public int DisplayLanguage
        {
            get
            {
                return GetProperty(DisplayLanguageProperty);
            }

            set
            {
                // Unlike the three flags above, setting the language raises no
                // OperationRecordPropertyChanged callback.
                this.SetProperty(DisplayLanguageProperty, value);
            }
        }

        /// <summary>
        /// 监听是否实现操作记录属性变化
        /// </summary>
        public Action OperationRecordPropertyChanged { get; set; }

        /// <summary>
        /// 描述中的变量匹配
        /// </summary>
        private System.Text.RegularExpressions.Regex componentRegex = new System.Text.RegularExpressions.Regex("{([^}]+)}", System.Text.RegularExpressions.RegexOptions.Compiled);

        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public OperationRecordInfo()
        {
            // Zero means no language is shown yet, so the first language switch in a load method
            // has no edited text to write back.
            this.CurrentLangId = 0;
        }

        /// <summary>
        /// 定位到窗口
        /// </summary>
        /// <param name="window">窗口</param>
        /// <param name="component">元件</param>
        public void SingleLocate(OperationRecordWindow window, OperationRecordComponent component)
        {
            // Builds a location path of Windows, then the window frame, and, only when a window is
            // given, the Graphics table and component frame under it. A component passed without a
            // window yields no location and nothing happens. WindowId and ComponentId must be Guid
            // text, and WindowType must be a WindowType member name, or the constructors and
            // Enum.Parse throw.
            Location location = null;
            if (window != null)
            {
                location = new Location()
                    .AppendNew(RootLocationTable.Windows)
                    .AppendNew(new WindowLocationFrame(new Guid(window.WindowId), (WindowType)Enum.Parse(typeof(WindowType), window.WindowType), window.Name));
                // The component frame is appended under the window frame, so locating reaches the
                // graphic inside that window rather than the window alone.
                if (component != null)
                {
                    location = location.AppendNew(WindowLocationTable.Graphics).AppendNew(new ComponentLocationFrame(new Guid(component.ComponentId), component.Name));
                }
            }

            if (location != null)
            {
                // IsLocating is true only while Locate is called and is cleared right after it
                // returns; the error callback discards any error, and Layered is passed as the
                // locating option.
                HmiServices.ProjectService.CurrentProject.Services.LocatingService.IsLocating = true;
                HmiServices.ProjectService.CurrentProject.Services.LocatingService.Locate(location, default(System.Threading.CancellationToken), error => { }, LocatingOption.Layered);
                HmiServices.ProjectService.CurrentProject.Services.LocatingService.IsLocating = false;
            }
        }

        /// <summary>
        /// Builds a window-only list from the parent rows: a window appears only if at least one
        /// child row carries its WindowId, and each parent row adds one placeholder component with
        /// id 0 and empty names. A window counts as enabled unless some child row for it has Enable
        /// false. With useCache, a non-empty cached list is returned as it is instead of reading
        /// the database.
        /// </summary>
        public List<OperationRecordWindow> LoadOperationRecordData(int displayLanguage, string waitDialogMsg, bool useCache)
        {
            List<OperationRecordWindow> result = new List<OperationRecordWindow>();
            // The `as` cast yields null both for a missing entry and for an entry of another type,
            // and both cases lead to a database read.
            var cachedResult = CacheManager.Instance.GetCache(OperationRecordInfo.OPERATION_RECORD_DATA_CACHE) as CacheObject<List<OperationRecordWindow>>;
            List<OperationRecordWindow> recordData = null;
            if (cachedResult != null)
            {
                recordData = cachedResult.GetCacheObject();
            }

            // An empty cached list counts as no cache. GetLoadRecordData stores under the same
            // key, so with useCache either method can return the list the other one built.
            if (useCache && recordData != null && recordData.Count > 0)
            {
                result = recordData;
            }
            else
            {
                DataTable OperationParentNode = OperationRecordDAL.LoadParentNode();
                DataTable OperationTable = OperationRecordDAL.LoadChildNodes(string.Empty);
                if (OperationParentNode != null && OperationParentNode.Rows.Count > 0)
                {
                    int addressIndex = 0;
                    using (var pcm = AsynchronousWaitDialog.ShowWaitDialog(waitDialogMsg, false, false))
                    {
                        var dicWindow = new Dictionary<string, OperationRecordWindow>();
                        foreach (DataRow windowTableRow in OperationParentNode.Rows)
                        {
                            string uniqueId = windowTableRow["WindowId"] == null ? null : windowTableRow["WindowId"].ToString();
                            // Parent rows with no matching child row are skipped entirely and do
                            // not advance the progress counter.
                            if (OperationTable.AsEnumerable().FirstOrDefault(x => x["WindowId"].ToString() == uniqueId) != null)
                            {
                                // An empty WindowId, which includes a DBNull cell because its
                                // ToString is empty, adds no window but still counts toward
                                // progress.
                                if (!string.IsNullOrEmpty(uniqueId))
                                {
                                    // Finds a child row of this window whose Enable parses as
                                    // false; its presence alone decides the window's Enable flag
                                    // and the placeholder component's flag.
                                    DataRow recordWindows = OperationTable.AsEnumerable().FirstOrDefault(x => x["WindowId"].ToString() == uniqueId && x["Enable"] != null && !Convert.ToBoolean(x["Enable"].ToString()));
                                    OperationRecordWindow window;
                                    // Parent rows sharing a WindowId reuse the first window
                                    // object, but each such row still adds another placeholder
                                    // component.
                                    if (dicWindow.ContainsKey(uniqueId))
                                    {
                                        window = dicWindow[uniqueId];
                                    }
                                    else
                                    {
                                        // A WID cell that is not integer text makes int.Parse
                                        // throw, which ends the whole load.
                                        var wId = windowTableRow["WID"] == null ? 0 : int.Parse(windowTableRow["WID"].ToString());
                                        string windowName = windowTableRow["WindowName"] == null ? null : windowTableRow["WindowName"].ToString();
                                        string windowFullName = windowTableRow["WindowFullName"] == null ? null : windowTableRow["WindowFullName"].ToString();
                                        string windowType = windowTableRow["WindowType"] == null ? null : windowTableRow["WindowType"].ToString();
                                        window = OperationRecordWindow.CreateAsChild(wId, uniqueId, windowName, windowFullName, windowType);
                                        window.Enable = recordWindows == null ? true : false;
                                        dicWindow.Add(uniqueId, window);
                                    }

                                    window.OperationRecordComponentList.Add(OperationRecordComponent.CreateAsChild(0, string.Empty, string.Empty, string.Empty, string.Empty, recordWindows == null ? true : false));
                                }

                                addressIndex++;
                                // Progress is the count of matched rows over all parent rows.
                                // Example: with 4 parent rows of which 2 have child rows, the bar
                                // stops at 2/4 = 0.5.
                                pcm.Progress = addressIndex / (double)OperationParentNode.Rows.Count;
                            }
                        }

                        result = dicWindow.Values.ToList<OperationRecordWindow>();
                        if (useCache)
                        {
                            // The list is cached only when the caller asked for caching; a call
                            // with useCache false neither reads nor replaces the cached list.
                            CacheManager.Instance.AddCache(OperationRecordInfo.OPERATION_RECORD_DATA_CACHE, new CacheObject<List<OperationRecordWindow>>(result, true));
                        }
                    }
                }
            }

            // Language switch, done only for a positive displayLanguage. Example: with
            // CurrentLangId 1 and displayLanguage 2, each component's current Description is
            // stored as DescriptionDict[1], then Description becomes DescriptionDict[2], or empty
            // if there is no text for 2, and CurrentLangId becomes 2. With displayLanguage 0
            // nothing changes and CurrentLangId is kept.
            if (displayLanguage > 0)
            {
                result.ForEach(windowItem =>
                {
                    // Windows are stamped with this object's DisplayLanguage property, not with
                    // the displayLanguage argument.
                    windowItem.LanguageSN = DisplayLanguage;
                    windowItem.OperationRecordComponentList.ForEach(comItem =>
                    {
                        // Skipped when no language has been shown yet, so nothing is written back
                        // on the first switch.
                        if (CurrentLangId > 0)
                        {
                            if (comItem.DescriptionDict.ContainsKey(CurrentLangId))
                            {
                                comItem.DescriptionDict[CurrentLangId] = comItem.Description;
                            }
                            else
                            {
                                comItem.DescriptionDict.Add(CurrentLangId, comItem.Description);
                            }
                        }

                        if (comItem.DescriptionDict.ContainsKey(displayLanguage))
                        {
                            comItem.SetDescription(comItem.DescriptionDict[displayLanguage]);
                        }
                        else
                        {
                            // A component with no text in the new language shows an empty
                            // description. The next switch then stores that empty string as its
                            // entry for this language.
                            comItem.SetDescription(string.Empty);
                        }
                    });
                });

                // Updated only after every component has been processed, so all the write-backs
                // above used the previous language id.
                CurrentLangId = displayLanguage;
            }

            return result;
        }

        /// <summary>
        /// 获取操作日志
        /// </summary>
        /// <param name="displayLanguage">语言</param>
        /// <param name="waitDialogMsg">等待消息</param>
        /// <param name="useCache">使用缓存</param>
        /// <returns>操作记录实体</returns>
        public List<OperationRecordWindow> GetLoadRecordData(int displayLanguage, string waitDialogMsg, bool useCache)
        {
            // Builds the full tree from GetOperationRecordElements rows, where each row carries
            // one window, one component and one language's description. Rows are grouped by
            // WindowId, then by ComponentId within the window. Example: rows (W1,C1,lang 1,"A"),
            // (W1,C1,lang 2,"B") and (W1,C2,lang 1,"C") give window W1 with C1 {1:"A",2:"B"} and
            // C2 {1:"C"}.
            List<OperationRecordWindow> result = new List<OperationRecordWindow>();
            var cachedResult = CacheManager.Instance.GetCache(OperationRecordInfo.OPERATION_RECORD_DATA_CACHE) as CacheObject<List<OperationRecordWindow>>;
            List<OperationRecordWindow> recordData = null;
            if (cachedResult != null)
            {
                recordData = cachedResult.GetCacheObject();
            }

            if (useCache && recordData != null && recordData.Count > 0)
            {
                result = recordData;
            }
            else
            {
                DataTable recordTable = OperationRecordDAL.GetOperationRecordElements();
                if (recordTable != null && recordTable.Rows.Count > 0)
                {
                    int addressIndex = 0;
                    using (var pcm = AsynchronousWaitDialog.ShowWaitDialog(waitDialogMsg, false, false))
                    {
                        var dicWindow = new Dictionary<string, OperationRecordWindow>();
                        foreach (DataRow item in recordTable.Rows)
                        {
                            string uniqueId = item["WindowId"] == null ? null : item["WindowId"].ToString();
                            // Rows with an empty WindowId are ignored but still counted for
                            // progress.
                            if (!string.IsNullOrEmpty(uniqueId))
                            {
                                OperationRecordWindow window;
                                if (dicWindow.ContainsKey(uniqueId))
                                {
                                    window = dicWindow[uniqueId];
                                }
                                else
                                {
                                    // The window's own fields come from the first row seen for
                                    // that WindowId; later rows only add components and texts.
                                    var wId = item["WID"] == null ? 0 : int.Parse(item["WID"].ToString());
                                    string windowName = item["WindowName"] == null ? null : item["WindowName"].ToString();
                                    string windowFullName = item["WindowFullName"] == null ? null : item["WindowFullName"].ToString();
                                    string windowType = item["WindowType"] == null ? null : item["WindowType"].ToString();
                                    window = OperationRecordWindow.CreateAsChild(wId, uniqueId, windowName, windowFullName, windowType);
                                    dicWindow.Add(uniqueId, window);
                                }

                                string componentId = item["ComponentId"] == null ? null : item["ComponentId"].ToString();
                                // Searching the window's list keeps a component to one entry
                                // however many language rows it has.
                                OperationRecordComponent component = window.OperationRecordComponentList.FirstOrDefault(componentItem => componentItem.ComponentId == componentId);
                                // isAdd marks a component created from this row; it is appended to
                                // the window only after its first description has been recorded.
                                bool isAdd = false;
                                if (component == null)
                                {
                                    isAdd = true;
                                    int cid = item["CID"] == null ? 0 : int.Parse(item["CID"].ToString());
                                    string componentName = item["ComponentName"] == null ? null : item["ComponentName"].ToString();
                                    string componentFullName = item["ComponentFullName"] == null ? null : item["ComponentFullName"].ToString();
                                    // Enable must be boolean text such as True or False in any
                                    // case, or bool.Parse throws and the load ends.
                                    bool isEnable = item["Enable"] == null ? false : bool.Parse(item["Enable"].ToString());
                                    string isGraphicType = item["GraphicType"] == null ? null : item["GraphicType"].ToString();
                                    component = OperationRecordComponent.CreateAsChild(cid, componentId, componentName, componentFullName, isGraphicType, isEnable);
                                }

                                int tmpLangId;
                                // Only the first description per language is kept for a component;
                                // later rows with the same LanguageSN are ignored, and rows whose
                                // LanguageSN is not an integer add no text.
                                if (item["LanguageSN"] != null && int.TryParse(item["LanguageSN"].ToString(), out tmpLangId) && !component.DescriptionDict.ContainsKey(tmpLangId))
                                {
                                    string descriptionValue = item["Description"] == null ? null : item["Description"].ToString();
                                    component.DescriptionDict.Add(tmpLangId, descriptionValue);
                                }

                                if (isAdd)
                                {
                                    window.OperationRecordComponentList.Add(component);
                                }
                            }

                            addressIndex++;
                            // Unlike LoadOperationRecordData, every row counts here, so the bar
                            // reaches 1 after the last row.
                            pcm.Progress = addressIndex / (double)recordTable.Rows.Count;
                        }

                        result = dicWindow.Values.ToList<OperationRecordWindow>();
                        if (useCache)
                        {
                            CacheManager.Instance.AddCache(OperationRecordInfo.OPERATION_RECORD_DATA_CACHE, new CacheObject<List<OperationRecordWindow>>(result, true));
                        }
                    }
                }
            }

            // Same write-back and switch as in LoadOperationRecordData, except the windows'
            // LanguageSN is left unchanged. SaveOperationRecordData calls this with language 0, so
            // its baseline load never touches CurrentLangId.
            if (displayLanguage > 0)
            {
                result.ForEach(windowItem =>
                {
                    windowItem.OperationRecordComponentList.ForEach(comItem =>
                    {
                        if (CurrentLangId > 0)
                        {
                            if (comItem.DescriptionDict.ContainsKey(CurrentLangId))
                            {
                                comItem.DescriptionDict[CurrentLangId] = comItem.Description;
                            }
                            else
                            {
                                comItem.DescriptionDict.Add(CurrentLangId, comItem.Description);
                            }
                        }

                        if (comItem.DescriptionDict.ContainsKey(displayLanguage))
                        {
                            comItem.SetDescription(comItem.DescriptionDict[displayLanguage]);
                        }
                        else
                        {
                            comItem.SetDescription(string.Empty);
                        }
                    });
                });

                // Set after the loop so the write-back for every component used the old id.
                this.CurrentLangId = displayLanguage;
            }

            return result;
        }

        /// <summary>
        /// 操作日志数据
        /// </summary>
        public List<OperationRecordExcel> operationList { get; set; }

        /// <summary>
        /// 操作记录保存
        /// </summary>
        public void SaveOperationRecordData()
        {
            // Returns without writing when there is no OperationRecordEntity, when it reports no
            // change, or when no tree is cached. Every early return passes through the using
            // block, which disposes the wait dialog.
            using (var pcm = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HMI_ExtensionProperty_SaveOperateLog}"), false, false))
            {
                int addressIndex = 0;
                if (this.OperationRecordEntity == null || !this.OperationRecordEntity.IsChanged)
                {
                    return;
                }

                List<OperationRecordWindow> viewData = null;
                var cachedResult = CacheManager.Instance.GetCache(OperationRecordInfo.OPERATION_RECORD_DATA_CACHE) as CacheObject<List<OperationRecordWindow>>;
                if (cachedResult != null)
                {
                    viewData = cachedResult.GetCacheObject();
                }

                if (viewData == null)
                {
                    return;
                }

                // Writes the shown language's edited Description into DescriptionDict first, so
                // the text comparison below sees the latest edit and not only earlier switches.
                if (this.CurrentLangId > 0)
                {
                    viewData.ForEach(windowItem =>
                    {
                        windowItem.OperationRecordComponentList.ForEach(comItem =>
                        {
                            if (comItem.DescriptionDict.ContainsKey(CurrentLangId))
                            {
                                comItem.DescriptionDict[CurrentLangId] = comItem.Description;
                            }
                            else
                            {
                                comItem.DescriptionDict.Add(CurrentLangId, comItem.Description);
                            }
                        });
                    });
                }

                // Progress starts at 30 of (windows + 30) units. Example: with 10 cached windows
                // the bar shows 30/40 = 0.75 before the loop, and each window adds 1/40.
                addressIndex = 30;
                pcm.Progress = addressIndex / (double)(viewData.Count + 30);
                // A fresh, uncached load with language 0 serves as the database baseline; it
                // neither reads nor replaces the cached edited tree and does not change
                // CurrentLangId.
                List<OperationRecordWindow> recordData = GetLoadRecordData(0, StringParser.Parse("${res:HMI_ExtensionProperty_SaveOperateLog}"), false);
                // Ids collect as quoted, comma-terminated text, such as 'a','b',, and are handed
                // to the DAL as they are in one call per Enable value.
                string trueIds = string.Empty;
                string falseIds = string.Empty;
                foreach (var operationRecordWindow in viewData)
                {
                    if (operationRecordWindow == null)
                    {
                        continue;
                    }

                    addressIndex++;
                    pcm.Progress = addressIndex / (double)(viewData.Count + 30);
                    // The baseline window is matched by WindowId; its components and texts are
                    // what the edited ones are compared with.
                    var originalWindow = recordData.Where(window => window.WindowId == operationRecordWindow.WindowId).FirstOrDefault();
                    // Refills IGraphicList with this window's leaf graphics before its components
                    // are handled, because component references found in descriptions are kept
                    // only if they appear in that list.
                    this.GetComponentFullName(operationRecordWindow.WindowId);
                    // Becomes true when any Enable, IsRecordChanges or text update is written for
                    // the window, and then decides whether its metadata files are deleted.
                    bool isChanged = false;
                    // A window whose Enable flag was toggled is not saved component by component.
                    // Its id is added, quoted and comma-separated, to trueIds or falseIds by its
                    // Enable value, and handled by one call per value at the end.
                    if (operationRecordWindow.Enable != originalWindow.Enable && operationRecordWindow.OperationRecordComponentList.FirstOrDefault(x => x.WindowId == originalWindow.WindowId) == null)
                    {
                        if (operationRecordWindow.Enable)
                        {
                            trueIds += "'" + operationRecordWindow.WindowId + "',";
                        }
                        else
                        {
                            falseIds += "'" + operationRecordWindow.WindowId + "',";
                        }
                        // A window handled in the batch skips both the component-level writes and
                        // the metadata file deletion.
                        continue;
                    }

                    // Only components that also exist in the baseline window are written; a
                    // component found only in the cached tree is passed over.
                    foreach (var operationRecordComponent in operationRecordWindow.OperationRecordComponentList)
                    {
                        if (operationRecordComponent == null)
                        {
                            continue;
                        }

                        var tmpComponent = originalWindow.OperationRecordComponentList.Where(component => component.ComponentId == operationRecordComponent.ComponentId).FirstOrDefault();
                        if (tmpComponent != null)
                        {
                            // When the window is enabled or the component records changes, its
                            // Enable and IsRecordChanges are written without comparison. Otherwise
                            // they are written only if either differs from the baseline.
                            if (operationRecordWindow.Enable == true || operationRecordComponent.IsRecordChanges == true)
                            {
                                isChanged = true;
                                OperationRecordDAL.UpdateOperationRecordComponent(operationRecordComponent.ComponentId, operationRecordWindow.WindowId, operationRecordComponent.Enable, operationRecordComponent.IsRecordChanges);
                            }
                            else
                            {
                                if (operationRecordComponent.Enable != tmpComponent.Enable ||
                                    operationRecordComponent.IsRecordChanges != tmpComponent.IsRecordChanges)
                                {
                                    isChanged = true;
                                    OperationRecordDAL.UpdateOperationRecordComponent(operationRecordComponent.ComponentId, operationRecordWindow.WindowId, operationRecordComponent.Enable, operationRecordComponent.IsRecordChanges);
                                }
                            }

                            // IsRecordChanges is written for every matched component, and this
                            // write alone does not set isChanged.
                            OperationRecordDAL.UpdateOperationIsRecordChanges(operationRecordComponent.ComponentId, operationRecordWindow.WindowId, operationRecordComponent.IsRecordChanges);

                            // References found in the descriptions are gathered across all
                            // languages and inserted only after the loop, after each language's
                            // old references have been deleted.
                            List<OperationComponentDataModel> optionaionSelectList = new List<OperationComponentDataModel>();
                            List<DesAddressModel> optionaionDesAddressList = new List<DesAddressModel>();
                            // For each language in the edited dictionary, the stored component and
                            // address references are deleted and then rebuilt from the current
                            // text, so they mirror the description even when it no longer contains
                            // any placeholder.
                            foreach (var langId in operationRecordComponent.DescriptionDict.Keys)
                            {
                                // Null when the baseline has no text for this language, because
                                // the default KeyValuePair has a null Value; any non-null new text
                                // then counts as changed.
                                var oldDes = tmpComponent.DescriptionDict.FirstOrDefault(description => description.Key == langId).Value;
                                //删除没有的
                                OperationRecordDAL.DelDesComponentData(operationRecordComponent.WindowId, operationRecordComponent.ComponentId, langId);
                                OperationRecordDAL.DelDesAddress(operationRecordComponent.WindowId, operationRecordComponent.ComponentId, langId);
                                var newComponent = operationRecordComponent.DescriptionDict.FirstOrDefault(description => description.Key == langId).Value;
                                //将元件描述和变量地址都一一拆开，比如{IIIs1} 比如{IIIs1}.{IIIs2.aa}
                                if (newComponent != null && newComponent.Contains("{") && newComponent.Contains("}"))
                                {
                                    var watchAddressItemModels = HmiServices.ProjectService.CurrentProject.Services.WatchAddressTableService.WatchAddressItems;
                                    // Each {name} segment is taken from the text. Example: "Speed
                                    // {Motor1} set" yields the name Motor1, and "{}" yields
                                    // nothing because the pattern needs at least one character.
                                    foreach (System.Text.RegularExpressions.Match results in this.componentRegex.Matches(operationRecordComponent.DescriptionDict[langId]))
                                    {
                                        string name = results.Groups[1].Value;
                                        // A name that matches a watch-address item is saved as an
                                        // address reference, and only when the component records
                                        // changes. Any other name is looked up among the
                                        // component's CompCollectionDic entries for this language
                                        // whose value equals the name.
                                        if (watchAddressItemModels.FirstOrDefault(x => x.Name == name) != null)
                                        {
                                            if (operationRecordComponent.IsRecordChanges)
                                            {
                                                optionaionDesAddressList.Add(new DesAddressModel
                                                {
                                                    WindowId = operationRecordComponent.WindowId,
                                                    ComponentId = operationRecordComponent.ComponentId,
                                                    LangId = langId,
                                                    Name = name
                                                });
                                            }
                                        }
                                        else
                                        {
                                            if (operationRecordComponent.CompCollectionDic != null && operationRecordComponent.CompCollectionDic.ContainsKey(langId))
                                            {
                                                foreach (var item in operationRecordComponent.CompCollectionDic[langId].Where(x => x.Value == name).ToList())
                                                {
                                                    // An entry is kept only if its key, parsed as a
                                                    // Guid, is a leaf graphic of this window; a key that
                                                    // is not Guid text makes Guid.Parse throw and ends
                                                    // the save.
                                                    if (IGraphicList.FindIndex(x => x.UniqueId == Guid.Parse(item.Key)) != -1)
                                                    {
                                                        optionaionSelectList.Add(new OperationComponentDataModel
                                                        {
                                                            WindowId = operationRecordComponent.WindowId,
                                                            ComponentId = operationRecordComponent.ComponentId,
                                                            SelectId = item.Key,
                                                            SelectName = item.Value,
                                                            LanguageSN = langId
                                                        });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Text is written only when it differs from the baseline. Example:
                                // baseline {1:"A"} and edited {1:"A",2:"B"} write only language 2.
                                if (operationRecordComponent.DescriptionDict[langId] != oldDes)
                                {
                                    isChanged = true;
                                    OperationRecordDAL.UpdateOperationRecordTextLib(operationRecordComponent.ComponentId, langId, operationRecordComponent.DescriptionDict[langId]);
                                }
                            }

                            foreach (var item in optionaionSelectList)
                            {
                                OperationRecordDAL.AddDesComponentData(item.WindowId, item.ComponentId, item.SelectId, item.SelectName, item.LanguageSN);
                            }

                            foreach (var item in optionaionDesAddressList)
                            {
                                OperationRecordDAL.AddDesAddress(item.WindowId, item.ComponentId, item.Name, item.LangId);
                            }
                        }
                    }

                    // After any write for the window, the files named by WindowId and
                    // WindowId_SubBin under the project's temp\Metadatas folder are deleted; a
                    // failed delete is ignored.
                    if (isChanged)
                    {
                        var path = Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, "temp\\Metadatas");
                        if (Directory.Exists(path))
                        {
                            var primaryPath = Path.Combine(path, operationRecordWindow.WindowId);
                            if (File.Exists(primaryPath))
                            {
                                try
                                {
                                    File.Delete(primaryPath);
                                }
                                catch
                                {
                                }
                            }

                            var subPath = Path.Combine(path, operationRecordWindow.WindowId + "_SubBin");
                            if (File.Exists(subPath))
                            {
                                try
                                {
                                    File.Delete(subPath);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                // Window-level Enable changes are written at the end, one batch per Enable value.
                if (!string.IsNullOrWhiteSpace(trueIds))
                {
                    // Windows whose Enable was toggled are written last in one call per value, and
                    // the bar is then set to full.
                    OperationRecordDAL.UpdateOperationRecordComponentForWindows(true, trueIds);
                    pcm.Progress = 1;
                }

                if (!string.IsNullOrWhiteSpace(falseIds))
                {
                    OperationRecordDAL.UpdateOperationRecordComponentForWindows(false, falseIds);
                    pcm.Progress = 1;
                }
            }
        }

        /// <summary>
        /// 清理缓存
        /// </summary>
        public void CleanCache()
        {
            // CurrentLangId is reset along with the cache, so the next load treats its new tree as
            // having no shown language and writes nothing back into it.
            CacheManager.Instance.RemoveCache(OperationRecordInfo.OPERATION_RECORD_DATA_CACHE);
            this.CurrentLangId = 0;
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="fileName">文件名称</param>
        protected override void Save(string fileName)
        {
        }

        /// <summary>
        /// 导出操作记录
        /// </summary>
        /// <param name="tuple">导出结果</param>
        public void OperationRecordDataExport(out Tuple<string, string, bool, List<OperationRecordExcel>> tuple)
        {
            // Asks for an .xls path, saves pending edits, rereads all record rows and writes one
            // sheet row per window and component name pair. The out tuple is (path, message,
            // success, rows). A cancelled dialog or a refused overwrite gives an empty message and
            // false; an exception gives the failure text plus the exception message. The
            // dictionary lets each window model be fetched once per export, including lookups that
            // return null.
            Dictionary<string, IHmiWindowModel> dicHmiWindowModel = new Dictionary<string, IHmiWindowModel>();
            string fileName = string.Empty;
            string result = StringParser.Parse("${res:FenviDor.OperationRecord.Log.Export.Failed}");
            tuple = Tuple.Create(fileName, result, false, new List<OperationRecordExcel>());
            try
            {
                var msg = StringParser.Parse("${res:FenviDor.OperationRecord.Log.Exporting.Please.Wait}");
                var filterExtension = "xls";
                fileName = FileRecord.GetDefaultExportPath("_pperationrecord_", "." + filterExtension);
                SaveFileDialog saveDialog = FileRecord.SaveFileDialog(fileName, "*." + filterExtension, filterExtension + " files|*." + filterExtension, false);
                saveDialog.InitialDirectory = FileRecord.GetProjectDirectory();
                var dialogStatus = saveDialog.ShowDialog();
                var isSelected = dialogStatus.HasValue && dialogStatus.Value;
                // A cancel is not a failure: the message is emptied so callers can tell the two
                // apart.
                if (!isSelected || string.IsNullOrEmpty(saveDialog.FileName))
                {
                    result = string.Empty;
                    tuple = Tuple.Create(fileName, result, false, new List<OperationRecordExcel>());
                    return;
                }

                // Overwrite confirmation happens here by listing the .xls files in the target
                // folder and comparing full paths case-insensitively; answering no returns like a
                // cancel.
                var fileList = new FileInfo(saveDialog.FileName).Directory?.GetFiles("*." + filterExtension, SearchOption.TopDirectoryOnly);
                fileName = saveDialog.FileName;
                if (fileList != null && fileList.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
                {
                    if (!MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                    {
                        result = string.Empty;
                        tuple = Tuple.Create(fileName, result, false, new List<OperationRecordExcel>());
                        return;
                    }
                }

                using (var pcm = AsynchronousWaitDialog.ShowWaitDialog(msg, false, false))
                {
                    // Saving first makes the exported rows include edits still held only in the
                    // cached tree.
                    this.SaveOperationRecordData();
                    DataTable operationTable = OperationRecordDAL.GetOperationRecordElements();
                    operationList = new List<OperationRecordExcel>();
                    if (operationTable != null && operationTable.Rows.Count > 0)
                    {
                        int dataIndex = 0;
                        var strings = new List<string>();
                        foreach (DataRow item in operationTable.Rows)
                        {
                            OperationRecordExcel operationRecord = new OperationRecordExcel();
                            // Rows are grouped by WindowFullName and ComponentName, not by ids.
                            // The first row for a pair creates the line, and later rows only fill
                            // their language column.
                            int index = operationList.FindIndex(x => x.WindowFullName == item["WindowFullName"].ToString() && x.ComponentName == item["ComponentName"].ToString());
                            if (index == -1)
                            {
                                operationRecord.WindowFullName = item["WindowFullName"].ToString();
                                operationRecord.WindowType = item["WindowType"].ToString();
                                operationRecord.WindowType = item["WindowType"].ToString();
                                operationRecord.ComponentName = item["ComponentName"].ToString();
                                var componentFullName = item["ComponentFullName"].ToString();
                                // A missing stored full name is computed from the live window
                                // model. Each computed name is queued as an UPDATE and written
                                // after the loop, so the next export reads it directly.
                                if (string.IsNullOrEmpty(componentFullName))
                                {
                                    GetComponentFullName(item["WindowId"].ToString(), item["ComponentId"].ToString(), out componentFullName, strings, dicHmiWindowModel);
                                }

                                operationRecord.ComponentFullName = componentFullName;
                                // Enable and IsRecordChanges are written as fixed texts, and the
                                // import compares its cells with exactly these texts.
                                operationRecord.Enable = item["Enable"].ToString().ToLower() == "true" ? "启用" : "不启用";
                                operationRecord.RecordChanges = item["IsRecordChanges"].ToString().ToLower() == "true" ? "记录" : "不记录";
                                operationRecord.GraphicType = item["GraphicType"].ToString();

                                // Places the description in the column for its LanguageSN, from 1
                                // to 8; any other value adds no text.
                                LanguageRd(operationRecord, item["LanguageSN"].ToString(), item["Description"].ToString());
                                operationList.Add(operationRecord);
                            }
                            else
                            {
                                LanguageRd(operationList[index], item["LanguageSN"].ToString(), item["Description"].ToString());
                            }

                            dataIndex++;
                            pcm.Progress = dataIndex / (double)operationTable.Rows.Count;
                        }

                        if (strings.Count > 0)
                        {
                            // Full names computed during this export are stored in one batch of
                            // UPDATE statements.
                            OperationRecordDAL.UpdateOperationRecordFullName(strings);
                        }
                    }
                }

                // The workbook's body rows come from the operationList field filled above.
                var book = ExportExcel(operationList);

                // FileMode.Create replaces an existing file, which the user has already confirmed.
                using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Create))
                {
                    book.Write(fs);
                }

                book.Close();
                result = StringParser.Parse("${res:FenviDor.OperationRecord.Log.Export.Succeeded}");
                tuple = Tuple.Create(fileName, result, true, operationList);
            }
            catch (Exception ex)
            {
                // fileName is whichever path had been chosen when the exception occurred, or the
                // default name if the dialog had not yet returned.
                tuple = Tuple.Create(fileName, result + ":" + ex.Message, false, new List<OperationRecordExcel>());
            }
        }

        /// <summary>
        /// 从excel导入的数据
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="tuple">导入结果</param>
        public void OperationRecordDataImport(string fileName, out Tuple<string, bool, string, int, int> tuple)
        {
            // Reads the first sheet, matches each row to a window by full name and to a component
            // by name within that window, and queues SQL text that changes the flags and replaces
            // descriptions for languages 1 to 8. The out tuple is (message, success, log path or
            // empty, imported count, failed count).
            string result = string.Empty;
            bool faileds = false;
            int total = 0;
            int failCount = 0;
            string faildFileName = string.Empty;
            tuple = Tuple.Create(result, false, string.Empty, 0, 0);
            try
            {
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    result = StringParser.Parse("${res:FenviDor.OperationRecord.Log.No.file.Import}");
                    tuple = Tuple.Create(result, false, string.Empty, 0, 0);
                    return;
                }

                // The failure log is named with a new Guid and placed next to the imported file;
                // it is created only when the first unmatched row is logged.
                faildFileName = Path.GetDirectoryName(fileName) + string.Format(@"\{0}_importlog.txt", Guid.NewGuid());
                // Windows, components and text-library rows are read once before the loop, so
                // every deletion queued below targets a row that existed before the import.
                var windowTables = OperationRecordDAL.LoadParentNode().AsEnumerable();
                EnumerableRowCollection<DataRow> componentTables = OperationRecordDAL.LoadRecordComponent("").AsEnumerable();
                EnumerableRowCollection<DataRow> textLibTables = OperationRecordDAL.LoadRecordTextLib("").AsEnumerable();
                // Returns null for any read error or an unsupported extension, which is reported
                // as no file. A sheet holding only a header gives zero rows and reports success
                // with counts 0 and 0.
                DataTable importTables = ExcelToDataTable(fileName, true);

                if (importTables == null || importTables.Rows.Count < 0)
                {
                    result = StringParser.Parse("${res:FenviDor.OperationRecord.Log.No.file.Import}");
                    tuple = Tuple.Create(result, false, string.Empty, 0, 0);
                    return;
                }

                // The export heads the columns with the display texts of OperationRecordExcel's
                // properties, in their order; the rows below read them by these names in that order.
                // A file with fewer columns fails the whole import at its first row.
                string[] columnNames = { "窗口名称", "窗口类型", "元件名称", "元件全称", "是否启用", "记录外部变化", "图形类型", "第一语种描述",
                    "第二语种描述", "第三语种描述", "第四语种描述", "第五语种描述", "第六语种描述", "第七语种描述", "第八语种描述" };
                // Columns are renamed by position whatever their header text, so a sheet's column
                // order must follow the export's; columns past the fifteenth keep their own names.
                for (int i = 0; i < Math.Min(columnNames.Length, importTables.Columns.Count); i++)
                {
                    importTables.Columns[i].ColumnName = columnNames[i];
                }

                var windowSqls = new List<string>();
                var updateComponentModeSqls = new List<string>();
                var updateComponentEnableSqls = new List<string>();
                var insertText = new List<string>();
                var updateTextLibSqls = new List<string>();
                total = importTables.Rows.Count;
                foreach (DataRow item in importTables.Rows)
                {
                    OperationWindowModel recoWindow = new OperationWindowModel();
                    string fullName = item["窗口名称"].ToString();
                    string windowType = item["窗口类型"].ToString();
                    // The first column is compared with the stored WindowFullName; when several
                    // windows share a full name, the first one found is used.
                    DataRow tmpWindow = windowTables.FirstOrDefault(x => x["WindowFullName"].ToString() == fullName);
                    if (tmpWindow == null)
                    {
                        if (!File.Exists(faildFileName))
                        {
                            File.Create(faildFileName).Close();
                        }

                        File.AppendAllText(faildFileName, "窗口名称有误：名称为【" + fullName + "】的窗口不存在\r\n");
                        failCount++;
                        faileds = true;
                        continue;
                    }

                    recoWindow.WindowId = tmpWindow["WindowId"].ToString();
                    recoWindow.Name = tmpWindow["WindowName"].ToString();
                    recoWindow.FullName = tmpWindow["WindowFullName"].ToString();
                    recoWindow.WindowType = tmpWindow["WindowType"].ToString();
                    OperationComponentModel component = new OperationComponentModel();
                    var comName = item["元件名称"].ToString();
                    var comFullName = item["元件全称"].ToString();
                    // Only the exact texts written by the export turn the flags on; any other
                    // text, blank included, means false.
                    bool enable = item["是否启用"].ToString() == "启用" ? true : false;
                    bool record = item["记录外部变化"].ToString() == "记录" ? true : false;
                    string comType = item["图形类型"].ToString();
                    // The component is matched by its short Name within the matched window; the
                    // first match wins.
                    DataRow tmpComponent = componentTables.FirstOrDefault(x => x["Name"].ToString() == comName && x["WindowId"].ToString() == recoWindow.WindowId);
                    int en = enable == true ? 1 : 0;
                    int re = record == true ? 1 : 0;
                    if (tmpComponent == null)
                    {
                        if (!File.Exists(faildFileName))
                        {
                            File.Create(faildFileName).Close();
                        }

                        File.AppendAllText(faildFileName, "元件名称有误：窗口【" + fullName + "】下元件名称为【" + comName + "】的元件不存在\r\n");
                        failCount++;
                        faileds = true;
                        continue;
                    }

                    // Components whose graphic type text is not NumericChar never record changes,
                    // whatever the sheet says.
                    if (comType != "NumericChar")
                    {
                        record = false;
                        re = record == true ? 1 : 0;
                    }

                    component.ComponentId = tmpComponent["ComponentId"].ToString();
                    component.Name = tmpComponent["Name"].ToString();
                    component.FullName = tmpComponent["FullName"].ToString();
                    component.Enable = Convert.ToBoolean(tmpComponent["Enable"].ToString());
                    component.RecordChanges = Convert.ToBoolean(tmpComponent["IsRecordChanges"].ToString());
                    component.GraphicType = tmpComponent["GraphicType"].ToString();
                    component.WindowId = tmpComponent["WindowId"].ToString();
                    // An update is queued only when either flag differs from the database, and it
                    // addresses the component by its row Id.
                    if (component.Enable != enable || component.RecordChanges != record)
                    {
                        updateComponentEnableSqls.Add($"UPDATE OperationRecordComponent SET Enable = {en},IsRecordChanges={re} WHERE Id = {tmpComponent["Id"]}");
                    }

                    // For each of the eight language columns, non-blank text deletes the
                    // component's stored rows for that language and inserts the new text, while
                    // blank text only deletes. Example: a blank second-language cell removes that
                    // language's description.
                    var enueText = item["第一语种描述"].ToString();
                    if (!string.IsNullOrWhiteSpace(enueText))
                    {
                        // Rows that name the same component twice each insert text, since
                        // deletions only reach rows that existed before the import.
                        GetLanguage("1", enueText, component.ComponentId, textLibTables, out List<string> insSql, out List<string> delSql);
                        insertText.AddRange(insSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                    else
                    {
                        DelLanguage("1", component.ComponentId, textLibTables, out List<string> delSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }

                    var zhText = item["第二语种描述"].ToString();
                    if (!string.IsNullOrWhiteSpace(zhText))
                    {
                        GetLanguage("2", zhText, component.ComponentId, textLibTables, out List<string> insSql, out List<string> delSql);
                        insertText.AddRange(insSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                    else
                    {
                        DelLanguage("2", component.ComponentId, textLibTables, out List<string> delSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }

                    var korText = item["第三语种描述"].ToString();
                    if (!string.IsNullOrWhiteSpace(korText))
                    {
                        GetLanguage("3", korText, component.ComponentId, textLibTables, out List<string> insSql, out List<string> delSql);
                        insertText.AddRange(insSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                    else
                    {
                        DelLanguage("3", component.ComponentId, textLibTables, out List<string> delSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }

                    var itaText = item["第四语种描述"].ToString();
                    if (!string.IsNullOrWhiteSpace(itaText))
                    {
                        GetLanguage("4", itaText, component.ComponentId, textLibTables, out List<string> insSql, out List<string> delSql);
                        insertText.AddRange(insSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                    else
                    {
                        DelLanguage("4", component.ComponentId, textLibTables, out List<string> delSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }

                    var fra = item["第五语种描述"].ToString();
                    if (!string.IsNullOrWhiteSpace(fra))
                    {
                        GetLanguage("5", fra, component.ComponentId, textLibTables, out List<string> insSql, out List<string> delSql);
                        insertText.AddRange(insSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                    else
                    {
                        DelLanguage("5", component.ComponentId, textLibTables, out List<string> delSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }

                    var esTxt = item["第六语种描述"].ToString();
                    if (!string.IsNullOrWhiteSpace(esTxt))
                    {
                        GetLanguage("6", esTxt, component.ComponentId, textLibTables, out List<string> insSql, out List<string> delSql);
                        insertText.AddRange(insSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                    else
                    {
                        DelLanguage("6", component.ComponentId, textLibTables, out List<string> delSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }

                    var ptText = item["第七语种描述"].ToString();
                    if (!string.IsNullOrWhiteSpace(ptText))
                    {
                        GetLanguage("7", ptText, component.ComponentId, textLibTables, out List<string> insSql, out List<string> delSql);
                        insertText.AddRange(insSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                    else
                    {
                        DelLanguage("7", component.ComponentId, textLibTables, out List<string> delSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }

                    var rusText = item["第八语种描述"].ToString();
                    if (!string.IsNullOrWhiteSpace(rusText))
                    {
                        GetLanguage("8", rusText, component.ComponentId, textLibTables, out List<string> insSql, out List<string> delSql);
                        insertText.AddRange(insSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                    else
                    {
                        DelLanguage("8", component.ComponentId, textLibTables, out List<string> delSql);
                        if (delSql.Count > 0)
                        {
                            updateTextLibSqls.AddRange(delSql);
                        }
                    }
                }

                // Every batch of SQL text runs through
                // OperationRecordDAL.UpdateOperationRecordFullName.
                if (windowSqls.Count > 0)
                {
                    OperationRecordDAL.UpdateOperationRecordFullName(windowSqls);
                }

                if (updateComponentModeSqls.Count > 0)
                {
                    OperationRecordDAL.UpdateOperationRecordFullName(updateComponentModeSqls);
                }

                if (updateComponentEnableSqls.Count > 0)
                {
                    OperationRecordDAL.UpdateOperationRecordFullName(updateComponentEnableSqls);
                }

                if (insertText.Count > 0)
                {
                    OperationRecordDAL.UpdateOperationRecordFullName(insertText);
                }

                // Deletions run after the inserts; they target only Ids read before the import, so
                // the freshly inserted text rows are not removed.
                if (updateTextLibSqls.Count > 0)
                {
                    OperationRecordDAL.UpdateOperationRecordFullName(updateTextLibSqls);
                }

                if (faileds)
                {
                    // Imported count is rows minus failures. Example: 10 rows with 3 unmatched
                    // give (success text, true, log path, 7, 3).
                    total -= failCount;
                    result = StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Succeeded}");
                    tuple = Tuple.Create(result, true, faildFileName, total, failCount);
                    return;
                }

                result = StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Succeeded}");
                tuple = Tuple.Create(result, true, "", total, failCount);
            }
            catch (Exception ex)
            {
                // The exception message is appended directly to the failure text, with no
                // separator.
                result = StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Failed}");
                tuple = Tuple.Create(result + ex.Message, false, string.Empty, 0, 0);
            }
        }
        /// <summary>
        /// 按语言设置描述
        /// </summary>
        /// <param name="operationRecord">操作记录行</param>
        /// <param name="LanguageSN">语言</param>
        /// <param name="Description">描述</param>
        private void LanguageRd(OperationRecordExcel operationRecord, string LanguageSN, string Description)
        {
            // Maps LanguageSN 1 to 8 onto LanguageA to LanguageH; a later row for the same
            // language overwrites the earlier text, and any other value is ignored.
            switch (LanguageSN)
            {
                case "1":
                    operationRecord.LanguageA = Description;
                    break;
                case "2":
                    operationRecord.LanguageB = Description;
                    break;
                case "3":
                    operationRecord.LanguageC = Description;
                    break;
                case "4":
                    operationRecord.LanguageD = Description;
                    break;
                case "5":
                    operationRecord.LanguageE = Description;
                    break;
                case "6":
                    operationRecord.LanguageF = Description;
                    break;
                case "7":
                    operationRecord.LanguageG = Description;
                    break;
                case "8":
                    operationRecord.LanguageH = Description;
                    break;
            }
        }

        /// <summary>
        /// 导出操作记录
        /// </summary>
        /// <param name="items">操作记录集合</param>
        /// <returns>HSSFWorkbook, 工作区</returns>
        private NPOI.HSSF.UserModel.HSSFWorkbook ExportExcel(IList<OperationRecordExcel> items)
        {
            // Creates an .xls workbook with one sheet named from a resource string. SetTitle and
            // SetBody each create a new ExcelRecord, and SetComboxCloumn uses the one left by
            // SetBody, so it must run after them.
            NPOI.HSSF.UserModel.HSSFWorkbook book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            ISheet sheet = book.CreateSheet(StringParser.Parse("${res:XML.MainMenu.StudioSetup.AlarmAndEvent}"));
            this.SetTitle(sheet);
            this.SetBody(sheet, this.operationList);
            this.SetComboxCloumn(sheet);
            return book;
        }

        /// <summary>
        /// Gets or sets excel数据处理
        /// </summary>
        public ExcelRecord excelRecord { get; set; }

        /// <summary>
        /// At first set cloumn title as it specified.
        /// </summary>
        /// <param name="sheet">表</param>
        private void SetTitle(ISheet sheet)
        {
            this.excelRecord = new ExcelRecord();
            IRow titleRow = sheet.CreateRow(0);
            // Header cell i gets the display text of the i-th property from GetProperties; SetBody
            // walks the same property order, so headers and values line up.
            PropertyInfo[] propertys = typeof(OperationRecordExcel).GetProperties();
            int i = 0;
            foreach (PropertyInfo property in propertys)
            {
                var propInfo = this.GetDescription(property);
                ICell cell = titleRow.CreateCell(i);
                cell.SetCellValue(propInfo);
                cell.CellStyle = this.excelRecord.GetFontBoldStyle(sheet, false);
                // Columns are auto-sized while only the header row exists, so widths follow the
                // header texts.
                sheet.AutoSizeColumn(i);
                i++;
            }
        }

        /// <summary>
        /// Set body rows.
        /// </summary>
        /// <param name="sheet">The specified IResultTable.</param>
        /// <param name="list">操作记录数据列表</param>
        private void SetBody(ISheet sheet, IList<OperationRecordExcel> list)
        {
            this.excelRecord = new ExcelRecord();
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    PropertyInfo[] propertys = typeof(OperationRecordExcel).GetProperties();
                    // Body rows start at index 1 because row 0 holds the header.
                    IRow row = sheet.CreateRow(i + 1);
                    for (int columnIndex = 0; columnIndex < propertys.Length; columnIndex++)
                    {
                        // Cell type and value formatting are chosen by ExcelRecord from the
                        // property's type name.
                        ICell cell = row.CreateCell(columnIndex, this.excelRecord.GetCellType(propertys[columnIndex].PropertyType.Name));
                        var cellValue = propertys[columnIndex].GetValue(list[i], null);
                        this.excelRecord.SetCellValue(cell, propertys[columnIndex].PropertyType.Name, cellValue);
                    }
                }
            }
        }

        /// <summary>
        /// 设置下拉菜单
        /// </summary>
        /// <param name="sheet">表单</param>
        private void SetComboxCloumn(ISheet sheet)
        {
            // Dropdowns list enum names on columns 1, 4, 5 and 6, the same positions the import
            // gives to window type, enable, record changes and graphic type.
            this.excelRecord.SetCombox(sheet, Enum.GetNames(typeof(WindowType)), 1, 1);
            this.excelRecord.SetCombox(sheet, Enum.GetNames(typeof(ComponentEnable)), 4, 1);
            this.excelRecord.SetCombox(sheet, Enum.GetNames(typeof(ComponentRecordChangeType)), 5, 1);

            this.excelRecord.SetCombox(sheet, Enum.GetNames(typeof(ComponentGraphicType)), 6, 1);
        }

        /// <summary>
        /// 获取描述.
        /// </summary>
        /// <param name="property">属性</param>
        /// <returns>描述</returns>
        private string GetDescription(PropertyInfo property)
        {
            // The resource text for Key is used, followed directly by the text for ExtraKey when
            // one is set, with no separator; a property without the attribute is headed by its own
            // name.
            var attributes = property.GetCustomAttributes(typeof(ResourceKeyAttribute), false);
            if (attributes.Length > 0)
            {
                var result = StringParser.Parse("${res:" + ((ResourceKeyAttribute)attributes[0]).Key + "}");
                var extraKey = ((ResourceKeyAttribute)attributes[0]).ExtraKey;
                if (!string.IsNullOrEmpty(extraKey))
                {
                    return result + StringParser.Parse("${res:" + extraKey + "}");
                }
                return result;
            }

            return property.Name;
        }

        /// <summary>
        /// 获取开启操作日志元字符全称
        /// </summary>
        /// <param name="windowUniqueId">窗口</param>
        /// <param name="componentId">元件id</param>
        /// <param name="FullName">全称</param>
        /// <param name="strings">导出执行sql</param>
        /// <param name="dicHmiWindowModel">窗口</param>
        private void GetComponentFullName(string windowUniqueId, string componentId, out string FullName, List<string> strings, Dictionary<string, IHmiWindowModel> dicHmiWindowModel)
        {
            // FullName stays empty unless the graphic is found and both its GraphicType and its
            // runtime type match one of the listed kinds; only a non-empty name queues an UPDATE.
            // Window and component ids must be Guid text, or the Guid constructor throws.
            FullName = "";
            IHmiWindowModel tmpWindow;
            if (!dicHmiWindowModel.ContainsKey(windowUniqueId))
            {
                // With no current project the lookup yields null, and that null is cached too, so
                // later rows for the same window skip the lookup.
                tmpWindow = HmiServices.ProjectService.CurrentProject?.Services.WindowService.GetWindowsById(new Guid(windowUniqueId));
                dicHmiWindowModel.Add(windowUniqueId, tmpWindow);
            }

            tmpWindow = dicHmiWindowModel[windowUniqueId];
            if (tmpWindow != null)
            {
                IGraphicModel graphic = tmpWindow.Find(new Guid(componentId));
                if (graphic != null)
                {
                    if (Hmi.GraphicTypes.Switch.Equals(graphic.GraphicType) && graphic is SwitchModel)
                    {
                        var switchModel = graphic as SwitchModel;
                        FullName = switchModel.GetDisplayName();
                    }
                    else if (Hmi.GraphicTypes.NumericChar.Equals(graphic.GraphicType) && graphic is NumericCharModel)
                    {
                        var numericCharModel = graphic as NumericCharModel;
                        FullName = numericCharModel.GetDisplayName();
                    }
                    else if (Hmi.GraphicTypes.SwitchChange.Equals(graphic.GraphicType) && graphic is SwitchChangeModel)
                    {
                        var switchChangeModel = graphic as SwitchChangeModel;
                        FullName = switchChangeModel.GetDisplayName();
                    }
                    else if (Hmi.GraphicTypes.SingleSelector.Equals(graphic.GraphicType) && graphic is SingleSelectorModel)
                    {
                        var singleSelectorModel = graphic as SingleSelectorModel;
                        FullName = singleSelectorModel.GetDisplayName();
                    }
                    else if (Hmi.GraphicTypes.Sliding.Equals(graphic.GraphicType) && graphic is SlidingModel)
                    {
                        var slidingModel = graphic as SlidingModel;
                        FullName = slidingModel.GetDisplayName();
                    }
                    else if (Hmi.GraphicTypes.RecipeDisplay.Equals(graphic.GraphicType) && graphic is RecipeDisplayModel)
                    {
                        var recipeDisplayModel = graphic as RecipeDisplayModel;
                        // Recipe displays take their name from the graphic name combined with
                        // their ComponentId instead of a display name.
                        FullName = ComponentBaseModel.GetComponentNameWithId(graphic.GraphicName, recipeDisplayModel.ComponentId);
                    }

                    if (!string.IsNullOrEmpty(FullName))
                    {
                        // Single quotes are doubled for the SQL literal. Example: a name a'b is
                        // written as 'a''b'.
                        strings.Add($"UPDATE OperationRecordComponent SET FullName ='{FullName.Replace("'", "''")}' WHERE ComponentId = '{componentId}';");
                    }
                }
            }
        }

        /// <summary>
        /// 根据文件名获取sheet
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="isColumnName">第一行是否标题</param>
        /// <returns>表格数据</returns>
        private DataTable ExcelToDataTable(string filePath, bool isColumnName)
        {
            // Reads the first sheet into a DataTable whose columns come from the first row's
            // cells, or column1, column2 and so on when isColumnName is false. Any exception gives
            // null.
            DataTable dataTable = null;
            FileStream fs = null;   //IO 流
            DataColumn column = null;
            DataRow dataRow = null;
            IWorkbook workbook = null;
            ISheet sheet = null;
            IRow row = null;
            ICell cell = null;
            int startRow = 0;
            try
            {
                using (fs = File.OpenRead(filePath))
                {
                    // ".xlsx" is tested first because ".xls" is a prefix of it; any other
                    // extension leaves the workbook null, and the method returns null.
                    if (filePath.IndexOf(".xlsx") > 0) // 2007版本
                    {
                        workbook = new NPOI.XSSF.UserModel.XSSFWorkbook(fs);
                    }
                    else if (filePath.IndexOf(".xls") > 0)
                    { // 2003版本
                        workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
                    }

                    if (workbook != null)
                    {
                        sheet = workbook.GetSheetAt(0);//读取第一个sheet，当然也可以循环读取每个sheet
                        dataTable = new DataTable();
                        if (sheet != null)
                        {
                            // LastRowNum is the zero-based index of the last row, so a sheet needs
                            // at least two rows before anything is read; a header-only sheet gives
                            // an empty table without columns.
                            int rowCount = sheet.LastRowNum;//总行数
                            if (rowCount > 0)
                            {
                                IRow firstRow = sheet.GetRow(0);//第一行
                                // LastCellNum is one past the last cell index, so it serves as the
                                // exclusive loop bound for header and data cells alike.
                                int cellCount = firstRow.LastCellNum;//列数

                                if (isColumnName)
                                {
                                    startRow = 1;//如果第一行是列名，则从第二行开始读取
                                    for (int i = firstRow.FirstCellNum; i < cellCount; i++)
                                    {
                                        cell = firstRow.GetCell(i);
                                        if (cell != null)
                                        {
                                            if (cell.StringCellValue != null)
                                            {
                                                column = new DataColumn(cell.StringCellValue);
                                                dataTable.Columns.Add(column);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = firstRow.FirstCellNum; i < cellCount; ++i)
                                    {
                                        column = new DataColumn("column" + (i + 1));
                                        dataTable.Columns.Add(column);
                                    }
                                }

                                for (int i = startRow; i <= rowCount; ++i)
                                {
                                    row = sheet.GetRow(i);
                                    if (row != null)
                                    {
                                        dataRow = dataTable.NewRow();
                                        // Values are stored at their cell position j, and cells
                                        // beyond the header's width are not read.
                                        for (int j = row.FirstCellNum; j < cellCount; ++j)
                                        {
                                            cell = row.GetCell(j);
                                            if (cell == null)
                                            {
                                                // Missing cells become empty strings. Cell types
                                                // without a case here, such as formula or boolean,
                                                // leave the field DBNull, whose ToString is empty.
                                                dataRow[j] = string.Empty;
                                            }
                                            else
                                            {
                                                switch (cell.CellType)
                                                {
                                                    case NPOI.SS.UserModel.CellType.Blank:
                                                        dataRow[j] = string.Empty;
                                                        break;
                                                    case NPOI.SS.UserModel.CellType.Numeric:
                                                        short format = cell.CellStyle.DataFormat;
                                                        // 对时间格式（2015.12.5、2015/12/5、2015-12-5等）的处理
                                                        if (format == 14 || format == 31 || format == 57 || format == 58)
                                                        {
                                                            // Numeric cells with one of the listed formats are
                                                            // stored as DateTime, and all other numeric cells as
                                                            // double.
                                                            dataRow[j] = cell.DateCellValue;
                                                        }
                                                        else
                                                        {
                                                            dataRow[j] = cell.NumericCellValue;
                                                        }

                                                        break;
                                                    case NPOI.SS.UserModel.CellType.String:
                                                        dataRow[j] = cell.StringCellValue;
                                                        break;
                                                }
                                            }
                                        }

                                        dataTable.Rows.Add(dataRow);
                                    }
                                }
                            }
                        }
                    }
                }

                return dataTable;
            }
            catch (Exception)
            {
                if (fs != null)
                {
                    fs.Close();
                }

                return null;
            }
        }
        /// <summary>
        /// 获取语言集合
        /// </summary>
        /// <param name="LanguageSN">语言</param>
        /// <param name="Description">描述</param>
        /// <param name="ComponentId">元件游标</param>
        /// <param name="dataTextLibs">表格元素</param>
        /// <param name="insSql">增加的sql</param>
        /// <param name="delSql">待删除sql</param>
        private void GetLanguage(string LanguageSN, string Description, string ComponentId, EnumerableRowCollection<DataRow> dataTextLibs, out List<string> insSql, out List<string> delSql)
        {
            // Queues a DELETE by Id for every stored text row of this component and language, plus
            // one INSERT of the new text with quotes doubled. Example: two stored rows with Ids 7
            // and 9 for language "3" give two deletes and one insert.
            insSql = new List<string>();
            delSql = new List<string>();
            var ids = dataTextLibs.Where(x => x["ComponentId"].ToString() == ComponentId && x["LanguageSN"].ToString() == LanguageSN).ToList();
            if (ids.Count > 0)
            {
                foreach (var item in ids)
                {
                    int id = Convert.ToInt32(item["Id"]);
                    delSql.Add($"DELETE FROM OperationRecordTextLib where Id={id} ");
                }
            }

            insSql.Add($"INSERT INTO OperationRecordTextLib(ComponentId,LanguageSN,Description) VALUES ('{ComponentId}','{LanguageSN}','{(Description ?? string.Empty).Replace("'", "''")}') ");
        }

        /// <summary>
        /// 获取语言集合
        /// </summary>
        /// <param name="LanguageSN">语言</param>
        /// <param name="ComponentId">元件游标</param>
        /// <param name="dataTextLibs">表格元素</param>
        /// <param name="delSql">待删除sql</param>
        private void DelLanguage(string LanguageSN, string ComponentId, EnumerableRowCollection<DataRow> dataTextLibs, out List<string> delSql)
        {
            // Same search as GetLanguage, queuing only the deletions, for a blank language cell.
            delSql = new List<string>();
            var ids = dataTextLibs.Where(x => x["ComponentId"].ToString() == ComponentId && x["LanguageSN"].ToString() == LanguageSN).ToList();
            if (ids.Count > 0)
            {
                foreach (var item in ids)
                {
                    int id = Convert.ToInt32(item["Id"]);
                    delSql.Add($"DELETE FROM OperationRecordTextLib where Id={id} ");
                }
            }
        }

        /// <summary>
        /// 需要导出的元件
        /// </summary>
        private List<IGraphicModel> IGraphicList { get; set; }

        /// <summary>
        /// 获得元件全称
        /// </summary>
        /// <param name="windowUniqueId">窗体id</param>
        private void GetComponentFullName(string windowUniqueId)
        {
            // IGraphicList is replaced on every call, so it always holds only the leaves of the
            // window being saved. A window that is not found leaves it empty, and then no
            // component reference in that window's descriptions is kept.
            this.IGraphicList = new List<IGraphicModel>();
            HmiWindowModel tmpWindow = HmiServices.ProjectService.CurrentProject?.Services.WindowService.GetWindowsById(new Guid(windowUniqueId)) as HmiWindowModel;
            if (tmpWindow != null)
            {
                var orList = tmpWindow.Graphics.OrderBy(x => x.ZIndex);
                this.WhileGetFullName(orList);
            }
        }

        /// <summary>
        /// 循环
        /// </summary>
        /// <param name="graphicModel">模型</param>
        private void WhileGetFullName(IEnumerable<IGraphicModel> graphicModel)
        {
            // Depth-first walk that adds non-group graphics only; each group's children are
            // ordered by ZIndex at their own level, and null entries are skipped.
            foreach (IGraphicModel graphic in graphicModel)
            {
                if (graphic != null)
                {
                    var groupModel = graphic as GroupGraphicModel;
                    if (groupModel != null)
                    {
                        this.WhileGetFullName(groupModel.Graphics.OrderBy(x => x.ZIndex));
                    }
                    else
                    {
                        this.IGraphicList.Add(graphic);
                    }
                }
            }
        }
    }
}
