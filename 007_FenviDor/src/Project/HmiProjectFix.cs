/*
 * Migrates existing project data. It rebuilds operation-record database rows for windows, their
 * components and their operation-message texts, and removes rows for windows that no longer exist.
 * It also recalculates variable-tag index positions stored in window files. Window models are
 * loaded once from the project directory through the lazy AllWindows property and shared by every
 * fix until ReleaseAllWindows drops them; text library data is loaded lazily the same way.
 * DatabaseWindowInfoFix and DeleteBuildCacheWindowSwitch report any exception as false, while the
 * other two fixes always return true and let exceptions propagate.
 */
using DirectoryName = Torvoto.DirectoryName;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.HMI;
using FenviDor.HMI.Window;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Model;
using FenviDor.Services;
using FenviDor.Utility;

namespace FenviDor.Project
{
    /// <summary>
    /// HmiProject历史数据移植
    /// </summary>
    public class HmiProjectFix
    {
        private readonly DirectoryName _projectDirectory;
        /// <summary>
        /// Cached window models. Null means not loaded yet, so the next AllWindows access loads
        /// them.
        /// </summary>
        private IEnumerable<HmiWindowModel> _allWindows;
        private TextLibConfigInfo _textLibConfigInfo;

        private IEnumerable<HmiWindowModel> AllWindows {
            get {
                if (_allWindows == null) {
                    // Loads every window in the project directory on first use. A null result is
                    // not cached, so each later access tries the load again.
                    _allWindows = HmiWindowModel.ParallelLoadWindows(_projectDirectory);
                }

			    return _allWindows;
            }
        }

        private TextLibConfigInfo TextLibConfigInfo
        {
            get
            {
                if (_textLibConfigInfo == null)
                {
                    // Prefers the text library of the open project. With no project open, it reads
                    // the configuration file under the project's Global folder; a null result is
                    // not cached and is retried on the next access.
                    _textLibConfigInfo = FsProjectService.CurrentProject == null ? TextLibConfigInfo.TryLoadAsChild(Path.Combine(_projectDirectory, "Global\\TextLibConfigInfo.cfg")) : FsProjectService.CurrentProject.TextLib;
                }
                return _textLibConfigInfo;
            }
        }

        public HmiProjectFix([Torvoto.Annotations.NotNull]DirectoryName projectDirectory)
        {
            _projectDirectory = projectDirectory ?? throw new ArgumentNullException("projectDirectory");
        }

        public void ReleaseAllWindows()
        {
            _allWindows = null;
            // Forcing a collection right after dropping the cache lets the released window models
            // be reclaimed now, before the next fix loads them again.
            GC.Collect();
        }

        /// <summary>
        /// 种植 数据库OperationRecord表WindowId字段为非有效数据
        /// </summary>
        public bool DatabaseWindowInfoFix(IProgressMonitor progressMonitor)
        {
            // Any exception, including one from the DAL calls, makes the method return false;
            // progress already reported is left as it is.
            try
            {
                // Runs before the DAL calls below so they act on this project's directory.
                DALInit.SetProjectDir(_projectDirectory);

                progressMonitor.TaskName = "加载页面";
                // Reading AllWindows here triggers the load. If it stays null, nothing is deleted
                // and the method still returns true.
                if (AllWindows != null)
                {
                    progressMonitor.TaskName = "删除无效的页面";
                    progressMonitor.Progress = 0.4;
                    List<WindowsInfo> windowInInfoList = OperationRecordDAL.GetAllWindowInfo();
                    if (windowInInfoList != null && windowInInfoList.Count > 0)
                    {
                        List<string> invalidWindowIdList = new List<string>();
                        windowInInfoList.ForEach(window =>
                        {
                            // A record is invalid when no loaded window's UniqueId, formatted with
                            // Guid.ToString, equals its WindowId string exactly. For example, with
                            // records for windows A and B and only A loaded, B's id is collected.
                            // Each record scans the whole window list.
                            if (AllWindows.FirstOrDefault(winModel => winModel.UniqueId.ToString() == window.WindowId) == null)
                            {
                                invalidWindowIdList.Add(window.WindowId);
                            }
                        });

                        if (invalidWindowIdList.Count > 0)
                        {
                            // Deletion starts only after the scan finishes, with one DAL call per
                            // invalid id.
                            invalidWindowIdList.ForEach(deleteWinId =>
                            {
                                OperationRecordDAL.DeleteOperationRecordWindow(deleteWinId);
                            });
                        }
                    }

                    progressMonitor.TaskName = "删除无效页面里的元件";
                    progressMonitor.Progress = 0.8;
                    // Runs whenever windows were loaded, even when no invalid window was found.
                    IncrementalDAL.UpgradeTo11748(_projectDirectory);

                    progressMonitor.Progress = 1.0;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除构建缓存中的页面切换信息
        /// </summary>
        public bool DeleteBuildCacheWindowSwitch()
        {
            try
            {
                // Exceptions are reported as false instead of propagating.
                BuildCacheDAL.DeleteBuildCacheWindowSwitch(null);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 插入页面及组件信息
        /// </summary>
        public bool InitialWindowAndComponent(bool insertComponent, IProgressMonitor progressMonitor)
        {
            if (AllWindows != null)
            {
                // Starts at 1 so the last window reports exactly 1.0: for 4 windows, progress goes
                // 0.25, 0.5, 0.75, 1.0. With no windows the loop body never runs, so the division
                // by a zero count is never reached.
                var i = 1;
                var windowCount = AllWindows.Count();
                foreach (var window in AllWindows)
                {
                    progressMonitor.TaskName = string.Format("修复窗口[{0}/{1}]", i, windowCount);
                    progressMonitor.Progress = (i++ * 1.0)/windowCount;
                    if (window != null)
                    {
                        // The view name and description come from the window's type, id and name,
                        // and form the window row together with its type and id.
                        var viewName = HmiWindowHelper.GetIdWithType(window.Type, window.Id);
                        var description = HmiWindowHelper.GetFullName(window.Type, window.Name, window.UseCustomDescription, window.Id, Fs.StringParser);
                        var performInsertWindowOperationRecord = OperationRecordDAL.InsertOperationRecordWindow(window.UniqueId.ToString(), viewName, description, window.Type.ToString(), window.Id);
                        // Components are inserted only when the window row insert reported success
                        // and the caller asked for components; windows without graphics add
                        // nothing more.
                        if (performInsertWindowOperationRecord && window.Graphics != null && window.Graphics.Count > 0 && insertComponent)
                        {
                            foreach (var graphic in window.Graphics)
                            {
                                InsertComponentForOperationRecord(graphic, window.UniqueId.ToString());
                            }
                        }
                    }
                }
            }
            // Always true; exceptions from loading or from the DAL propagate to the caller.
            return true;
        }

        /// <summary>
        /// Decides per graphic type whether the graphic gets an operation-record row and where its
        /// operation-message text comes from. Switch, switch-change, single-selector, sliding and
        /// recipe-display parts use a TitleSettingModel; numeric or char input uses
        /// LocalizedTextsData. Each source is set only in a branch that also sets a name, so at
        /// most one is non-null. Types not listed produce nothing.
        /// </summary>
        public void InsertComponentForOperationRecord(GraphicBaseModel graphic, string windowId)
        {
            var graphicName = string.Empty;
            var description = string.Empty;
            TitleSettingModel titleSettingModel = null;
            LocalizedTextsData localizedTextsData = null;
            if (GraphicTypes.Switch.Equals(graphic.GraphicType))
            {
                SwitchModel switchModel = graphic as SwitchModel;
                // A switch gets a row only when UseSwitch is set; other switch graphics are
                // skipped.
                if (switchModel != null && switchModel.SwitchSettings != null && switchModel.SwitchSettings.UseSwitch)
                {
                    graphicName = ComponentBaseModel.GetComponentNameWithId(graphic.GraphicName, switchModel.ComponentId);
                    description = string.Empty;//如果是开关按钮则为空
                    if (switchModel.ControlSettingsProperty != null && switchModel.ControlSettingsProperty.IsRecordOperation)
                    {
                        titleSettingModel = switchModel.ControlSettingsProperty.OperationMsg;
                    }
                }
            }
            else if (GraphicTypes.NumericChar.Equals(graphic.GraphicType))
            {
                NumericCharModel numericCharModel = graphic as NumericCharModel;
                if (numericCharModel != null)
                {
                    // Only input-mode numeric or char parts are recorded; other modes leave
                    // graphicName empty.
                    if (numericCharModel.NormalData.OperationAttrib == OperationAttrib.NumericInput || numericCharModel.NormalData.OperationAttrib == OperationAttrib.CharInput)
                    {
                        graphicName = ComponentBaseModel.GetComponentNameWithId(graphic.GraphicName, numericCharModel.ComponentId);
                        description = string.Empty;//如果是数值则为空
                        if (numericCharModel.ControlSettingsData != null && numericCharModel.ControlSettingsData.SafetySettings != null && numericCharModel.ControlSettingsData.SafetySettings.IsRecordOperation)
                        {
                            localizedTextsData = numericCharModel.ControlSettingsData.SafetySettings.LocalizedTexts;
                        }
                    }
                }
            }
            else if (GraphicTypes.SwitchChange.Equals(graphic.GraphicType))
            {
                SwitchChangeModel switchChangeModel = graphic as SwitchChangeModel;
                if (switchChangeModel != null)
                {
                    graphicName = ComponentBaseModel.GetComponentNameWithId(graphic.GraphicName, switchChangeModel.ComponentId);
                    description = switchChangeModel.GetDisplayName();
                    if (switchChangeModel.ControlSettingsProperty != null && switchChangeModel.ControlSettingsProperty.IsRecordOperation)
                    {
                        titleSettingModel = switchChangeModel.ControlSettingsProperty.OperationMsg;
                    }
                }
            }
            else if (GraphicTypes.SingleSelector.Equals(graphic.GraphicType))
            {
                SingleSelectorModel singleSelectorModel = graphic as SingleSelectorModel;
                if (singleSelectorModel != null)
                {
                    graphicName = ComponentBaseModel.GetComponentNameWithId(graphic.GraphicName, singleSelectorModel.ComponentId);
                    description = singleSelectorModel.GetDisplayName();
                    if (singleSelectorModel.ControlSettingsProperty != null && singleSelectorModel.ControlSettingsProperty.IsRecordOperation)
                    {
                        titleSettingModel = singleSelectorModel.ControlSettingsProperty.OperationMsg;
                    }
                }
            }
            else if (GraphicTypes.Sliding.Equals(graphic.GraphicType))
            {
                SlidingModel slidingModel = graphic as SlidingModel;
                if (slidingModel != null)
                {
                    graphicName = ComponentBaseModel.GetComponentNameWithId(graphic.GraphicName, slidingModel.ComponentId);
                    description = slidingModel.GetDisplayName();
                    if (slidingModel.ControlSettings != null && slidingModel.ControlSettings.IsRecordOperation)
                    {
                        titleSettingModel = slidingModel.ControlSettings.OperationMsg;
                    }
                }
            }
            else if (GraphicTypes.RecipeDisplay.Equals(graphic.GraphicType))
            {
                RecipeDisplayModel recipeDisplayModel = graphic as RecipeDisplayModel;
                if (recipeDisplayModel != null)
                {
                    graphicName = ComponentBaseModel.GetComponentNameWithId(graphic.GraphicName, recipeDisplayModel.ComponentId);
                    // Recipe displays reuse the generated component name as their description.
                    description = graphicName;
                    if (recipeDisplayModel.ControlSettings != null && recipeDisplayModel.ControlSettings.IsRecordOperation)
                    {
                        titleSettingModel = recipeDisplayModel.ControlSettings.OperationMsg;
                    }
                }
            }
            else if (GraphicTypes.Group.Equals(graphic.GraphicType))
            {
                GroupGraphicModel groupGraphicModel = graphic as GroupGraphicModel;
                if (groupGraphicModel != null && groupGraphicModel.Graphics != null)
                {
                    // Groups get no row of their own because graphicName stays empty. Each child
                    // is handled recursively under the same window id, so nested groups are
                    // flattened.
                    foreach (var childGraphics in groupGraphicModel.Graphics)
                    {
                        InsertComponentForOperationRecord(childGraphics, windowId);
                    }
                }
            }

            // An empty name means the graphic type or its settings did not qualify, so no row is
            // written.
            if (!string.IsNullOrEmpty(graphicName))
            {
                OperationRecordDAL.InsertOperationRecordComponent(graphic.UniqueId.ToString(), graphicName, description, graphic.GraphicType.ToString(), windowId, false, false);
            }

            //插入对应的 操作信息 文件
            if (titleSettingModel != null)
            {
                // Called with true only for components that have an operation message to record,
                // before their texts are inserted.
                OperationRecordDAL.UpdateOperationRecordComponent(graphic.UniqueId.ToString(), windowId, true);
                switch (titleSettingModel.Type)
                {
                    case TitleSettingType.TextLib:
                        // An empty text-library id inserts nothing, and any other TitleSettingType
                        // value inserts no text.
                        if (!titleSettingModel.TextLibID.IsEmpty())
                            InsertTextLibForFS2(graphic.UniqueId.ToString(), titleSettingModel.TextLibID);
                        break;
                    case TitleSettingType.Label:
                        foreach (var tsContent in titleSettingModel.TitleSettingContentInfos)
                        {
                            InsertTextLibForFS2(graphic.UniqueId.ToString(), tsContent.LanguageSN, tsContent.LabelContent);
                        }
                        break;
                }
            }
            else if (localizedTextsData != null)
            {
                OperationRecordDAL.UpdateOperationRecordComponent(graphic.UniqueId.ToString(), windowId, true);
                switch (localizedTextsData.UsingType)
                {
                    case Hmi.Components.Text.TextUsingType.TextLib: //单个语言文本
                        // A missing or empty id inserts nothing; the default case covers any other
                        // usage type.
                        if (localizedTextsData.LocalizedTextLibId.HasValue && !localizedTextsData.LocalizedTextLibId.Value.IsEmpty())
                            InsertTextLibForFS2(graphic.UniqueId.ToString(), localizedTextsData.LocalizedTextLibId.Value);
                        break;
                    case Hmi.Components.Text.TextUsingType.LocalizedLanguageList: //多个语言文本
                        foreach (var localizedLanguageData in localizedTextsData.LocalizedLanguageList)
                        {
                            InsertTextLibForFS2(graphic.UniqueId.ToString(), localizedLanguageData.LanguageId, localizedLanguageData.Text);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Expands a text-library entry into one insert per language text, across every state that
        /// is a TextStatusInfo. The per-language insert keeps the first non-empty text, so for each
        /// language the first state listed wins.
        /// </summary>
        private void InsertTextLibForFS2(string graphicUID, Guid textLibId)
        {
            if (TextLibConfigInfo != null && TextLibConfigInfo.TextItemInfos != null)
            {
                TextItemInfo item = TextLibConfigInfo.TextItemInfos.FirstOrDefault(textLibItem => textLibItem.Id == textLibId);
                if (item != null && item.StateTextCollection != null)
                {
                    foreach (var statefulTextCollection in item.StateTextCollection)
                    {
                        TextStatusInfo textStatusInfo = statefulTextCollection as TextStatusInfo;
                        if(textStatusInfo != null && textStatusInfo.LanguageTextInfos != null)
                        {
                            foreach (var languageTextInfo in textStatusInfo.LanguageTextInfos)
                            {
                                if (languageTextInfo != null)
                                {
                                    InsertTextLibForFS2(graphicUID, languageTextInfo.LanguageSN, languageTextInfo.LanguageText);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void InsertTextLibForFS2(string graphicUID, int languageSN, string description)
        {
            // Writes only a non-empty text, and only when no text is stored yet for this graphic
            // and language, so repeated runs and later states never overwrite. For example, texts
            // "A" then "B" for language 1 leave "A" stored.
            if (!string.IsNullOrEmpty(description) && string.IsNullOrEmpty(OperationRecordDAL.GetTextLibItem(graphicUID, languageSN)))
            {
                OperationRecordDAL.UpdateOperationRecordTextLib(graphicUID, languageSN, description);
            }
        }

        /// <summary>
        /// 变量点订阅地址变化处理
        /// </summary>
        public bool VariableTagIndexFix(IProgressMonitor progressMonitor)
        {
            if (AllWindows != null)
            {
                var i = 1;
                var windowCount = AllWindows.Count();
                foreach (var window in AllWindows)
                {
                    progressMonitor.TaskName = string.Format("修复窗口[{0}/{1}]", i, windowCount);
                    progressMonitor.Progress = (i++ * 1.0) / windowCount;

                    // Windows without graphics are counted in progress but otherwise skipped.
                    if (window != null && window.Graphics != null && window.Graphics.Count > 0)
                    {
                        var isChanged = false;
                        foreach (var graphic in window.Graphics)
                        {
                            //通过遍历每个组件的所有地址修正角标值
                            var addresses = new List<IWritableAddress>();
                            // Fills the list with every writable address the graphic exposes.
                            HmiWindowHelper.GetAddressProvider(graphic, addresses);
                            foreach (var addressProvider in addresses)
                            {
                                var indexPosition = 0;
                                var bindToDeviceAddress = addressProvider as AddressModel;
                                // Only addresses that reference a variable tag are recalculated;
                                // the others keep their index.
                                if (bindToDeviceAddress != null && bindToDeviceAddress.UseAddressReference)
                                {
                                    indexPosition = CalculateIndexPosition(bindToDeviceAddress.DeviceId, bindToDeviceAddress.TagName, bindToDeviceAddress.IndexPosition);
                                    if (bindToDeviceAddress.IndexPosition != indexPosition)
                                    {
                                        bindToDeviceAddress.IndexPosition = indexPosition;
                                        isChanged = true;
                                    }
                                }
                                else
                                {
                                    // The adapter wraps a new-style address, so the index is read
                                    // from and written to its NewAddress.
                                    var newAddressToWriteableAddressAdapter = addressProvider as NewAddressToWriteableAddressAdapter;
                                    if (newAddressToWriteableAddressAdapter != null && newAddressToWriteableAddressAdapter.UseAddressReference)
                                    {
                                        indexPosition = CalculateIndexPosition(newAddressToWriteableAddressAdapter.DeviceId,
                                            newAddressToWriteableAddressAdapter.TagName, newAddressToWriteableAddressAdapter.NewAddress.IndexPosition);
                                        if (newAddressToWriteableAddressAdapter.NewAddress.IndexPosition != indexPosition)
                                        {
                                            newAddressToWriteableAddressAdapter.NewAddress.IndexPosition = indexPosition;
                                            isChanged = true;
                                        }
                                    }
                                }
                            }
                        }
                        if (isChanged)
                        {
                            // A window file is rewritten only when at least one index changed.
                            DataContractSerializerHelper.SaveDto<HMIWindowInfoDto>(window.SaveTo(), window.FileName);
                        }
                    }
                }

                //记录角标修复已完成
                SystemSettingDAL.InsertSystemSetting("VariableTagIndexFixCommand", bool.TrueString);
            }
            // The completion flag is written only when windows were loaded, but the method returns
            // true either way.
            return true;
        }

        /// <summary>
        /// Recomputes an index position from the tag definition. It starts at 1 for an array tag
        /// and 0 otherwise. It then adds the number of colon-separated numbers in the trailing
        /// bracket of each of the last oldIndexPosition dot-separated segments of the tag name.
        /// </summary>
        private int CalculateIndexPosition(Guid deviceId, string tagName, int oldIndexPosition)
        {
            var indexPosition = oldIndexPosition;
            // Positions of zero or less, and tags that cannot be found, return the old value
            // unchanged.
            if (oldIndexPosition > 0)
            {
                //如果是新型变量点则通过判断变量点是否数组确定变量点序号值
                var variableTagItemData = VariableTagManagerV2.Instance.IsNewVariableTagDriver(deviceId)
                    ? VariableTagManagerV2.Instance.GetVariableTagDataByTagName(deviceId, tagName)
                    : VariableTagManager.Instance.GetVariableTagDataByTagName(deviceId, tagName);
                // The tag definition comes from the newer manager when the device uses the new
                // driver, and from the older manager otherwise.
                if (variableTagItemData != null)
                {
                    indexPosition = variableTagItemData.IsArray ? 1 : 0;
                    var strSplitByDot = tagName.Split('.');
                    //IndexPosition 从右至左计数, 在订阅地址时从右至左计数, 在这一步分割出需要的子元素后需要从左至右开始计数
                    for (var i = strSplitByDot.Length - 1; i > strSplitByDot.Length - oldIndexPosition - 1; --i)
                    {
                        // Example: "Lines[2:3].Points[0:1].X" with oldIndexPosition 2 on an array
                        // tag starts at 1. It visits "X" and then "Points[0:1]". "X" adds 0, and
                        // "[0:1]" splits into 2 parts, giving 3.
                        var rowCount = 0;
                        // Matches a bracket at the end of a segment that holds one or more
                        // colon-separated numbers, such as [5] or [2:3].
                        var r = new System.Text.RegularExpressions.Regex(@"\[(\d+:)*\d+\]$");
                        var matches = r.Matches(strSplitByDot[i]);
                        //如果是数组则需要对行数计数, 如 "Lines[2:3].Points[0:1].X"
                        if (matches.Count > 0)
                        {
                            // The count of colon-separated numbers is what gets added: [5] gives 1
                            // and [2:3] gives 2.
                            rowCount = matches[0].Value.Split(':').Length;
                        }
                        indexPosition += rowCount;
                    }
                }
            }
            return indexPosition;
        }
    }
}
