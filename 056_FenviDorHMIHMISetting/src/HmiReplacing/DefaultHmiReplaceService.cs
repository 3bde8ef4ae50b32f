/*
 * Moves an HMI project onto a different HMI model by rescaling every window and, for models that
 * support the new features, first merging that model's template windows into the project. Replace
 * checks its inputs and saves open views. It can then unzip the model's template into a temporary
 * folder and copy or merge each listed window into the project's frame folder. While merging it
 * repoints any address whose device is not a configured non-local device onto the local device,
 * and imports missing text items and graphics through ConvertToLocalTextLibId and
 * ConvertToLocalGraphId. It then derives x and y ratios from the old and new pixel sizes, taking
 * orientation into account, and walks each window breadth-first through AdjustFontSize and
 * DoReplace. The ratio fields and thumbnail dictionaries are state shared between these steps, so
 * DoReplace and the id converters only give meaningful results after Replace has filled them.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Window;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Utility;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using static Torvoto.GuidExtension;
using DirectoryName = Torvoto.DirectoryName;
using FileName = Torvoto.FileName;

namespace FenviDor.HMI.HMISetting.HmiReplacing
{
    /// <summary>
    /// Keeps all per-run state in instance fields. TempDir is fixed when the instance is built, the
    /// ratio fields are overwritten by each Replace call, and the thumbnail and text-library fields
    /// are reloaded only when a template is merged.
    /// </summary>
    public class DefaultHmiReplaceService:IHmiReplaceService
    {
        /// <summary>
        /// Vertical scale factor, new logical height over old logical height. Replace sets it and
        /// DoReplace uses it for Y positions and heights.
        /// </summary>
        private double _yratio;

        /// <summary>
        /// Horizontal scale factor, new logical width over old logical width. Replace sets it and
        /// DoReplace uses it for X positions, widths and minimum sizes.
        /// </summary>
        private double _xratio;

        /// <summary>
        /// The smaller of the two ratios. DoReplace applies it to both sides of shapes that must
        /// keep their proportions, such as sector bars, meters, and squares or circles when the
        /// ratios match.
        /// </summary>
        private double _smallratio;

        /// <summary>
        /// The larger of the two ratios, computed alongside _smallratio in Replace.
        /// </summary>
        private double _bigratio;

        /// <summary>
        /// True when _xratio and _yratio differ by less than the IsClose tolerance. It decides
        /// whether squares and circles stay square or round or are turned into rectangles and
        /// ellipses.
        /// </summary>
        private bool _isSameRatio;

        /// <summary>
        /// Maps graph ids in the current project's graphics library to graph names. It is loaded
        /// from the project's graph config file during the template merge, and
        /// ConvertToLocalGraphId adds imported graphs to it and writes it back.
        /// </summary>
        private Dictionary<Guid, string> OldThumbnailDic = new Dictionary<Guid, string>();

        /// <summary>
        /// Maps graph ids to names as listed in the unzipped template's ThumbnailConfigs.xml.
        /// ConvertToLocalGraphId uses it to find the name of a template graph that the project does
        /// not yet have.
        /// </summary>
        private Dictionary<Guid, string> NewThumbnailDic = new Dictionary<Guid, string>();

        /// <summary>
        /// A temporary folder under the project's HMI directory, named with a new GUID, so each
        /// instance extracts into its own folder. The project directory is read when the instance
        /// is constructed, not when Replace runs.
        /// </summary>
        private string TempDir = string.Format("{0}\\HMI\\{1}", FenviDor.Project.FsProjectService.CurrentProject.ProjectDirectory, Guid.NewGuid().ToString());

        /// <summary>
        /// Maps the unique id of each window placed from the template to its full display name. It
        /// is reset at the start of each template merge and searched by name fragment when Return
        /// switches in drop-down and right-down windows are retargeted.
        /// </summary>
        private Dictionary<Guid, string> allWindowskeyValuePairs = new Dictionary<Guid, string>();

        /// <summary>
        /// Does the whole model change. The optional template merge runs when new6300features is
        /// set or when both the old and new model ids are in HMINewFeature. Rescaling of all
        /// windows always follows, using ratios derived from the two pixel sizes and the display
        /// orientation.
        /// </summary>
        public void Replace(IHmiProject projectContext, IHmiConfiguration oldHmi, DisplayType oldDisplayType, IHmiConfiguration newHmi, bool new6300features)
        {
            // The three reference arguments are checked before any state or file is touched.
            // oldDisplayType and new6300features are value types and need no check.
            if (projectContext == null)
            {
                throw new ArgumentNullException("projectContext");
            }
            if (oldHmi == null)
            {
                throw new ArgumentNullException("oldHmi");
            }
            if (newHmi == null)
            {
                throw new ArgumentNullException("newHmi");
            }
            // Saves and closes all open views, so the window files read and rewritten below match
            // what the user last edited.
            Services.Fs.Workbench.CloseAllViewsAndSave();
            // Requires both models to be in the new-feature list. An upgrade from a model outside
            // the list takes the template path only when new6300features is passed.
            var bothNewFeatures = Utility.PIDUtils.HMINewFeature.Contains(oldHmi.Id) && Utility.PIDUtils.HMINewFeature.Contains(newHmi.Id);
            // Stays null when the template phase is skipped. The per-window callback at the end
            // tests it for null before looking for template windows to exclude from scaling.
            Dictionary<int, HmiModelDiff> hmiModelDiffDic = null;
            // The template merge and the global config changes run only in this branch. Otherwise
            // Replace goes straight to rescaling.
            if (new6300features || bothNewFeatures)
            {

                // The whole merge is wrapped. Any exception is written to the console and Replace
                // goes on to rescale, so windows merged before the failure stay saved and later
                // ones are not merged.
                try
                {
                    // Cleared on each run so names recorded by an earlier call are not used to
                    // resolve switch targets for this model.
                    this.allWindowskeyValuePairs = new Dictionary<Guid, string>();
                    // Sets the static isRunChange6300 flag on SystemSettingDAL to true before any
                    // window record is read or written below.
                    DAL.SystemSettingDAL.isRunChange6300 = true;
                    // Drops the cached entry stored under BuildWindowModelInfos, so it is rebuilt
                    // rather than reused after windows are added or replaced below.
                    Cache.CacheManager.Instance.RemoveCache("BuildWindowModelInfos");

                    //重新制作序列化模板
                    string ZipPath;
                    // Picks the template archive and diff dictionary by UI language. A lower-cased
                    // code of "zh" uses the HMI\zh subfolder and the ZH dictionary, and any other
                    // code uses HMI and the EN dictionary. For example, a non-zh, non-OEM run with
                    // model Name X opens TemplateDirectory\HMI\X.tpl.
                    if ("zh".Equals(Services.Fs.CultureOptions.CurrentLanguage.Code.ToLower()))
                    {
                        // OEM builds name template files by the model's RawName and other builds
                        // by its Name. The folder and extension are the same either way.
                        if (Services.Fs.ProductInformation.IsOem)
                            ZipPath = string.Format("{0}\\HMI\\zh\\{1}.tpl", PathManager.TemplateDirectory, newHmi.RawName);
                        else
                            ZipPath = string.Format("{0}\\HMI\\zh\\{1}.tpl", PathManager.TemplateDirectory, newHmi.Name);
                        // The Chinese diff dictionary gives, for each model id, the list of
                        // template window paths to carry into the project.
                        hmiModelDiffDic = Utility.PIDUtils.ZH_HmiModelDiffDic;
                    }
                    else
                    {
                        if (Services.Fs.ProductInformation.IsOem)
                            ZipPath = string.Format("{0}\\HMI\\{1}.tpl", PathManager.TemplateDirectory, newHmi.RawName);
                        else
                            ZipPath = string.Format("{0}\\HMI\\{1}.tpl", PathManager.TemplateDirectory, newHmi.Name);
                        // The non-Chinese counterpart of the diff dictionary. Only the set of
                        // model ids and window paths can differ between the two.
                        hmiModelDiffDic = Utility.PIDUtils.EN_HmiModelDiffDic;
                    }

                    // Models without an entry in the chosen dictionary skip the unzip and window
                    // merge. Only the global drop-down and right-down flags below are applied to
                    // them.
                    if (hmiModelDiffDic.Keys.Contains(newHmi.Id))
                    {
                        //存在对应模板时，移植模板画面至当前工程
                        //0创建HMI文件夹
                        if (!Directory.Exists(TempDir))
                        {
                            Directory.CreateDirectory((TempDir));
                        }
                        // Extraction target. The same folder also serves as the source for graphs
                        // that ConvertToLocalGraphId copies in later, so it must exist until the
                        // window loop ends.
                        DirectoryName zipedFolder = new DirectoryName(TempDir);
                        // UnZip returns without extracting when the .tpl file does not exist.
                        UnZip(new FileName(ZipPath), zipedFolder);
                        // The project's current text library. ConvertToLocalTextLibId appends
                        // template items to it and saves it.
                        this.OldTextLibrary = FenviDor.Project.FsProjectService.CurrentProject.TextLib;
                        // Loads the project's own graph id to name map, so graph ids already known
                        // to the project are left as they are.
                        OldThumbnailDic = DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(HmiPathManager.GraphLibrary.GetGraphConfigFileName(FenviDor.Project.FsProjectService.CurrentProject.ProjectDirectory));
                        // The template's text library, read from the unzipped Global folder. It is
                        // the source for text items the project lacks.
                        this.NewTextLibrary = Hmi.Models.TextLibConfigModel.Load(FileName.Create(string.Format("{0}\\Global\\TextLibConfigInfo.cfg", TempDir)));
                        // The template's graph id to name map. It tells ConvertToLocalGraphId the
                        // name under which a template graph is stored.
                        NewThumbnailDic = DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(
                            string.Format("{0}\\HMI\\Lib\\Graphics\\Thumbnails\\ThumbnailConfigs.xml", TempDir));
                        //如果是新HMI型号的，切采用移植存储的方式修改文件
                        var fix = new FenviDor.Project.HmiProjectFix(FenviDor.Project.FsProjectService.CurrentProject.ProjectDirectory);
                        //遍历所有的移植过来的画面，一行一行的取回来存储。
                        foreach (var windowPath in hmiModelDiffDic[newHmi.Id].WindowsPath)
                        {
                            // The template copy of the window, under TempDir\HMI\Frame plus the
                            // relative path from the diff list.
                            var filepathOld =
                                string.Format("{0}\\HMI\\Frame\\{1}",
                                    TempDir,
                                    windowPath);
                            // Target file in the project. It is named after the recorded WindowId
                            // when the project already has this window, and after the template
                            // file otherwise.
                            string newFilePath;
                            // windowModel is the template version and is only read. windowModelnew
                            // is the project version, which receives the merged timers and
                            // graphics and is saved.
                            HmiWindowModel windowModel = null;
                            HmiWindowModel windowModelnew = null;
                            // Paths in the diff list with no extracted file are skipped with no
                            // error.
                            if (File.Exists(filepathOld))
                            {
                                windowModel = HmiWindowModel.ConversionLoad(Torvoto.FileName.Create(filepathOld));//旧的文件,移植的模板 需要修改其中的控件信息
                                // A key built from window type and number. It identifies this
                                // template window in the operation records regardless of which
                                // unique id the project gave it.
                                string windowInfoName = HmiWindowHelper.GetIdWithType(windowModel.Type, windowModel.Id);//移植的模板对应的ID
                                // Each window type has its own folder under HMI\Frame, created on
                                // demand below.
                                var curdir =
                                 HmiPathManager.Windows.GetWindowDirectoryEntryName(windowModel.Type);
                                string filepathnew = string.Format("{0}\\HMI\\Frame\\{1}",
                                    FenviDor.Project.FsProjectService.CurrentProject.ProjectDirectory,
                                    curdir);
                                // Creates the type folder on first use, so File.Copy below does
                                // not fail on a missing directory.
                                if (!Directory.Exists(filepathnew))
                                {
                                    Directory.CreateDirectory(filepathnew);
                                }
                                // Set only when the project already has a basic window with this
                                // key. That window is then loaded and its name recorded, but none
                                // of its timers, actions or graphics are merged.
                                bool hasBasicExist = false;
                                //获取新的项目中对应的id的画面
                                var oldDataTable = FenviDor.DAL.OperationRecordDAL.GetWindowByWindowInfoName(windowInfoName);
                                // An existing record means the project already has this window.
                                // Its recorded WindowId names the file, and only right-down and
                                // drop-down windows are overwritten by the template copy.
                                if (oldDataTable != null && oldDataTable.Rows.Count > 0)
                                {
                                    // Reuses the project's WindowId as the file name, so an
                                    // overwritten file keeps the name other records point to.
                                    newFilePath = string.Format("{0}\\{1}.wcfg", filepathnew, oldDataTable.Rows[0]["WindowId"]);
                                    //基本画面不能覆盖
                                    if (windowModel.Type.Equals(WindowType.Basic))
                                    {
                                        // Basic windows keep their project content. The flag only
                                        // skips the merge further down; the file is still loaded
                                        // below.
                                        hasBasicExist = true;
                                    }
                                    //右下角弹出窗
                                    else if (windowModel.Type.Equals(WindowType.RightDown))
                                    {
                                        //直接CP，
                                        File.Copy(filepathOld, newFilePath, true);
                                        // Clears the recorded components of the right-down window
                                        // after it is overwritten. The graphics loop below records
                                        // them again through InsertComponentForOperationRecord.
                                        FenviDor.DAL.OperationRecordDAL.DeleteRightDownComponent();
                                    }
                                    //下拉窗
                                    else if (windowModel.Type.Equals(WindowType.DropDown))
                                    {
                                        //直接CP，
                                        File.Copy(filepathOld, newFilePath, true);
                                        // Same as for right-down windows: the copy replaces the
                                        // file and the old component records are cleared before
                                        // the graphics loop records them again.
                                        FenviDor.DAL.OperationRecordDAL.DeleteDropDownComponent();
                                    }
                                    // For basic windows this loads the untouched project file. For
                                    // types that are neither basic, right-down nor drop-down, it
                                    // loads the existing project file, which the template is then
                                    // merged into.
                                    windowModelnew = HmiWindowModel.ConversionLoad(FileName.Create(newFilePath));
                                    // After a copy the file carries the template's UniqueId.
                                    // Resetting it to the recorded WindowId keeps file name,
                                    // record and model in agreement, and the file is saved at once
                                    // so the id change persists even when the merge is skipped.
                                    if (oldDataTable.Rows[0]["WindowId"].ToString() != windowModelnew.UniqueId.ToString())
                                    {
                                        windowModelnew.UniqueId = Guid.Parse(oldDataTable.Rows[0]["WindowId"].ToString());
                                        windowModelnew.Save();
                                    }
                                }
                                else
                                {
                                    // A window the project lacks is copied under the template's
                                    // own file name and registered with its unique id, full name,
                                    // type and number. Later runs then find it in the records.
                                    newFilePath = string.Format("{0}\\{1}", filepathnew, FileName.Create(filepathOld).GetFileName());
                                    File.Copy(filepathOld, newFilePath, true);
                                    windowModelnew = HmiWindowModel.ConversionLoad(FileName.Create(newFilePath));
                                    // Adds the operation record that later runs look up by
                                    // windowInfoName in the existing-window branch above.
                                    FenviDor.DAL.OperationRecordDAL.InsertOperationRecordWindow(windowModelnew.UniqueId.ToString(), windowInfoName, HmiWindowHelper.GetFullName(windowModelnew, FenviDor.Fs.StringParser), windowModelnew.Type.ToString(), windowModelnew.Id);

                                }
                                // Each unique id is named once. The full name includes type and
                                // number, which the Return-switch lookup searches for a fixed
                                // fragment.
                                if (!allWindowskeyValuePairs.ContainsKey(windowModelnew.UniqueId))
                                {
                                    var name = HmiWindowHelper.GetFullName(windowModelnew.Type, windowModelnew.Name, false, windowModelnew.Id, FenviDor.Fs.StringParser);
                                    allWindowskeyValuePairs.Add(windowModelnew.UniqueId, name);
                                }
                                // Everything below merges the template window into the project
                                // window and normalises addresses, graph ids and text ids. It is
                                // skipped only for existing basic windows.
                                if (!hasBasicExist)
                                {
                                    //修改控件信息
                                    ILocalDevice localDevice = projectContext.Services.DeviceService.GetLocalDevice();
                                    var localDeviceId = localDevice.Id;
                                    // Ids of every device except local ones. An address whose
                                    // DeviceId is in this list keeps it; any other DeviceId,
                                    // including a template's or the local device's own, is set to
                                    // localDevice.Id.
                                    var devicesId = new List<Guid>();
                                    // Recomputed for every window, so the device list reflects the
                                    // project at the time each window is merged.
                                    foreach (IDevice device in projectContext.Services.DeviceService.Devices)
                                    {
                                        //本体器件限制
                                        if (device.DeviceType != DeviceType.Local)
                                        {
                                            devicesId.Add(device.Id);
                                        }
                                    }

                                    // Basic-window names used as fallback targets for
                                    // window-operation switches. Fetched once per merged window
                                    // and passed down to GetGropuModelDetail.
                                    var basicWins = Components.DataSource.HMIWindowsNameCollection.Fetch();
                                    // Removes the Guid.Empty entry, so the empty id is not offered
                                    // when basicWins[0] is used as a fallback target.
                                    basicWins.RemoveItem(Guid.Empty);

                                    //合并TimerList控件
                                    if (windowModelnew.TimerList != null &&
                                                    windowModelnew.TimerList.Timers != null &&
                                                        windowModelnew.TimerList.Timers.Count >0)
                                    {
                                        // Template timers are merged only when the project window
                                        // already has at least one timer. When it has none, the
                                        // template timers are not added and the remapping loop
                                        // below does not run.
                                        if(windowModel.TimerList != null &&
                                                    windowModel.TimerList.Timers != null &&
                                                        windowModel.TimerList.Timers.Count >0)
                                        {
                                            // A template timer is appended unless the predicate
                                            // below finds an equivalent project timer. Each timer
                                            // is compared against the list as it grows, so timers
                                            // appended earlier in this loop also count as
                                            // equivalents.
                                            foreach (var newTimer in windowModel.TimerList.Timers)
                                            {
                                                // Two timers are equivalent when trigger kind, close
                                                // kind and the macro, status and audio flags match,
                                                // and each feature the template timer uses has the
                                                // same address, constant or id. Features the
                                                // template timer does not use are ignored.
                                                if(windowModelnew.TimerList.Timers.FirstOrDefault(t=>{
                                                    //判断普通属性
                                                    if (newTimer.TimerTriggerAndBreakInfo.TriggerCondition == t.TimerTriggerAndBreakInfo.TriggerCondition
                                                        && newTimer.TimerTriggerAndBreakInfo.CloseCondition == t.TimerTriggerAndBreakInfo.CloseCondition
                                                        && newTimer.TimerFunctionInfo.RunMacro == t.TimerFunctionInfo.RunMacro
                                                        && newTimer.TimerFunctionInfo.StatusSetting == t.TimerFunctionInfo.StatusSetting
                                                        && newTimer.TimerFunctionInfo.IsAudioPlay == t.TimerFunctionInfo.IsAudioPlay )
                                                    {

                                                        //开启触发条件
                                                        switch (newTimer.TimerTriggerAndBreakInfo.TriggerCondition)
                                                        {
                                                            // A bit-status trigger matches on the trigger bit's
                                                            // abbreviation only. Device ids are not compared,
                                                            // since they are remapped afterwards.
                                                            case TriggerCondition.BitStatus:
                                                                if (newTimer.TimerTriggerAndBreakInfo.TriggerBitAddress.Abbreviation != t.TimerTriggerAndBreakInfo.TriggerBitAddress.Abbreviation)
                                                                    return false;
                                                                break;
                                                            // Same rule for word-value triggers, using the word
                                                            // address abbreviation.
                                                            case TriggerCondition.WordValue:
                                                                if (newTimer.TimerTriggerAndBreakInfo.TriggerWordAddress.Abbreviation != t.TimerTriggerAndBreakInfo.TriggerWordAddress.Abbreviation)
                                                                    return false;
                                                                break;
                                                            // Condition triggers need equal counts, and every
                                                            // template condition must find a project condition
                                                            // of the same model with the same abbreviation.
                                                            // Matching is by membership, not by position.
                                                            case TriggerCondition.Condition:
                                                                // A count mismatch rejects the candidate at once.
                                                                // For example, two template conditions against three
                                                                // project conditions never match, even if both
                                                                // template conditions appear in the project list.
                                                                if (newTimer.TimerTriggerAndBreakInfo.TriggerConditionCollection.Count == t.TimerTriggerAndBreakInfo.TriggerConditionCollection.Count)
                                                                {
                                                                    foreach (var newTrigger in newTimer.TimerTriggerAndBreakInfo.TriggerConditionCollection)
                                                                    {
                                                                        if ( t.TimerTriggerAndBreakInfo.TriggerConditionCollection.FirstOrDefault(trigger=>
                                                                        {
                                                                            // Stays false for condition models other than Bit
                                                                            // and Word, so such a condition never finds a
                                                                            // partner and the candidate is rejected.
                                                                            bool isSameTrigger=false;
                                                                            // Conditions of different address types never match.
                                                                            // Only Bit and Word models are compared by
                                                                            // abbreviation.
                                                                            if (newTrigger.ConditionModel == trigger.ConditionModel)
                                                                            {
                                                                                switch (newTrigger.ConditionModel)
                                                                                {
                                                                                    case AddressType.Bit:
                                                                                        isSameTrigger = newTrigger.BitAddressInfo.Abbreviation == trigger.BitAddressInfo.Abbreviation;
                                                                                        break;
                                                                                    case AddressType.Word:
                                                                                        isSameTrigger = newTrigger.WordAddressInfo.Abbreviation == trigger.WordAddressInfo.Abbreviation;
                                                                                        break;
                                                                                }
                                                                            }
                                                                            return isSameTrigger;
                                                                        })==null)
                                                                        {
                                                                            return false;
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    return false;
                                                                }
                                                                break;
                                                        }
                                                        //关闭条件
                                                        switch (newTimer.TimerTriggerAndBreakInfo.CloseCondition)
                                                        {
                                                            // Close conditions follow the same rule as trigger
                                                            // conditions: equal counts and a same-type,
                                                            // same-abbreviation partner for each template
                                                            // condition.
                                                            case CloseCondition.Condition:
                                                                // A different number of close conditions rejects the
                                                                // candidate. Other close kinds need no extra check
                                                                // beyond the enum equality above.
                                                                if (newTimer.TimerTriggerAndBreakInfo.CloseConditionCollection.Count == t.TimerTriggerAndBreakInfo.CloseConditionCollection.Count)
                                                                {
                                                                    foreach (var newCloser in newTimer.TimerTriggerAndBreakInfo.CloseConditionCollection)
                                                                    {
                                                                        if (t.TimerTriggerAndBreakInfo.CloseConditionCollection.FirstOrDefault(close =>
                                                                        {
                                                                            bool isSameClose = false;
                                                                            if (newCloser.ConditionModel == close.ConditionModel)
                                                                            {
                                                                                switch (newCloser.ConditionModel)
                                                                                {
                                                                                    case AddressType.Bit:
                                                                                        isSameClose = newCloser.BitAddressInfo.Abbreviation == close.BitAddressInfo.Abbreviation;
                                                                                        break;
                                                                                    case AddressType.Word:
                                                                                        isSameClose = newCloser.WordAddressInfo.Abbreviation == close.WordAddressInfo.Abbreviation;
                                                                                        break;
                                                                                }

                                                                            }
                                                                            return isSameClose;
                                                                        }) == null)
                                                                        {
                                                                            return false;
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    return false;
                                                                }
                                                                break;
                                                            // For an ExceedFrequency close, the repeat frequency
                                                            // is compared according to the template timer's
                                                            // number type, either by constant value or by
                                                            // variable address abbreviation.
                                                            case CloseCondition.ExceedFrequency:
                                                                // Only the template timer's Type selects the
                                                                // comparison, so the project timer's own frequency
                                                                // type is not checked here.
                                                                switch(newTimer.TimerTriggerAndBreakInfo.RepeatFrequency.Type)
                                                                {
                                                                    case NumberType.Constant:
                                                                        if (newTimer.TimerTriggerAndBreakInfo.RepeatFrequency.Constant != t.TimerTriggerAndBreakInfo.RepeatFrequency.Constant)
                                                                            return false;
                                                                        break;
                                                                    case NumberType.Variable:
                                                                        if (newTimer.TimerTriggerAndBreakInfo.RepeatFrequency.Variable.Abbreviation != t.TimerTriggerAndBreakInfo.RepeatFrequency.Variable.Abbreviation)
                                                                            return false;
                                                                        break;
                                                                }
                                                                break;
                                                        }
                                                        //执行结果设置
                                                        if (newTimer.TimerFunctionInfo.RunMacro)
                                                        {
                                                            // The macro is compared only when the template timer
                                                            // runs one. The RunMacro flags are already known to
                                                            // be equal at this point.
                                                            if (newTimer.TimerFunctionInfo.MacroSetting != t.TimerFunctionInfo.MacroSetting)
                                                                return false;
                                                        }
                                                        // Status settings must agree on bit or word mode. In
                                                        // bit mode the setting way and bit abbreviation must
                                                        // also match; in word mode the setting value and
                                                        // word address must match.
                                                        if (newTimer.TimerFunctionInfo.StatusSetting)
                                                        {
                                                            //状态设置。。。
                                                            if (newTimer.TimerFunctionInfo.SettingBitAndWord == t.TimerFunctionInfo.SettingBitAndWord)
                                                            {
                                                                // A different bit/word mode is caught by the else
                                                                // branch below and rejects the candidate.
                                                                switch (newTimer.TimerFunctionInfo.SettingBitAndWord)
                                                                {
                                                                    case SettingBitAndWordType.BitSetting:
                                                                        if (newTimer.TimerFunctionInfo.SettingWay != t.TimerFunctionInfo.SettingWay
                                                                            || newTimer.TimerFunctionInfo.BitAddress.Abbreviation != t.TimerFunctionInfo.BitAddress.Abbreviation)
                                                                        {
                                                                            return false;
                                                                        }
                                                                        break;
                                                                    case SettingBitAndWordType.WordSetting:
                                                                        if (newTimer.TimerFunctionInfo.TimerFunctionSetting != t.TimerFunctionInfo.TimerFunctionSetting
                                                                        || newTimer.TimerFunctionInfo.WordAddress != t.TimerFunctionInfo.WordAddress)
                                                                        {
                                                                            return false;
                                                                        }
                                                                        break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                return false;
                                                            }

                                                        }
                                                        //语音
                                                        if (newTimer.TimerFunctionInfo.IsAudioPlay)
                                                        {
                                                            // The audio id is compared only when the template
                                                            // timer plays audio.
                                                            if (newTimer.TimerFunctionInfo.AudioID != t.TimerFunctionInfo.AudioID)
                                                                return false;
                                                        }
                                                        // Every enabled feature matched, so the template
                                                        // timer already exists in the project window and is
                                                        // not appended.
                                                        return true;
                                                    }
                                                    // The base flags or kinds differ, so this project
                                                    // timer is not an equivalent.
                                                    return false;
                                                    }) ==null)
                                                {
                                                    // Appends the template's timer object itself to the
                                                    // project window. Its addresses are then remapped by
                                                    // the loop below along with the project's own
                                                    // timers.
                                                    windowModelnew.TimerList.Timers.Add(newTimer);
                                                }
                                            }
                                        }

                                        // Repoints the addresses of all timers in the project
                                        // window, pre-existing and appended alike. Any non-null
                                        // address whose DeviceId is not a non-local device id gets
                                        // the local device id.
                                        foreach (var timer in windowModelnew.TimerList.Timers)
                                        {
                                            if(timer.TimerTriggerAndBreakInfo != null)
                                            {
                                                // Trigger bit, trigger word and status register are
                                                // each checked on their own, so a timer can have any
                                                // mix of them set.
                                                if (timer.TimerTriggerAndBreakInfo.TriggerBitAddress != null &&
                                                !devicesId.Contains(timer.TimerTriggerAndBreakInfo.TriggerBitAddress.DeviceId))
                                                {
                                                    timer.TimerTriggerAndBreakInfo.TriggerBitAddress.DeviceId = localDeviceId;
                                                }

                                                if (timer.TimerTriggerAndBreakInfo.TriggerWordAddress != null &&
                                                    !devicesId.Contains(timer.TimerTriggerAndBreakInfo.TriggerWordAddress.DeviceId))
                                                {
                                                    timer.TimerTriggerAndBreakInfo.TriggerWordAddress.DeviceId = localDeviceId;
                                                }

                                                if (timer.TimerTriggerAndBreakInfo.StatusRegisterAddress!= null &&
                                                    !devicesId.Contains(timer.TimerTriggerAndBreakInfo.StatusRegisterAddress.DeviceId))
                                                {
                                                    timer.TimerTriggerAndBreakInfo.StatusRegisterAddress.DeviceId = localDeviceId;
                                                }

                                                // Each trigger condition can carry both a bit and a
                                                // word address, and both are remapped when present,
                                                // whatever the condition's model.
                                                if (timer.TimerTriggerAndBreakInfo.TriggerConditionCollection != null)
                                                {
                                                    foreach(var triggerCondition in timer.TimerTriggerAndBreakInfo.TriggerConditionCollection)
                                                    {
                                                        if(triggerCondition.BitAddressInfo != null &&
                                                            !devicesId.Contains(triggerCondition.BitAddressInfo.DeviceId))
                                                        {
                                                            triggerCondition.BitAddressInfo.DeviceId = localDeviceId;
                                                        }
                                                        if (triggerCondition.WordAddressInfo != null && 
                                                            !devicesId.Contains(triggerCondition.WordAddressInfo.DeviceId))
                                                        {
                                                            triggerCondition.WordAddressInfo.DeviceId = localDeviceId;
                                                        }
                                                    }
                                                }
                                            }
                                            // Bit and word addresses of the timer's status-setting
                                            // function get the same device remapping as the
                                            // trigger addresses.
                                            if(timer.TimerFunctionInfo != null)
                                            {
                                                if(timer.TimerFunctionInfo.BitAddress != null &&
                                                    !devicesId.Contains(timer.TimerFunctionInfo.BitAddress.DeviceId))
                                                {
                                                    timer.TimerFunctionInfo.BitAddress.DeviceId = localDeviceId;
                                                }
                                                if (timer.TimerFunctionInfo.WordAddress != null &&
                                                    !devicesId.Contains(timer.TimerFunctionInfo.WordAddress.DeviceId))
                                                {
                                                    timer.TimerFunctionInfo.WordAddress.DeviceId = localDeviceId;
                                                }
                                                
                                            }

                                               
                                           }

                                       
                                    }

                                    // Window actions carry addresses only for BitSetting and
                                    // WordSetting. Those two are remapped and Cycle and Variable
                                    // actions are left as they are.
                                    if (windowModelnew.Actions != null)
                                    {
                                        foreach (var td in windowModelnew.Actions)
                                        {
                                            switch (td.ExecuteType)
                                            {
                                                // A null BitAddress is skipped, so a bit action
                                                // without an address is kept unchanged.
                                                case HMIWindowExecuteType.BitSetting:
                                                    if (td.BitAddress != null)
                                                    {
                                                        if (!devicesId.Contains(td.BitAddress.DeviceId))
                                                        {
                                                            td.BitAddress.DeviceId = localDeviceId;
                                                        }
                                                    }
                                                    break;
                                                case HMIWindowExecuteType.WordSetting:

                                                    if (td.WordAddress != null)
                                                    {
                                                        if (!devicesId.Contains(td.WordAddress.DeviceId))
                                                        {
                                                            td.WordAddress.DeviceId = localDeviceId;
                                                        }
                                                    }
                                                    break;
                                                // Cycle and Variable actions hold no device address
                                                // and need no remapping.
                                                case HMIWindowExecuteType.Cycle:
                                                    break;
                                                case HMIWindowExecuteType.Variable:
                                                    break;
                                            }

                                        }
                                    }
                                    //修改修改的文件

                                    foreach (GraphicBaseModel item in windowModel.Graphics)
                                    {
                                        //HMI LED 有自己的浮动窗口特殊处理
                                        int indexExist = windowModelnew.Graphics.FindIndex(x => { return x.UniqueId == item.UniqueId; });
                                        // No project graphic shares this unique id. The
                                        // type-specific rules below try to find a project graphic
                                        // playing the same role before the template graphic is
                                        // appended.
                                        if (indexExist < 0)
                                        {
                                            // Popups, touch sources and switches each have their
                                            // own match rule. Any other graphic without a
                                            // unique-id match is always appended.
                                            PopupWindowModel popup = item as PopupWindowModel;
                                            if (popup != null)
                                            {
                                                //HMILED panel关闭浮动窗口和系统设置浮动窗口 不能插到系统弹出窗口里 
                                                if (windowModel.Type.Equals(WindowType.Basic) && popup.CommonInfo.WindowType == PopupWindowType.BitTrigger && popup.CommonInfo.TriggerBit.Abbreviation == "SRWR.B0.2")
                                                    continue;
                                                // A popup matches a project popup of the same window
                                                // type. For bit-trigger popups the trigger bit
                                                // abbreviation must also match, and word-setting
                                                // popups never match, so they are always appended.
                                                indexExist = windowModelnew.Graphics.FindIndex(x =>
                                                {
                                                    var result = false;
                                                    var newPopup = x as PopupWindowModel;
                                                    // newPopup is null for graphics that are not popups,
                                                    // which leaves result false for them.
                                                    if (newPopup != null && newPopup.CommonInfo.WindowType == popup.CommonInfo.WindowType)
                                                    {
                                                        switch (popup.CommonInfo.WindowType)
                                                        {
                                                            // Only the abbreviation is compared. Device ids can
                                                            // differ and are normalised later by
                                                            // GetGropuModelDetail.
                                                            case PopupWindowType.BitTrigger:
                                                                if (newPopup.CommonInfo.TriggerBit.Abbreviation == popup.CommonInfo.TriggerBit.Abbreviation)
                                                                    result = true;
                                                                break;
                                                            // Leaves result false, so a word-setting popup is
                                                            // never treated as already present.
                                                            case PopupWindowType.WordSetting:
                                                                break;
                                                        }
                                                    }
                                                    return result;
                                                });
                                            }
                                            else
                                            {
                                                // Touch sources are compared on mode and vertical
                                                // position first. The switch below then decides
                                                // which modes can match.
                                                TouchSourceModel touchSource = item as TouchSourceModel;
                                                if (touchSource != null)
                                                {
                                                    indexExist = windowModelnew.Graphics.FindIndex(x =>
                                                    {
                                                        var result = false;
                                                        var newTouchSource = x as TouchSourceModel;
                                                        // Touch sources must agree on mode and vertical
                                                        // position. In addition, only SingleTouch mode with a bit
                                                        // trigger on the same address and the same number of
                                                        // conditions counts as a match.
                                                        if (newTouchSource != null && newTouchSource.GenericSettings.TouchSimulationMode == touchSource.GenericSettings.TouchSimulationMode && newTouchSource.DisplaySettings.Y == touchSource.DisplaySettings.Y)
                                                        {
                                                            // Bit and Timer modes never match, so template touch
                                                            // sources in those modes are always appended.
                                                            switch (touchSource.GenericSettings.TouchSimulationMode)
                                                            {
                                                                case TouchSimulationModes.Bit:
                                                                    break;
                                                                // For SingleTouch, both must have the same number of
                                                                // trigger conditions and the same trigger kind, the
                                                                // template's kind must be BitStatus, and the trigger
                                                                // bits must share an abbreviation.
                                                                case TouchSimulationModes.SingleTouch:
                                                                    if (newTouchSource.GenericSettings.TriggerConditions.Count == touchSource.GenericSettings.TriggerConditions.Count
                                                                    && newTouchSource.GenericSettings.TriggerCondition == touchSource.GenericSettings.TriggerCondition && touchSource.GenericSettings.TriggerCondition == TriggerCondition.BitStatus
                                                                    && newTouchSource.GenericSettings.TriggerBitAddress.Abbreviation == touchSource.GenericSettings.TriggerBitAddress.Abbreviation
                                                                    )
                                                                    {
                                                                        result = true;
                                                                    }
                                                                    break;
                                                                case TouchSimulationModes.Timer:
                                                                    break;
                                                            }
                                                        }
                                                        return result;
                                                    });
                                                }
                                                else
                                                {
                                                    // A template switch matches the first project switch
                                                    // with the same display name. Position and addresses
                                                    // are not compared.
                                                    SwitchModel switchModel = item as SwitchModel;
                                                    if (switchModel != null)
                                                    {
                                                        indexExist = windowModelnew.Graphics.FindIndex(x =>
                                                        {
                                                            var result = false;
                                                            var newSwitch = x as SwitchModel;
                                                            // Display names are compared with ordinal string
                                                            // equality, so names differing only in case are
                                                            // distinct.
                                                            if (newSwitch != null && newSwitch.GetDisplayName() == switchModel.GetDisplayName())
                                                            {
                                                                result = true;
                                                            }
                                                            return result;
                                                        });
                                                    }

                                                }
                                            }


                                            // Still unmatched, so the template graphic is appended
                                            // and indexExist points at its new last slot.
                                            if (indexExist < 0)
                                            {
                                                indexExist = windowModelnew.Graphics.Count;
                                                windowModelnew.Graphics.Add(item);
                                            }
                                        }
                                        // indexExist points either at the project graphic matched
                                        // to the template one or at the template graphic just
                                        // appended. In the matched case the project graphic, not
                                        // the template copy, is normalised and recorded.
                                        if (indexExist != -1)
                                        {
                                            // Wraps the single graphic in a list so groups are
                                            // entered recursively. Addresses, text ids and graph
                                            // ids are normalised for the target model and device
                                            // list.
                                            GetGropuModelDetail(new List<GraphicBaseModel> { windowModelnew.Graphics[indexExist] }, devicesId, basicWins, localDevice, windowModel.Type, newHmi.Id);

                                            // Records the graphic against the project window's
                                            // unique id. For right-down and drop-down windows this
                                            // restores the records cleared after the copy.
                                            fix.InsertComponentForOperationRecord(windowModelnew.Graphics[indexExist], windowModelnew.UniqueId.ToString());
                                        }
                                    }

                                    // Saves the project window once all timers, actions and
                                    // graphics of this template window are merged.
                                    windowModelnew.Save();
                                } 
                            }
                            
                        }

                        //删除临时文件夹
                        if (Directory.Exists(TempDir))
                        {
                            // Runs only after every window is merged, because
                            // ConvertToLocalGraphId copies graph files out of TempDir during the
                            // loop. An exception before this point goes to the catch and leaves
                            // the folder on disk.
                            Directory.Delete(TempDir, true);
                        }
                    }

                    // Global flags are applied whenever the template phase runs, even when the
                    // model had no template entry, provided the project has HMI and global config
                    // info.
                    HMIConfigInfo hmiConfigInfo = FenviDor.Project.FsProjectService.CurrentProject.HMIConfigInfo;

                    //更改HMI型号。
                    //判断 模型对应的是否需要使用下拉窗或者右下角弹出窗
                    if (hmiConfigInfo != null && hmiConfigInfo.GlobalConfigInfo != null)
                    {
                       
                        bool isChanged = false;
                        // Models in HMIHasRightDropDown get the right-down window and network icon
                        // enabled. Models in HMI110 get the drop-down window enabled, and a model
                        // in both lists takes only the first branch.
                        if (Utility.PIDUtils.HMIHasRightDropDown.Contains(newHmi.Id))
                        {
                            if (!hmiConfigInfo.GlobalConfigInfo.IsUseRightDownWindow)
                            {
                                hmiConfigInfo.GlobalConfigInfo.IsUseRightDownWindow = true;
                                isChanged = true;
                            }
                            if(!hmiConfigInfo.GlobalConfigInfo.ShowNetworkIcon)
                            {
                                hmiConfigInfo.GlobalConfigInfo.ShowNetworkIcon = true;
                                isChanged = true;
                            }
                        }
                        else if (Utility.PIDUtils.HMI110.Contains(newHmi.Id))
                        {
                            // Only turns the flag on; an enabled flag is never turned off here.
                            if (!hmiConfigInfo.GlobalConfigInfo.IsUseDropDownWindow)
                            {
                                hmiConfigInfo.GlobalConfigInfo.IsUseDropDownWindow = true;
                                isChanged = true;
                            }
                        }


                        // Saves only when at least one flag changed, so an already configured
                        // project is not rewritten.
                        if (isChanged)
                            hmiConfigInfo.GlobalConfigInfo.Save();
                    }

                }
                catch (Exception e)
                {
                    // Writes the message to standard output and continues, so the rescaling below
                    // runs even after a failed merge.
                    Console.WriteLine("erroe" + e.Message);
                }

            }
            // Captured for DoReplace, which passes them to ComponentSizeLimtFactory when
            // recomputing static-text minimum sizes. They must be set before the window walk
            // below.
            LanguageConfigurationService = projectContext.Services.LanguageConfigurationService;
            TextLibService = projectContext.Services.TextLibraryService;


            // Orientation is judged by comparing width and height in pixels. A square screen
            // counts as not horizontal on both sides.
            var isOldHorizontalScreen = oldHmi.PixelWidth > oldHmi.PixelHeight;
            var isNewHorizontalScreen = newHmi.PixelWidth > newHmi.PixelHeight;
            var newDisplayType = oldDisplayType;
            // True when exactly one of the two models is horizontal. Only then is the display
            // rotation changed.
            if ((isOldHorizontalScreen && !isNewHorizontalScreen) || (!isOldHorizontalScreen && isNewHorizontalScreen))
            {

                // Rotation is applied only when the project information is the concrete project
                // type. Otherwise newDisplayType stays equal to oldDisplayType.
                if (projectContext.ProjectInformation is FenviDor.Project.FsProject)
                {
                    var project = (FenviDor.Project.FsProject)projectContext.ProjectInformation;
                    // Rotates the display type a quarter turn. Normal and Reverse become
                    // Clockwise, Clockwise and Counterclockwise become Normal, and any other value
                    // is kept.
                    switch (oldDisplayType)
                    {
                        case DisplayType.Normal:
                        case DisplayType.Reverse:
                            project.HMIInfo.DisplayType = DisplayType.Clockwise;
                            break;
                        case DisplayType.Clockwise:
                        case DisplayType.Counterclockwise:
                            project.HMIInfo.DisplayType = DisplayType.Normal;
                            break;
                    }
                    newDisplayType = project.HMIInfo.DisplayType;
                    // Continues with the project's own context, so the services used below belong
                    // to the project whose display type was just changed.
                    projectContext = project.ProjectContext;
                }
            }
            var isOldVertical = false;
            var isNewVertical = false;


            // Later code reads the display type from this cast. It throws InvalidCastException
            // when ProjectInformation is another type, even where the rotation branch above was
            // skipped.
            var newFsprojectInfo = (FenviDor.Project.FsProject)projectContext.ProjectInformation;



            // Vertical here means the display is rotated a quarter turn, so logical width comes
            // from PixelHeight and logical height from PixelWidth.
            if (newFsprojectInfo.HMIInfo.DisplayType == DisplayType.Clockwise ||
                 newFsprojectInfo.HMIInfo.DisplayType == DisplayType.Counterclockwise)
            {
                isNewVertical = true;
            }
            // The old orientation comes from the passed oldDisplayType, not from the project,
            // which may already have been rotated above.
            if (oldDisplayType == DisplayType.Clockwise || oldDisplayType == DisplayType.Counterclockwise)
            {
                isOldVertical = true;
            }

            // Each ratio compares logical sizes, swapping width and height on whichever side is
            // rotated. For example, old 800x480 Normal and new 480x800 triggers a flip to
            // Clockwise, and then x = 800/800 = 1 and y = 480/480 = 1.
            if (isNewVertical)
            {
                // Both rotated: the axes swap on both sides, so height is compared with height and
                // width with width.
                if (isOldVertical)
                {
                    _xratio = (double)newHmi.PixelHeight / oldHmi.PixelHeight;
                    _yratio = (double)newHmi.PixelWidth / oldHmi.PixelWidth;
                }
                else
                {
                    _xratio = (double)newHmi.PixelHeight / oldHmi.PixelWidth;
                    _yratio = (double)newHmi.PixelWidth / oldHmi.PixelHeight;
                }
            }
            else
            {
                // Old rotated, new not: the old logical width is the old PixelHeight and the old
                // logical height is the old PixelWidth.
                if (isOldVertical)
                {
                    _xratio = (double)newHmi.PixelWidth / oldHmi.PixelHeight;
                    _yratio = (double)newHmi.PixelHeight / oldHmi.PixelWidth;
                }
                else
                {
                    // Neither rotated: plain per-axis ratios. For example, 800x480 to 1024x600
                    // gives x = 1.28 and y = 1.25.
                    _xratio = (double)newHmi.PixelWidth / oldHmi.PixelWidth;
                    _yratio = (double)newHmi.PixelHeight / oldHmi.PixelHeight;
                }
            }

            // With x = 1.28 and y = 1.25, _bigratio is 1.28 and _smallratio is 1.25.
            _bigratio = _xratio > _yratio ? _xratio : _yratio;
            _smallratio = _xratio > _yratio ? _yratio : _xratio;
            // In the 1.28 and 1.25 example the ratios differ by 0.03, so _isSameRatio is false and
            // squares and circles lose their fixed proportions.
            _isSameRatio = IsClose(_xratio, _yratio);

            // When the display type has just been changed to Clockwise, the new width and height
            // are passed swapped, so the splash screen gets the rotated logical size. Every other
            // case passes the sizes unchanged.
            if (newDisplayType != oldDisplayType && newDisplayType == DisplayType.Clockwise)
            {
                projectContext.Services.GetRequiredService<ISplashScreenService>()
                    .ChangeScreenSize(oldHmi.PixelWidth, oldHmi.PixelHeight, newHmi.PixelHeight, newHmi.PixelWidth, _xratio, _yratio);
            }
            else
            {
                projectContext.Services.GetRequiredService<ISplashScreenService>()
                    .ChangeScreenSize(oldHmi.PixelWidth, oldHmi.PixelHeight, newHmi.PixelWidth, newHmi.PixelHeight, _xratio, _yratio);
            }

            // Runs the callback once per project window under the label Replace Hmi. Each window
            // is either skipped as a template window or scaled together with all its children.
            projectContext.Services.WindowService.OperateAllWindows(model =>
            {
                // Non-basic windows taken from the new model's template are not scaled, because
                // their contents come from that model's template.
                var isSystemWindow = false;
                try
                {
                    // hmiModelDiffDic[newHmi.Id] throws when the template phase ran for a model
                    // without an entry. The empty catch below absorbs that, and the window is then
                    // scaled as usual.
                    if (hmiModelDiffDic != null && (new6300features || bothNewFeatures))
                    {
                        foreach (var t in hmiModelDiffDic[newHmi.Id].WindowsPath)
                        {
                            // A cheap substring test on the path comes first. The file under the
                            // project's frame folder is then loaded to confirm the type and the
                            // exact unique id.
                            if (t.Contains(model.UniqueId.ToString()))
                            {
                                var filepathOld =
                                    string.Format("{0}\\HMI\\Frame\\{1}",
                                        FenviDor.Project.FsProjectService.CurrentProject.ProjectDirectory,
                                        t);
                                HmiWindowModel windowModel = null;
                                if (File.Exists(filepathOld))
                                {
                                    windowModel = HmiWindowModel.ConversionLoad(Torvoto.FileName.Create(filepathOld));//旧的文件,移植的模板 需要修改其中的控件信息
                                    // Basic windows from the template are still scaled. Only other
                                    // types with the same unique id count as system windows.
                                    if (windowModel.Type != WindowType.Basic && windowModel.UniqueId == model.UniqueId)
                                    {
                                        isSystemWindow = true;
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
                catch (Exception)
                {

                }
                // Scales the window and every nested graphic. Each model is visited once and
                // children go into the queue only through their container's Graphics.
                if (!isSystemWindow)
                {
                    // A breadth-first queue starting with the window itself. DoReplace leaves the
                    // window's position unchanged but still scales its size.
                    var queue = new Queue<IGraphicModel>();
                    queue.Enqueue(model);
                    while (queue.Count > 0)
                    {
                        var t = queue.Dequeue();
                        // Font sizes are scaled by the mean of the two ratios and snapped to a
                        // default size. DoReplace then moves and resizes the graphic.
                        AdjustFontSize(t, _xratio, _yratio);
                        DoReplace(t);
                        // Groups and other containers add their children to the queue. Each child
                        // is scaled by the same ratios on its own coordinates.
                        var container = t as IGraphicContainerModel;
                        if (container != null)
                        {
                            foreach (var children in container.Graphics)
                            {
                                queue.Enqueue(children);
                            }
                        }
                    }
                }

            }, "Replace Hmi");
        }

        /// <summary>
        /// 将HMIWindow中的组合图形的内部元素取出来。
        /// </summary>
        /// <param name="groupGraphic">组合图形或者窗口的图形。合并为List</param>
        private void GetGropuModelDetail(IEnumerable<GraphicBaseModel> groupGraphic,
            List<Guid> devicesId,
            Components.DataSource.HMIWindowsNameCollection basicWins,
            ILocalDevice deviceLocalInfo, WindowType currentWindowType, int targetHmiID)
        {
            // Descends into GroupGraphicModel members and handles each leaf by GraphicType. Popup
            // and window handling are separate if blocks, so they run after the type chain for any
            // leaf whose type matches them.
            foreach (var item in groupGraphic)
            {
                // Groups are not normalised themselves; only their members are, at any nesting
                // depth.
                var graphicsContainerModel = item as GroupGraphicModel;
                if (graphicsContainerModel != null)
                {
                    GetGropuModelDetail(graphicsContainerModel.Graphics, devicesId, basicWins, deviceLocalInfo, currentWindowType, targetHmiID);
                }
                else
                {
                    // Static text is handled here: text-library ids the project lacks are
                    // imported, and condition visibility addresses are remapped.
                    if (item.GraphicType == GraphicTypes.StaticText)
                    {
                        var staticText = item as Hmi.Models.Components.Graphicses.StaticText.StaticTextModel;
                        if (staticText != null)
                        {
                            // Only text-library usage with a non-empty id that the project lacks
                            // triggers an import from the template's library.
                            if (staticText.NormalInfo != null)
                            {
                                //只有类型为  插入文件时才需要补充。
                                if (staticText.NormalInfo.UsingType == StaticTextUsingType.TextLib
                                    && !staticText.NormalInfo.TextLibId.IsEmpty()
                                    && !IsTextLibContainsItem(staticText.NormalInfo.TextLibId))
                                {
                                    // The id is returned unchanged. The call's effect is to copy
                                    // the template's text item into the project library under the
                                    // same id.
                                    staticText.NormalInfo.TextLibId = ConvertToLocalTextLibId(staticText.NormalInfo.TextLibId);
                                }

                            }
                            if (staticText.DisplaySetting != null)
                            {
                                // Only condition-based visibility with control logic carries
                                // addresses. Bit or word condition addresses outside the non-local
                                // device list are set to the local device.
                                if (staticText.DisplaySetting.VisibilityType == VisibilityType.Condition)
                                {
                                    //formSeting，设计器类型的显示设置
                                    IVisiblitySettingModel setting = staticText.DisplaySetting;
                                    // Visibility types other than Condition, and conditions
                                    // without control logic, are left unchanged.
                                    if (setting?.VisibilityInfo != null && setting.VisibilityInfo.IsControlLogic)
                                    {
                                        foreach (IGraphicsConditionModel data in setting.VisibilityInfo.ConditionCollection)
                                        {
                                            switch (data.ConditionModel)
                                            {
                                                case AddressType.Bit:
                                                    if (data.BitAddressInfo != null && !devicesId.Contains(data.BitAddressInfo.DeviceId))
                                                    {
                                                        data.BitAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                    }
                                                    break;
                                                case AddressType.Word:
                                                    if (data.WordAddressInfo != null && !devicesId.Contains(data.WordAddressInfo.DeviceId))
                                                    {
                                                        data.WordAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }
                    else if (item.GraphicType == GraphicTypes.StaticPicture)
                    {
                        // Static pictures get their graph id imported or remapped, and their
                        // dynamic-graph control address and visibility condition addresses
                        // repointed.
                        var staticPicture = item as Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureModel;
                        if (staticPicture != null)
                        {
                            if (staticPicture.NormalInfo != null)
                            {
                                // An empty graph id means no library graph, so nothing is
                                // imported.
                                if (!staticPicture.NormalInfo.GraphId.IsEmpty())
                                {
                                    // Graph ids already in the project's thumbnail map are kept.
                                    // Others go through ConvertToLocalGraphId, which can return an
                                    // existing project id for the same graph name.
                                    if (!OldThumbnailDic.Keys.Contains(staticPicture.NormalInfo.GraphId))
                                    {
                                        staticPicture.NormalInfo.GraphId = ConvertToLocalGraphId(staticPicture.NormalInfo.GraphId);
                                    }
                                }
                            }
                            // The dynamic-graph control address gets the same local-device
                            // remapping as the other addresses.
                            if (staticPicture.DynamicGraph != null)
                            {
                                var dynamicGraph = staticPicture.DynamicGraph;
                                if (dynamicGraph.ControlAddress != null)
                                {
                                    if (!devicesId.Contains(dynamicGraph.ControlAddress.DeviceId))
                                    {
                                        dynamicGraph.ControlAddress.DeviceId = deviceLocalInfo.Id;
                                    }
                                }
                            }
                            // Picture visibility uses the same rule as static text: only Condition
                            // visibility with control logic has condition addresses to remap.
                            if (staticPicture.DisplaySetting != null)
                            {
                                //关联类型
                                if (staticPicture.DisplaySetting.VisibilityType == VisibilityType.Condition)
                                {
                                    var setting = staticPicture.DisplaySetting;
                                    //formSeting，设计器类型的显示设置
                                    if (setting?.VisibilityInfo != null && setting.VisibilityInfo.IsControlLogic)
                                    {
                                        foreach (Hmi.Models.GraphicsConditionSettingModel data in setting.VisibilityInfo.ConditionCollection)
                                        {
                                            switch (data.ConditionModel)
                                            {
                                                case AddressType.Bit:
                                                    if (data.BitAddressInfo != null && !devicesId.Contains(data.BitAddressInfo.DeviceId))
                                                    {
                                                        data.BitAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                    }
                                                    break;
                                                case AddressType.Word:
                                                    if (data.WordAddressInfo != null && !devicesId.Contains(data.WordAddressInfo.DeviceId))
                                                    {
                                                        data.WordAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }


                            }


                        }
                    }
                    else if (item.GraphicType == GraphicTypes.Switch)
                    {
                        // Switches are the largest case: actions, indicator, tag text, graph,
                        // control settings, dynamic graph and display conditions are each
                        // normalised.
                        var switchModel = item as Hmi.Models.Components.Parts.SwitchPart.SwitchModel;
                        if (switchModel != null)
                        {
                            //动作，处理ccfg中Action
                            if (switchModel.SwitchSettings != null && switchModel.SwitchSettings.UseSwitch)
                            {
                                // Actions are processed only when the switch is in use. Each
                                // action is tested against every action type, so one of the blocks
                                // below applies.
                                foreach (var test in switchModel.SwitchSettings.ActionList)
                                {
                                    // Raw addresses store DeviceId as a nullable value read with
                                    // .Value, which throws InvalidOperationException when the raw
                                    // address has no device id.
                                    var bitAction = test as BitSwitchActionData;
                                    if (bitAction != null)
                                    {
                                        if (bitAction.Address?.Raw != null)
                                        {
                                            // The local device id is assigned whenever the raw
                                            // device id is not a non-local device id.
                                            if (!devicesId.Contains(bitAction.Address.Raw.DeviceId.Value))
                                            {
                                                bitAction.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                            }
                                        }
                                    }
                                    var wordAction = test as WordSwitchActionData;
                                    if (wordAction != null)
                                    {
                                        if (wordAction.Address?.Raw != null)
                                        {
                                            if (!devicesId.Contains(wordAction.Address.Raw.DeviceId.Value))
                                            {
                                                wordAction.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                            }
                                        }

                                    }
                                    // Source and target of a data-transfer action are remapped on
                                    // their own, so a transfer between two addresses ends with
                                    // both on the local device unless a configured non-local
                                    // device owns them.
                                    var dataTransferAction = test as DataTransferSwitchActionData;
                                    if (dataTransferAction != null)
                                    {
                                        if (dataTransferAction?.SourceAddress.Raw != null)
                                        {
                                            if (!devicesId.Contains(dataTransferAction.SourceAddress.Raw.DeviceId.Value))
                                            {
                                                dataTransferAction.SourceAddress.Raw.DeviceId = deviceLocalInfo.Id;
                                            }
                                        }
                                        if (dataTransferAction?.TargetAddress.Raw != null)
                                        {
                                            if (!devicesId.Contains(dataTransferAction.TargetAddress.Raw.DeviceId.Value))
                                            {
                                                dataTransferAction.TargetAddress.Raw.DeviceId = deviceLocalInfo.Id;
                                            }
                                        }
                                    }


                                    // The recipe address is always remapped. The notify address is
                                    // remapped only when notification is enabled.
                                    var recipeTransferAction = test as RecipeTransferSwitchActionData;
                                    if (recipeTransferAction != null)
                                    {
                                        if (recipeTransferAction?.Address.Raw != null)
                                        {
                                            if (!devicesId.Contains(recipeTransferAction.Address.Raw.DeviceId.Value))
                                            {
                                                recipeTransferAction.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                            }
                                        }
                                        // A disabled notify address is left as is.
                                        if (recipeTransferAction.IsNotifyAddress)
                                        {
                                            if (recipeTransferAction?.NotifyAddress.Raw != null)
                                            {
                                                if (!devicesId.Contains(recipeTransferAction.NotifyAddress.Raw.DeviceId.Value))
                                                {
                                                    recipeTransferAction.NotifyAddress.Raw.DeviceId = deviceLocalInfo.Id;
                                                }
                                            }
                                        }
                                    }
                                    // Window-operation actions point at windows, not devices.
                                    // Their targets are repaired so they refer to windows that
                                    // exist in the project.
                                    var windowOperAction = test as WindowOperSwitchActionData;
                                    if (windowOperAction != null)
                                    {

                                        // Inside drop-down and right-down windows, Return is
                                        // repointed to a settings window found by name. Close and
                                        // BackHome fall back to the first basic window when their
                                        // target is empty or unknown.
                                        if ((currentWindowType == WindowType.DropDown ||
                                            currentWindowType == WindowType.RightDown))
                                        {
                                            //下拉窗和右下角弹出窗中的跳转指向设置画面
                                            if (windowOperAction.FuncType == SwitchWindowFuncType.Return)
                                            {
                                                string settingPage;
                                                // The window-name fragment depends on the target
                                                // model's family: one literal for HMI73Series, one
                                                // for HMI110, and a third for all other models.
                                                if (Utility.PIDUtils.HMI73Series.Contains(targetHmiID))
                                                {
                                                    settingPage = "B_29028:";
                                                }
                                                else if (Utility.PIDUtils.HMI110.Contains(targetHmiID))
                                                {
                                                    settingPage = "B_29029:";
                                                }
                                                else
                                                {
                                                    settingPage = "B_29020:";
                                                }
                                                // Takes the first recorded template window whose
                                                // full name contains the fragment. With no match the
                                                // pair is default, so the target becomes Guid.Empty.
                                                KeyValuePair<Guid, string> kv = allWindowskeyValuePairs.ToList().FirstOrDefault(x => x.Value.Contains(settingPage));
                                                // The target is replaced unconditionally, even when
                                                // the switch already pointed at a valid window.
                                                windowOperAction.Window = kv.Key;
                                            }
                                            else
                                            {
                                                // Close and BackHome in these windows keep a valid
                                                // target. An empty or unknown one becomes the key of
                                                // basicWins' first entry.
                                                switch (windowOperAction.FuncType)
                                                {
                                                    case SwitchWindowFuncType.Return:
                                                    case SwitchWindowFuncType.Close:
                                                    case SwitchWindowFuncType.BackHome:
                                                        if (!basicWins.ContainsKey(windowOperAction.Window) || windowOperAction.Window == Guid.Empty)
                                                        {
                                                            windowOperAction.Window = basicWins[0].Key;
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // In other window types, Return, Close and BackHome
                                            // all follow the fallback rule: an empty or unknown
                                            // target becomes basicWins[0].Key.
                                            switch (windowOperAction.FuncType)
                                            {
                                                case SwitchWindowFuncType.Return:
                                                case SwitchWindowFuncType.Close:
                                                case SwitchWindowFuncType.BackHome:
                                                    if (!basicWins.ContainsKey(windowOperAction.Window) || windowOperAction.Window == Guid.Empty)
                                                    {
                                                        windowOperAction.Window = basicWins[0].Key;
                                                    }
                                                    break;
                                            }
                                        }

                                    }
                                }
                            }
                            // Switches built with NewIndicator use the nested register-control
                            // model. Older switches use Indicator's flat address properties in the
                            // else branch.
                            if (switchModel.NewIndicator != null)
                            {
                                var indicator = switchModel.NewIndicator;//新实体
                                // Only an enabled indicator in register mode carries an address.
                                // Bit, word and multi-bit-combined registers each have a raw
                                // address to remap.
                                if (indicator.UseIndicator == true && indicator.Usage != null && indicator.Usage.DisplayType == IndicatorDisplayType.RegisterMode)
                                {
                                    var regControl = indicator.Usage.RegisterControl;
                                    if (regControl != null)
                                    {
                                        // NoUse has no address. Each other control type checks its
                                        // own nested objects for null before remapping.
                                        switch (regControl.ControlType)
                                        {
                                            case RegisterControlType.NoUse:
                                                break;
                                            case RegisterControlType.BitRegister:

                                                if (regControl.Bit != null && regControl.Bit.Address != null && regControl.Bit.Address.Raw != null)
                                                {
                                                    if (!devicesId.Contains(regControl.Bit.Address.Raw.DeviceId.Value))
                                                    {
                                                        regControl.Bit.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                    }
                                                }

                                                break;
                                            case RegisterControlType.WordRegister:

                                                if (regControl.Word != null && regControl.Word.Address != null && regControl.Word.Address.Raw != null)
                                                {
                                                    if (!devicesId.Contains(regControl.Word.Address.Raw.DeviceId.Value))
                                                    {
                                                        regControl.Word.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                    }
                                                }

                                                break;
                                            case RegisterControlType.MultiBitCombine:

                                                if (regControl.Combined != null && regControl.Combined.Address != null && regControl.Combined.Address.Raw != null)
                                                {
                                                    if (!devicesId.Contains(regControl.Combined.Address.Raw.DeviceId.Value))
                                                    {
                                                        regControl.Combined.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For the legacy indicator in register mode, the address matching
                                // RegisterControlType is remapped; the other addresses are left
                                // unchanged.
                                if (switchModel.Indicator != null && switchModel.Indicator.DisplayType == IndicatorDisplayType.RegisterMode)
                                {
                                    switch (switchModel.Indicator.RegisterControlType)
                                    {
                                        case RegisterControlType.NoUse:
                                            break;
                                        case RegisterControlType.BitRegister:
                                            if (switchModel.Indicator.BitAddress != null && !devicesId.Contains(switchModel.Indicator.BitAddress.DeviceId))
                                            {
                                                switchModel.Indicator.BitAddress.DeviceId = deviceLocalInfo.Id;
                                            }
                                            break;
                                        case RegisterControlType.WordRegister:
                                            if (switchModel.Indicator.WordAddress != null && !devicesId.Contains(switchModel.Indicator.WordAddress.DeviceId))
                                            {
                                                switchModel.Indicator.WordAddress.DeviceId = deviceLocalInfo.Id;
                                            }

                                            break;
                                        case RegisterControlType.MultiBitCombine:
                                            if (switchModel.Indicator.MultiCombineAddress != null && !devicesId.Contains(switchModel.Indicator.MultiCombineAddress.DeviceId))
                                            {
                                                switchModel.Indicator.MultiCombineAddress.DeviceId = deviceLocalInfo.Id;
                                            }
                                            break;
                                    }
                                }
                            }
                            #region 标签

                            // Text-library tags with a non-empty id the project lacks are imported
                            // from the template library. The id is kept, so the assignment stores
                            // the same value.
                            if (switchModel.NewTag != null && switchModel.NewTag.UsingType == Hmi.Components.Text.TextUsingType.TextLib)
                            {
                                if (switchModel.NewTag.TextLibraryId.HasValue)
                                {
                                    if (!switchModel.NewTag.TextLibraryId.Value.IsEmpty())
                                    {
                                        if (!IsTextLibContainsItem(switchModel.NewTag.TextLibraryId.Value))
                                        {
                                            switchModel.NewTag.TextLibraryId = ConvertToLocalTextLibId(switchModel.NewTag.TextLibraryId.Value);
                                        }
                                    }
                                }
                            }

                            #endregion
                            #region GraphicsProperty

                            // A graph is imported only when the switch uses one and its id is not
                            // empty or already in the project map.
                            if (switchModel.GraphProperty != null)
                            {
                                if (switchModel.GraphProperty.UseGraph)
                                {
                                    if (!switchModel.GraphProperty.Id.IsEmpty())
                                    {
                                        if (!OldThumbnailDic.Keys.Contains(switchModel.GraphProperty.Id))
                                        {
                                            switchModel.GraphProperty.Id = ConvertToLocalGraphId(switchModel.GraphProperty.Id);
                                        }
                                    }
                                }
                            }

                            #endregion

                            #region Control Settings Property


                            // Before and after addresses are remapped unconditionally.
                            // Enable-condition addresses are remapped only for the Condition
                            // enable type with control logic.
                            if (switchModel.ControlSettingsProperty != null)
                            {
                                if (switchModel.ControlSettingsProperty.BeforeBitAddress != null &&
                                    !devicesId.Contains(switchModel.ControlSettingsProperty.BeforeBitAddress.DeviceId))
                                {
                                    switchModel.ControlSettingsProperty.BeforeBitAddress.DeviceId = deviceLocalInfo.Id;
                                }


                                if (switchModel.ControlSettingsProperty.BeforeWordAddress != null &&
                                    !devicesId.Contains(switchModel.ControlSettingsProperty.BeforeWordAddress.DeviceId))
                                {
                                    switchModel.ControlSettingsProperty.BeforeWordAddress.DeviceId = deviceLocalInfo.Id;
                                }


                                if (switchModel.ControlSettingsProperty.AfterBitAddress != null &&
                                    !devicesId.Contains(switchModel.ControlSettingsProperty.AfterBitAddress.DeviceId))
                                {
                                    switchModel.ControlSettingsProperty.AfterBitAddress.DeviceId = deviceLocalInfo.Id;
                                }
                                if (switchModel.ControlSettingsProperty.AfterWordAddress != null &&
                                    !devicesId.Contains(switchModel.ControlSettingsProperty.AfterWordAddress.DeviceId))
                                {
                                    switchModel.ControlSettingsProperty.AfterWordAddress.DeviceId = deviceLocalInfo.Id;
                                }

                                // Always means no enable condition, so there are no condition
                                // addresses to remap.
                                if (switchModel.ControlSettingsProperty.EnableType != ControlSettingsEnableType.Always)
                                {

                                    switch (switchModel.ControlSettingsProperty.EnableType)
                                    {
                                        case ControlSettingsEnableType.Condition:
                                            if (switchModel.ControlSettingsProperty.VisibilityInfo != null &&
                                                switchModel.ControlSettingsProperty.VisibilityInfo.IsControlLogic)
                                            {
                                                foreach (var data in switchModel.ControlSettingsProperty.VisibilityInfo.ConditionCollection)
                                                {
                                                    switch (data.ConditionModel)
                                                    {
                                                        case AddressType.Bit:
                                                            if (data.BitAddressInfo != null && !devicesId.Contains(data.BitAddressInfo.DeviceId))
                                                            {
                                                                data.BitAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                            }
                                                            break;
                                                        case AddressType.Word:
                                                            if (data.WordAddressInfo != null && !devicesId.Contains(data.WordAddressInfo.DeviceId))
                                                            {
                                                                data.WordAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                            }
                                                            break;
                                                    }
                                                }

                                            }
                                            break;
                                    }
                                }
                            }
                            #endregion


                            #region Switch动态图片


                            // The dynamic graph control address is remapped when present.
                            if (switchModel.DynamicGraphInfo?.ControlAddress != null)
                            {
                                if (!devicesId.Contains(switchModel.DynamicGraphInfo.ControlAddress.DeviceId))
                                {
                                    switchModel.DynamicGraphInfo.ControlAddress.DeviceId = deviceLocalInfo.Id;
                                }
                            }
                            //1.HMI显示条件控制
                            //visible
                            if (switchModel.DisplaySettings != null)
                            {
                                // The display-condition path follows the same rule for switches
                                // and numeric inputs. Only Condition effective type with logic
                                // control carries item addresses.
                                if (switchModel.DisplaySettings.Settings != null)
                                {
                                    if (switchModel.DisplaySettings.Settings.ConditionControl != null)
                                    {
                                        // Other effective types have no logic items, so the
                                        // display settings stay unchanged.
                                        if (switchModel.DisplaySettings.Settings.ConditionControl.EffectiveType == EffectiveType.Condition)
                                        {
                                            if (switchModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition != null)
                                            {
                                                if (switchModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition.IsLogicControl)
                                                {
                                                    if (switchModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition.LogicControlCondition != null)
                                                    {
                                                        if (switchModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems != null)
                                                        {
                                                            // Null items are skipped. Bit and word items have
                                                            // their raw addresses remapped and other condition
                                                            // types are left alone.
                                                            foreach (var a in switchModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems)
                                                            {
                                                                if (a != null)
                                                                {
                                                                    var aCode = a;

                                                                    // Only Bit and Word logic items carry raw addresses;
                                                                    // the default case leaves any other type unchanged.
                                                                    switch (aCode.LogicCondition)
                                                                    {
                                                                        case LogicConditionType.Bit:

                                                                            if (aCode.BitLogic != null)
                                                                            {
                                                                                if (aCode.BitLogic.Address != null)
                                                                                {
                                                                                    if (aCode.BitLogic.Address.Raw != null)
                                                                                    {
                                                                                        if (!devicesId.Contains(aCode.BitLogic.Address.Raw.DeviceId.Value))
                                                                                        {
                                                                                            aCode.BitLogic.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }

                                                                            break;

                                                                        case LogicConditionType.Word:
                                                                            if (aCode.WordLogic != null)
                                                                            {
                                                                                if (aCode.WordLogic.Address != null)
                                                                                {
                                                                                    if (aCode.WordLogic.Address.Raw != null)
                                                                                    {
                                                                                        if (!devicesId.Contains(aCode.WordLogic.Address.Raw.DeviceId.Value))
                                                                                        {
                                                                                            aCode.WordLogic.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }


                                                                            break;


                                                                        default:
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }


                                        }
                                    }
                                }



                            }
                            #endregion

                        }
                    }
                    else if (item.GraphicType == GraphicTypes.NumericChar)
                    {
                        // Numeric inputs have read and write addresses remapped, then enable
                        // conditions, graph id and display conditions.
                        var numericCharModel = item as Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel;
                        if (numericCharModel != null)
                        {
                            // Read and write addresses are remapped whenever their raw parts
                            // exist, whatever the operation mode.
                            if (numericCharModel.NormalData != null)
                            {
                                if (numericCharModel.NormalData.ReadAddress != null &&
                                    numericCharModel.NormalData.ReadAddress.Raw != null)
                                {
                                    if (!devicesId.Contains(numericCharModel.NormalData.ReadAddress.Raw.DeviceId.Value))
                                    {
                                        numericCharModel.NormalData.ReadAddress.Raw.DeviceId = deviceLocalInfo.Id;
                                    }
                                }
                                if (numericCharModel.NormalData.WriteAddress != null &&
                                    numericCharModel.NormalData.WriteAddress.Raw != null)
                                {
                                    if (!devicesId.Contains(numericCharModel.NormalData.WriteAddress.Raw.DeviceId.Value))
                                    {
                                        numericCharModel.NormalData.WriteAddress.Raw.DeviceId = deviceLocalInfo.Id;
                                    }

                                }
                                // Enable conditions apply only to modes that accept input.
                                // ReadOnly skips them.
                                switch (numericCharModel.NormalData.OperationAttrib)
                                {
                                    case OperationAttrib.ReadOnly:
                                        break;
                                    // ReadWrite and WriteOnly share the enable-condition
                                    // remapping.
                                    case OperationAttrib.ReadWrite:
                                    case OperationAttrib.WriteOnly:
                                        //可操作的时候做限制

                                        if (numericCharModel.ControlSettingsData != null)
                                        {
                                            if (numericCharModel.ControlSettingsData.EnableControlSettings != null)
                                            {
                                                if (numericCharModel.ControlSettingsData.EnableControlSettings.ConditionControl != null)
                                                {
                                                    if (numericCharModel.ControlSettingsData.EnableControlSettings.ConditionControl.EffectiveType == EffectiveType.Condition)
                                                    {
                                                        if (numericCharModel.ControlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition != null)
                                                        {
                                                            if (numericCharModel.ControlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.IsLogicControl)
                                                            {
                                                                if (numericCharModel.ControlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.LogicControlCondition != null)
                                                                {
                                                                    if (numericCharModel.ControlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems != null)
                                                                    {
                                                                        foreach (var a in numericCharModel.ControlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems)
                                                                        {
                                                                            if (a != null)
                                                                            {
                                                                                var aCode = a;

                                                                                switch (aCode.LogicCondition)
                                                                                {
                                                                                    case LogicConditionType.Bit:

                                                                                        if (aCode.BitLogic != null)
                                                                                        {
                                                                                            if (aCode.BitLogic.Address != null)
                                                                                            {
                                                                                                if (aCode.BitLogic.Address.Raw != null)
                                                                                                {
                                                                                                    if (!devicesId.Contains(aCode.BitLogic.Address.Raw.DeviceId.Value))
                                                                                                    {
                                                                                                        aCode.BitLogic.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }

                                                                                        break;

                                                                                    case LogicConditionType.Word:
                                                                                        if (aCode.WordLogic != null)
                                                                                        {
                                                                                            if (aCode.WordLogic.Address != null)
                                                                                            {
                                                                                                if (aCode.WordLogic.Address.Raw != null)
                                                                                                {
                                                                                                    if (!devicesId.Contains(aCode.WordLogic.Address.Raw.DeviceId.Value))
                                                                                                    {
                                                                                                        aCode.WordLogic.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }


                                                                                        break;


                                                                                    default:
                                                                                        break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            // A used graph whose id is not in the project map is passed to
                            // ConvertToLocalGraphId, which leaves ids unknown to both maps
                            // unchanged.
                            if (numericCharModel.GraphicsesProperty != null)
                            {
                                if (numericCharModel.GraphicsesProperty.UseGraph)
                                {

                                    if (!OldThumbnailDic.Keys.Contains(numericCharModel.GraphicsesProperty.Id))
                                    {
                                        numericCharModel.GraphicsesProperty.Id = ConvertToLocalGraphId(numericCharModel.GraphicsesProperty.Id);
                                    }
                                }
                            }
                            //visible
                            if (numericCharModel.DisplaySettings != null)
                            {
                                // Display conditions of numeric inputs follow the same
                                // effective-type and logic-control rules as for switches.
                                if (numericCharModel.DisplaySettings.Settings != null)
                                {
                                    if (numericCharModel.DisplaySettings.Settings.ConditionControl != null)
                                    {
                                        if (numericCharModel.DisplaySettings.Settings.ConditionControl.EffectiveType == EffectiveType.Condition)
                                        {
                                            if (numericCharModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition != null)
                                            {
                                                if (numericCharModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition.IsLogicControl)
                                                {
                                                    if (numericCharModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition.LogicControlCondition != null)
                                                    {
                                                        if (numericCharModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems != null)
                                                        {
                                                            foreach (var a in numericCharModel.DisplaySettings.Settings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems)
                                                            {
                                                                if (a != null)
                                                                {
                                                                    var aCode = a;

                                                                    switch (aCode.LogicCondition)
                                                                    {
                                                                        case LogicConditionType.Bit:

                                                                            if (aCode.BitLogic != null)
                                                                            {
                                                                                if (aCode.BitLogic.Address != null)
                                                                                {
                                                                                    if (aCode.BitLogic.Address.Raw != null)
                                                                                    {
                                                                                        if (!devicesId.Contains(aCode.BitLogic.Address.Raw.DeviceId.Value))
                                                                                        {
                                                                                            aCode.BitLogic.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }

                                                                            break;

                                                                        case LogicConditionType.Word:
                                                                            if (aCode.WordLogic != null)
                                                                            {
                                                                                if (aCode.WordLogic.Address != null)
                                                                                {
                                                                                    if (aCode.WordLogic.Address.Raw != null)
                                                                                    {
                                                                                        if (!devicesId.Contains(aCode.WordLogic.Address.Raw.DeviceId.Value))
                                                                                        {
                                                                                            aCode.WordLogic.Address.Raw.DeviceId = deviceLocalInfo.Id;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }


                                                                            break;


                                                                        default:
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }


                                        }
                                    }
                                }



                            }

                        }
                    }
                    else if (item.GraphicType == GraphicTypes.Bar)
                    {

                        // Bars expose one read address in Generic, which is remapped like the
                        // others.
                        var barModel = item as BarModel;
                        if (barModel != null)
                        {
                            if (barModel.Generic != null)
                            {
                                if (barModel.Generic.ReadAddress != null)
                                {
                                    if (!devicesId.Contains(barModel.Generic.ReadAddress.DeviceId))
                                    {
                                        barModel.Generic.ReadAddress.DeviceId = deviceLocalInfo.Id;
                                    }
                                }

                            }

                        }
                    }
                    else if (item.GraphicType == GraphicTypes.Sliding)
                    {
                        // Sliders have read and write addresses remapped, and a used slider graph
                        // is imported or matched by name.
                        var slidingModel = item as SlidingModel;
                        if (slidingModel != null)
                        {
                            if (slidingModel.SlidingGenera != null)
                            {
                                if (slidingModel.SlidingGenera.ReadAddress != null)
                                {
                                    if (!devicesId.Contains(slidingModel.SlidingGenera.ReadAddress.DeviceId))
                                    {
                                        slidingModel.SlidingGenera.ReadAddress.DeviceId = deviceLocalInfo.Id;
                                    }
                                }
                                if (slidingModel.SlidingGenera.WriteAddress != null)
                                {
                                    if (!devicesId.Contains(slidingModel.SlidingGenera.WriteAddress.DeviceId))
                                    {
                                        slidingModel.SlidingGenera.WriteAddress.DeviceId = deviceLocalInfo.Id;
                                    }
                                }

                            }


                            // The slider graph follows the same import rule as other graph ids.
                            if (slidingModel.SliderGraph != null)
                            {
                                if (slidingModel.SliderGraph.UseGraph)
                                {
                                    if (!OldThumbnailDic.Keys.Contains(slidingModel.SliderGraph.Id))
                                    {
                                        slidingModel.SliderGraph.Id = ConvertToLocalGraphId(slidingModel.SliderGraph.Id);
                                    }
                                }
                            }
                        }
                    }
                    else if (item.GraphicType == GraphicTypes.QRCode)
                    {
                       
                        // QR codes have their trigger address and content address remapped when
                        // present.
                        var qRCodeModel = item as QRCodeModel;
                        if (qRCodeModel != null)
                        {
                            if (qRCodeModel.NormalInfo != null)
                            {
                                if (qRCodeModel.NormalInfo.TriggerAddress != null)
                                {
                                    if (!devicesId.Contains(qRCodeModel.NormalInfo.TriggerAddress.DeviceId))
                                    {
                                        qRCodeModel.NormalInfo.TriggerAddress.DeviceId = deviceLocalInfo.Id;
                                    }
                                }
                                if (qRCodeModel.NormalInfo.Address != null)
                                {
                                    if (!devicesId.Contains(qRCodeModel.NormalInfo.Address.DeviceId))
                                    {
                                        qRCodeModel.NormalInfo.Address.DeviceId = deviceLocalInfo.Id;
                                    }
                                }

                            }
                        }
                    }
                    else if (item.GraphicType == GraphicTypes.TouchSource)
                    {

                        // Touch sources are remapped by mode. SingleTouch has two word parameters
                        // and a trigger bit, Timer with a Condition trigger has condition
                        // addresses, and Bit mode has none handled here.
                        var touchSourceModel = item as TouchSourceModel;
                        if (touchSourceModel != null)
                        {
                            // GenericSettings is read without a null check here.
                            switch (touchSourceModel.GenericSettings.TouchSimulationMode)
                            {
                                case TouchSimulationModes.SingleTouch:
                                    if (touchSourceModel.GenericSettings.WordParam1 != null)
                                    {
                                        if (!devicesId.Contains(touchSourceModel.GenericSettings.WordParam1.DeviceId))
                                        {
                                            touchSourceModel.GenericSettings.WordParam1.DeviceId = deviceLocalInfo.Id;
                                        }
                                    }
                                    if (touchSourceModel.GenericSettings.WordParam2 != null)
                                    {
                                        if (!devicesId.Contains(touchSourceModel.GenericSettings.WordParam2.DeviceId))
                                        {
                                            touchSourceModel.GenericSettings.WordParam2.DeviceId = deviceLocalInfo.Id;
                                        }
                                    }
                                    if (touchSourceModel.GenericSettings.TriggerBitAddress != null)
                                    {
                                        if (!devicesId.Contains(touchSourceModel.GenericSettings.TriggerBitAddress.DeviceId))
                                        {
                                            touchSourceModel.GenericSettings.TriggerBitAddress.DeviceId = deviceLocalInfo.Id;
                                        }

                                    }
                                    break;
                                // Bit mode has no addresses remapped in this method.
                                case TouchSimulationModes.Bit:

                                    break;
                                // For Timer mode only the Condition trigger kind has its
                                // conditions remapped. BitStatus and WordValue triggers are left
                                // unchanged.
                                case TouchSimulationModes.Timer:
                                    if (touchSourceModel.GenericSettings.TriggerConditions != null)
                                    {
                                        switch (touchSourceModel.GenericSettings.TriggerCondition)
                                        {
                                            case TriggerCondition.BitStatus:

                                                break;
                                            case TriggerCondition.WordValue:

                                                break;
                                            // Each condition's address is chosen by its model: bit
                                            // conditions use BitAddressInfo and word conditions
                                            // use WordAddressInfo.
                                            case TriggerCondition.Condition:
                                                if (touchSourceModel.GenericSettings.TriggerConditions != null)
                                                {
                                                    foreach (var trigger in touchSourceModel.GenericSettings.TriggerConditions)
                                                    {
                                                        switch (trigger.ConditionModel)
                                                        {
                                                            case AddressType.Bit:
                                                                if (trigger.BitAddressInfo != null && !devicesId.Contains(trigger.BitAddressInfo.DeviceId))
                                                                {
                                                                    trigger.BitAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                                }
                                                                break;
                                                            case AddressType.Word:
                                                                if (trigger.WordAddressInfo != null && !devicesId.Contains(trigger.WordAddressInfo.DeviceId))
                                                                {
                                                                    trigger.WordAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                                }
                                                                break;
                                                        }
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }

                    }

                    // Runs after the type chain, not as part of it. Popup addresses are remapped
                    // and, in basic windows, unset or unknown popup targets are filled in.
                    if (item.GraphicType == GraphicTypes.PopupWindow)
                    {
                        var popup = item as PopupWindowModel;
                        if (popup != null)
                        {
                            if (popup.CommonInfo != null)
                            {
                                // Window id, trigger bit, variable window id and size addresses
                                // are each remapped on their own when present.
                                if (popup.CommonInfo.PopupWindowID != null)
                                {
                                    if (!devicesId.Contains(popup.CommonInfo.PopupWindowID.DeviceId))
                                    {
                                        popup.CommonInfo.PopupWindowID.DeviceId = deviceLocalInfo.Id;
                                    }
                                }

                                if (popup.CommonInfo.TriggerBit != null)
                                {
                                    if (!devicesId.Contains(popup.CommonInfo.TriggerBit.DeviceId))
                                    {
                                        popup.CommonInfo.TriggerBit.DeviceId = deviceLocalInfo.Id;
                                    }
                                }

                                if (popup.CommonInfo.VariableWindowID != null)
                                {
                                    if (!devicesId.Contains(popup.CommonInfo.VariableWindowID.DeviceId))
                                    {
                                        popup.CommonInfo.VariableWindowID.DeviceId = deviceLocalInfo.Id;
                                    }
                                }

                                if (popup.CommonInfo.SizeAddress != null)
                                {
                                    if (!devicesId.Contains(popup.CommonInfo.SizeAddress.DeviceId))
                                    {
                                        popup.CommonInfo.SizeAddress.DeviceId = deviceLocalInfo.Id;
                                    }
                                }
                                if (popup.CommonInfo.SizeAddress != null)
                                {
                                    if (!devicesId.Contains(popup.CommonInfo.SizeAddress.DeviceId))
                                    {
                                        popup.CommonInfo.SizeAddress.DeviceId = deviceLocalInfo.Id;
                                    }
                                }




                                //hmi led，触发弹出的浮动窗口默认是specify
                                //当没有选择窗口编号的时候窗口编号默认是指向hmi led 关闭画面的
                                if (currentWindowType == WindowType.Basic)
                                {
                                    // Refetched here without removing Guid.Empty. Reassigning the
                                    // parameter affects the rest of this call's loop but not the
                                    // caller's collection.
                                    basicWins = Components.DataSource.HMIWindowsNameCollection.Fetch();
                                    // Only popups whose target window is empty or not a known
                                    // window are retargeted, so a valid existing target is kept.
                                    if (popup.CommonInfo.PopupWindowNumber == Guid.Empty || !basicWins.ContainsKey(popup.CommonInfo.PopupWindowNumber))
                                    {
                                        // Retargeting applies only to bit triggers. The target is
                                        // chosen by matching the trigger abbreviation against
                                        // fixed literals and taking the first window whose name
                                        // contains a fixed fragment.
                                        if (popup.CommonInfo.TriggerBit != null && popup.CommonInfo.TriggerBit.AddressType == AddressType.Bit)
                                        {
                                            // Exact abbreviation match. With no window containing
                                            // the fragment, temp is null and the target stays as
                                            // it was.
                                            if (popup.CommonInfo.TriggerBit.Abbreviation == "SRBR3")
                                            {
                                                var temp = basicWins.ToList().FirstOrDefault(x => x.Value.Contains("29024"));
                                                if (temp != null)
                                                    popup.CommonInfo.PopupWindowNumber = temp.Key;
                                            }
                                            // For HMI110 targets, triggers containing either
                                            // literal are sent to the first window whose name
                                            // contains another fixed fragment. This runs after the
                                            // check above and overrides its choice when both
                                            // apply.
                                            if (Utility.PIDUtils.HMI110.Contains(targetHmiID))
                                            {
                                                if (popup.CommonInfo.TriggerBit.Abbreviation.Contains("SRB112") || popup.CommonInfo.TriggerBit.Abbreviation.Contains("SRB113"))
                                                {
                                                    var temp = basicWins.ToList().FirstOrDefault(x => x.Value.Contains("B_1"));
                                                    if (temp != null && popup.CommonInfo.PopupWindowNumber != temp.Key)
                                                    {
                                                        popup.CommonInfo.PopupWindowNumber = temp.Key;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }


                            }
                        }
                    }

                    // A window that reaches this method directly has its timer addresses remapped
                    // with the same rules as the timer loop in Replace.
                    if (item.GraphicType == GraphicTypes.Window)
                    {
                        var hmiWindowModel = item as Hmi.Models.Window.HmiWindowModel;
                        //窗口计时列表
                        if (hmiWindowModel != null)
                        {
                            // Windows without timers are skipped. Each present trigger address and
                            // condition address is remapped on its own.
                            if (hmiWindowModel.TimerList != null &&
                                    hmiWindowModel.TimerList.Timers != null &&
                                        hmiWindowModel.TimerList.Timers.Count > 0)
                            {
                                foreach (var timer in hmiWindowModel.TimerList.Timers)
                                {
                                    if (timer.TimerTriggerAndBreakInfo != null)
                                    {
                                        if (timer.TimerTriggerAndBreakInfo.TriggerBitAddress != null &&
                                        !devicesId.Contains(timer.TimerTriggerAndBreakInfo.TriggerBitAddress.DeviceId))
                                        {
                                            timer.TimerTriggerAndBreakInfo.TriggerBitAddress.DeviceId = deviceLocalInfo.Id;
                                        }

                                        if (timer.TimerTriggerAndBreakInfo.TriggerWordAddress != null &&
                                            !devicesId.Contains(timer.TimerTriggerAndBreakInfo.TriggerWordAddress.DeviceId))
                                        {
                                            timer.TimerTriggerAndBreakInfo.TriggerWordAddress.DeviceId = deviceLocalInfo.Id;
                                        }

                                        if (timer.TimerTriggerAndBreakInfo.StatusRegisterAddress != null &&
                                            !devicesId.Contains(timer.TimerTriggerAndBreakInfo.StatusRegisterAddress.DeviceId))
                                        {
                                            timer.TimerTriggerAndBreakInfo.StatusRegisterAddress.DeviceId = deviceLocalInfo.Id;
                                        }

                                        if (timer.TimerTriggerAndBreakInfo.TriggerConditionCollection != null)
                                        {
                                            foreach (var triggerCondition in timer.TimerTriggerAndBreakInfo.TriggerConditionCollection)
                                            {
                                                if (triggerCondition.BitAddressInfo != null &&
                                                    !devicesId.Contains(triggerCondition.BitAddressInfo.DeviceId))
                                                {
                                                    triggerCondition.BitAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                }
                                                if (triggerCondition.WordAddressInfo != null &&
                                                    !devicesId.Contains(triggerCondition.WordAddressInfo.DeviceId))
                                                {
                                                    triggerCondition.WordAddressInfo.DeviceId = deviceLocalInfo.Id;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Absolute tolerance check. For example, 1.25 and 1.250004 count as equal, while 1.25 and
        /// 1.2501 do not.
        /// </summary>
        private bool IsClose(double x, double y)
        {
            // An absolute tolerance of 0.00001 on the ratios themselves, not a relative one.
            return Math.Abs(x - y) < 0.00001;
        }

        /// <summary>
        /// Scales one graphic with the ratios set by Replace. Shapes that must keep proportions use
        /// _smallratio on both sides and return early; tables also rescale their columns and rows;
        /// everything else scales width by _xratio and height by _yratio.
        /// </summary>
        public void DoReplace(IGraphicModel g)
        {
            // Windows keep their position and minimum size. Their width and height are still
            // scaled by the fall-through at the end.
            if (!(g is IHmiWindowModel))
            {
                g.Position.X *= _xratio;
                g.Position.Y *= _yratio;
                g.Position.MinWidth *= _xratio;
                g.Position.MinHeight *= _xratio;
            }

            // Static text gets its minimum size recomputed from its content through the size-limit
            // factory, replacing the scaled minimums above. Width and height are still scaled at
            // the end.
            var staticText = g as StaticTextModel;
            if (staticText != null)
            {
                IComponentSizeLimt limt =
                    ComponentSizeLimtFactory.CreateForStaticText(
                        staticText.NormalInfo,
                        LanguageConfigurationService,
                        TextLibService);
                // These values come from the text content and the language and text-library
                // services, not from the ratios.
                g.Position.MinWidth = limt.MinWidth;
                g.Position.MinHeight = limt.MinHeight;
            }

            // A sector bar is scaled uniformly by the smaller ratio. For example, with ratios 1.28
            // and 1.25 a 100x100 sector becomes 125x125.
            var bar = g as IBarModel;
            if (bar != null)
            {
                // Other bar shapes go on to the general rules below.
                if (bar.Generic.BarShape == BarShape.Sector)
                {
                    var tempHeight = g.Position.Height;
                    g.Position.Width *= _smallratio;
                    g.Position.Height = tempHeight * _smallratio;
                    return;
                }
            }

            // A square stays square only when the ratios match. Otherwise it becomes a plain
            // rectangle and is scaled per axis below.
            var rectangle = g as Hmi.Components.Graphicses.Rectangle.IRectangleModel;
            if (rectangle != null)
            {
                if (rectangle.Normal.RectangleType == Hmi.Components.Graphicses.RectangleType.Square)
                {
                    // Equal ratios mean uniform scaling keeps the square. Any difference over the
                    // tolerance turns it into a rectangle.
                    if (_isSameRatio)
                    {
                        var tempHeight = g.Position.Height;
                        g.Position.Width *= _smallratio;
                        g.Position.Height = tempHeight * _smallratio;
                        return;
                    }
                    else
                    {
                        // The type change lets the square be stretched unevenly without breaking
                        // its square constraint.
                        rectangle.Normal.RectangleType = Hmi.Components.Graphicses.RectangleType.Rectangle;
                    }
                }
            }

            // Circles follow the same rule as squares: uniform scaling when the ratios match,
            // otherwise they become ellipses and are scaled per axis.
            var ellipse = g as Hmi.Components.Graphicses.Ellipse.IEllipseModel;
            if (ellipse != null)
            {
                if (ellipse.Normal.EllipseType == Hmi.Components.Graphicses.EllipseType.Circle)
                {
                    if (_isSameRatio)
                    {
                        var tempHeight = g.Position.Height;
                        g.Position.Width *= _smallratio;
                        g.Position.Height = tempHeight * _smallratio;
                        return;
                    }
                    else
                    {
                        ellipse.Normal.EllipseType = Hmi.Components.Graphicses.EllipseType.Ellipse;
                    }
                }
            }

            // Meters are always scaled uniformly by the smaller ratio, whether or not the ratios
            // match.
            var meter = g as IMeterModel;
            if (meter != null)
            {
                var tempHeight = g.Position.Height;
                g.Position.Width *= _smallratio;
                g.Position.Height = tempHeight * _smallratio;
                return;
            }
            // Tables scale their size per axis and scale every custom column width and row height
            // by the same factor as the table side.
            var table = g as Hmi.Components.Graphicses.Table.ITableModel;
            if (table != null)
            {
                // Sizes are kept from before scaling so the actual width and height factors can be
                // derived.
                double width = (double)g.Position.Width;
                double height = (double)g.Position.Height;
                double w = g.Position.Width *= _xratio;
                double h = g.Position.Height *= _yratio;

                // The width factor equals _xratio unless the width was zero, in which case 0/0
                // gives NaN and every column width becomes NaN.
                var widthRatio = w / width;
                // Column widths are a text list parsed with the DoubleCollection converter and
                // written back in invariant culture. For example, 100,100 with factor 1.28 becomes
                // 128,128.
                var obj = TypeDescriptor.GetConverter(
                typeof(DoubleCollection)).ConvertFromString(table.NormalInfo.CustomColumnWidths);
                var columnWidths = obj as DoubleCollection;
                for (int i = 0; i < columnWidths.Count; i++)
                {
                    columnWidths[i] = columnWidths[i] * widthRatio;
                }
                table.NormalInfo.CustomColumnWidths = TypeDescriptor.GetConverter(
                typeof(DoubleCollection)).ConvertToInvariantString(columnWidths);
                // Row heights are scaled by the height factor in the same way. With a 1.25 factor,
                // rows of 20 become 25.
                var heightRatio = h / height;
                var rowHeightsValue = TypeDescriptor.GetConverter(typeof(DoubleCollection)).ConvertFromString(table.NormalInfo.CustomRowHeights);
                var rowHeights = rowHeightsValue as DoubleCollection;
                for (int i = 0; i < rowHeights.Count; i++)
                {
                    rowHeights[i] = rowHeights[i] * heightRatio;
                }
                table.NormalInfo.CustomRowHeights = TypeDescriptor.GetConverter(
                typeof(DoubleCollection)).ConvertToInvariantString(rowHeights);
                g.Position.Width = w;
                g.Position.Height = h;
                return;
            }
            // Default rule: independent per-axis scaling of width and height.
            g.Position.Width *= _xratio;
            g.Position.Height *= _yratio;
        }

        /// <summary>
        /// Scales fonts by the mean of the two ratios and snaps the result to a default size with
        /// SetSize. Graphics using a named font style are skipped where the code checks for a
        /// style.
        /// </summary>
        private void AdjustFontSize(IGraphicModel g, double xratio, double yratio)
        {
            // Switch tag fonts are scaled per status item. When a style is used, the font is taken
            // from the font-style library by style name.
            var switchModel = g as SwitchModel;
            if (switchModel != null)
            {
                if (switchModel.NewTag != null)
                {
                    foreach (var item in switchModel.NewTag.Statuses)
                    {
                        foreach (var statusItem in item.Items)
                        {
                            // With a font style, the scaled font is the value returned by the
                            // style library conversion; otherwise it is the item's own font.
                            var font = statusItem.FontStyleInfo.UseFontStyle ? Hmi.Models.Font.INewFontInfoToNewFontData.ToNewFontData(Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.FontStyleLibraryService.GetNewFontByFontStyleName(statusItem.FontStyleInfo.FontStyleName)) : statusItem.FontStyleInfo.Font;

                            // The scale factor is the average of the ratios. For example, 16 with
                            // ratios 1.28 and 1.25 gives 16 x 1.265 = 20.24 before snapping.
                            var tempFontSize = font.FontSize * 0.5 * (xratio + yratio);
                            font.FontSize = SetSize(tempFontSize);
                        }
                    }
                }
            }
            else
            {
                // A numeric input with its own font is scaled. One using a font style is left
                // unchanged.
                var numericChartModel = g as Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel;
                if (numericChartModel != null)
                {
                    // Styled fonts are not resized, so the style keeps the size it defines.
                    if (numericChartModel.FontData.FontWithStyle.UseFontStyle)
                    {
                        return;
                    }
                    var font = numericChartModel.FontData.FontWithStyle.Font;
                    var tempFontSize = font.FontSize * 0.5 * (xratio + yratio);
                    font.FontSize = SetSize(tempFontSize);
                }
                else
                {
                    // Graphics with writable text scale each text item. Items using a font style
                    // are skipped, and line and word spacing are scaled and rounded as well.
                    var hasTextStatus = g as IHasWritableTextModel;
                    if (hasTextStatus != null)
                    {
                        // Single selectors also have a separate settings font, which is scaled in
                        // addition to their text items.
                        var singleSelectModel = g as Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel;
                        if (singleSelectModel != null)
                        {
                            if (singleSelectModel.SettingInfo?.FontModel != null)
                            {
                                var fontModel = singleSelectModel.SettingInfo.FontModel;
                                var tempFontSize = fontModel.FontSize * 0.5 * (xratio + yratio);
                                fontModel.FontSize = SetSize(tempFontSize);
                            }
                        }
                        // Each writable text model can hold several items, and each unstyled item
                        // is scaled on its own.
                        var items = hasTextStatus.GetWritableTextModels();
                        foreach (var item in items)
                        {
                            foreach (var textItem in item.Items)
                            {
                                // Only items that expose IFontStyleText can be styled. Items
                                // without it are always scaled.
                                if (textItem is IFontStyleText)
                                {
                                    if (((IFontStyleText)textItem).UseFontStyle)
                                    {
                                        continue;
                                    }
                                }

                                var tempFontSize = textItem.Font.FontSize * 0.5 * (xratio + yratio);
                                textItem.Font.FontSize = SetSize(tempFontSize);
                                // Convert.ToInt32 rounds to the nearest integer, ties to even. For
                                // example, a line spacing of 5 with factor 1.265 gives 6.325 and
                                // becomes 6.
                                textItem.Font.LineSpace = Convert.ToInt32(textItem.Font.LineSpace * 0.5 * (xratio + yratio));
                                textItem.Font.WordSpace = Convert.ToInt32(textItem.Font.WordSpace * 0.5 * (xratio + yratio));

                            }
                        }

                    }
                    else
                    {
                        // Calendar and time graphics scale only their numeric font.
                        var hasCalendarAndTimeTextStatus = g as Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTimeModel;
                        if (hasCalendarAndTimeTextStatus != null)
                        {
                            var fontData = hasCalendarAndTimeTextStatus.CalendarAndTimeNormalInfo.NumericCharFont;
                            var tempFontSize = fontData.FontSize * 0.5 * (xratio + yratio);
                            fontData.FontSize = SetSize(tempFontSize);

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Snaps a computed font size to the nearest default size, breaking ties towards the larger
        /// one. For example, if the defaults included 20 and 22, a size of 20.24 would become 20,
        /// since 0.24 is less than 1.76.
        /// </summary>
        private double SetSize(double size)
        {
            // At least one default size is needed. With none, the list has one element after the
            // insert and all[1] is out of range.
            var sizedefault = DefaultFontSizeCollection.Fetch().Select(p => p.Key).ToList();
            // An exact match on the double value is returned as is, without snapping.
            if (sizedefault.Any(p => p == size))
            {
                return size;
            }
            // The size is inserted and the list sorted, so its neighbours in the sorted list are
            // the nearest defaults below and above.
            sizedefault.Add(size);
            var all = sizedefault.OrderBy(p => p).ToList();
            var index = all.IndexOf(size);
            // Below every default, the smallest default is returned.
            if (index == 0) return all[1];
            // Above every default, the largest default is returned.
            if (index == all.Count - 1) return all[all.Count - 2];
            var premax = all[index - 1];
            var nextmin = all[index + 1];
            // A strict comparison, so an exact tie returns the larger neighbour.
            if (Math.Abs(premax - size) < Math.Abs(nextmin - size))
            {
                return premax;
            }
            // Also the tie case: for example, 21 between 20 and 22 returns 22.
            return nextmin;
        }
        /// <summary>  
        /// 解压功能(解压压缩文件到指定目录)  
        /// </summary>  
        /// <param name="fileToUpZip">待解压的文件</param>  
        /// <param name="zipedFolder">指定解压目标</param>  
        private void UnZip(Torvoto.FileName fileToUpZip, Torvoto.DirectoryName zipedFolder)
        {
            // A missing archive returns silently without extracting anything.
            if (!File.Exists(fileToUpZip))
                return;

            //目标目录不存在则创建
            if (!Directory.Exists(zipedFolder))
                Directory.CreateDirectory(zipedFolder);

            //打开压缩文件
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(fileToUpZip)))
            {
                ZipEntry theEntry;
                // SharpZipLib's ZipInputStream moves to each entry in turn. Reads then return that
                // entry's bytes until it ends.
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Entries with an empty name are skipped.
                    if (theEntry.Name != String.Empty)
                    {
                        //使用上述Flienam创建文件，如果上级目录不存在则创建之，否则下边的fs文件流创建会出错
                        String fileName = Path.Combine(zipedFolder, theEntry.Name);
                        // Names ending in a separator are directory entries and only create the
                        // folder.
                        if (fileName.EndsWith("/") || fileName.EndsWith("\\"))
                        {
                            Directory.CreateDirectory(new DirectoryName(fileName));
                        }
                        else
                        {
                            //创建文件
                            using (FileStream fs = File.Create(fileName))
                            {
                                //写入文件
                                int size = 2048;
                                // Copies through a 2048-byte buffer. File.Create overwrites any
                                // existing file of the same name.
                                byte[] data = new byte[size];
                                while (true)
                                {
                                    // Read returns 0 at the end of the current entry, which ends
                                    // the copy.
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        fs.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Language configuration used by DoReplace when recomputing static-text minimum sizes. Set
        /// by Replace before the window walk.
        /// </summary>
        private Hmi.Configurations.Language.ILanguageConfigurationService LanguageConfigurationService;

        /// <summary>
        /// Text-library service passed to the static-text size-limit factory along with the
        /// language service.
        /// </summary>
        private Hmi.TextLibrary.ITextLibraryService TextLibService;

        /// <summary>
        /// The project's text library. Items missing from it are copied in from the template and it
        /// is saved after each import.
        /// </summary>
        private FenviDor.HMI.TextLibConfigInfo OldTextLibrary;

        /// <summary>
        /// The template's text library, loaded from the unzipped archive. It is only the source for
        /// imports.
        /// </summary>
        private Hmi.Models.TextLibConfigModel NewTextLibrary;



        /// <summary>
        /// Always returns the id it was given. The effect is to copy the matching template text
        /// item, with its status and language texts, into the project library when the project
        /// lacks it and the template has it.
        /// </summary>
        private Guid ConvertToLocalTextLibId(Guid textLibId)
        {
            // Nothing is imported when the project library or its item list has not been loaded.
            if (OldTextLibrary != null && OldTextLibrary.TextItemInfos != null)
            {
                if (!IsTextLibContainsItem(textLibId))
                {
                    // Ids missing from the template library are left alone, so the project can
                    // still refer to an item that exists in neither library.
                    if (NewTextLibrary.Items.Contains(textLibId))
                    {
                        var textItem = (Hmi.Models.TextItemModel)NewTextLibrary.Items.GetValue(textLibId);
                        // The new entry keeps the template's id, so every reference using that id
                        // resolves without changing the id.
                        var textItemInfo = OldTextLibrary.TextItemInfos.AddNew();
                        textItemInfo.Id = textLibId;
                        textItemInfo.Name = textItem.Name;
                        textItemInfo.PinyinName = textItem.PinyinName;
                        // The status count copies the template item's count even when it is zero,
                        // in which case no status collection is built.
                        textItemInfo.StatusCount = textItem.StatusTexts.Count;
                        if (textItem.StatusTexts.Count > 0)
                        {
                            // Created as a child collection only when there are statuses to add.
                            textItemInfo.TextStatusInfos = FenviDor.HMI.TextStatusInfoCollection.CreateAsChild();

                            for (int i = 0; i < textItem.StatusTexts.Count; i++)
                            {
                                var statusItem = textItem.StatusTexts.GetValue(i);
                                // SN is the status index, 0 for the first status, 1 for the second
                                // and so on.
                                var textStatusInfoDto = new FenviDor.HMI.TextStatusInfoDto()
                                {
                                    SN = i,
                                };
                                // Statuses without language texts are added with no language list.
                                if (statusItem.LanguageTexts.Count > 0)
                                {
                                    textStatusInfoDto.LanguageTextInfos = new List<FenviDor.HMI.LanguageTextInfoDto>();
                                    foreach (var languageText in statusItem.LanguageTexts)
                                    {
                                        textStatusInfoDto.LanguageTextInfos.Add(new FenviDor.HMI.LanguageTextInfoDto
                                        {
                                            LanguageSN = languageText.LanguageId,
                                            LanguageText = languageText.Text
                                        });
                                    }
                                }
                                textItemInfo.TextStatusInfos.Add(FenviDor.HMI.TextStatusInfo
                                    .FetchAsChild(textStatusInfoDto));
                            }
                        }
                        // Saved after each imported item, so items imported before a later failure
                        // remain in the project.
                        OldTextLibrary.Save();
                    }
                }
            }
            // The caller can assign the result without changing the id.
            return textLibId;
        }

        /// <summary>
        /// Linear search of the project library by id. Returns false when the library is not
        /// loaded.
        /// </summary>
        private bool IsTextLibContainsItem(Guid textLibId)
        {
            if (OldTextLibrary != null && OldTextLibrary.TextItemInfos != null)
            {
                // Compares ids only; names and texts are not considered.
                if (OldTextLibrary.TextItemInfos.FirstOrDefault(t => t.Id == textLibId) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the id the project should use for a template graph. An id already in the project
        /// is kept; an id unknown to the template is kept; a template graph whose name the project
        /// already has maps to the project's id for that name; otherwise the graph files are
        /// imported under the template id.
        /// </summary>
        private Guid ConvertToLocalGraphId(Guid graphicLibId)
        {
            // Ids already in the project map need no work.
            if (!OldThumbnailDic.Keys.Contains(graphicLibId))
            {
                // Only graphs listed by the template can be resolved or imported.
                if (NewThumbnailDic.Keys.Contains(graphicLibId))
                {
                    //字典中没有图元id，而有此图元名称，则返回原有的ID
                    var graphName = NewThumbnailDic[graphicLibId];
                    // A template entry with an empty name cannot be matched or located by file
                    // name, so the id is returned unchanged.
                    if (!string.IsNullOrEmpty(graphName))
                    {
                        // Matching is by graph name, so two graphs with the same name in template
                        // and project are treated as the same graph.
                        if (OldThumbnailDic.Values.Contains(graphName))
                        {
                            // With several project entries of that name, the first in dictionary
                            // enumeration order is used.
                            graphicLibId = OldThumbnailDic.First(t => t.Value == graphName).Key;
                        }
                        else
                        {
                            //搜索资料图元库的文件夹中是否有此图元，有则复制到本地工程的图元库文件夹
                            var srcGraphsFloderFullName = string.Format("{0}\\HMI\\Lib\\Graphics", TempDir);
                            // The graph is copied from the unzipped template into the project's
                            // graphics folder, so TempDir must still exist when this runs.
                            var desGraphsFloderFullName = string.Format("{0}\\HMI\\Lib\\Graphics", FenviDor.Project.FsProjectService.CurrentProject.ProjectDirectory);

                            // A graph consists of a .fsvg file, a .png thumbnail and a thumbnail
                            // folder of the same name, and all three are copied.
                            var srcGraphFullName = string.Format("{0}\\{1}.fsvg", srcGraphsFloderFullName, graphName);
                            var desGraphFullName = string.Format("{0}\\{1}.fsvg", desGraphsFloderFullName, graphName);

                            // Overwrites any project file with the same name.
                            File.Copy(srcGraphFullName, desGraphFullName, true);

                            var srcThumbFullName = string.Format("{0}\\Thumbnails\\{1}.png", srcGraphsFloderFullName, graphName);
                            var desThumbFullName = string.Format("{0}\\Thumbnails\\{1}.png", desGraphsFloderFullName, graphName);

                            File.Copy(srcThumbFullName, desThumbFullName, true);

                            var srcDirFullName = string.Format("{0}\\Thumbnails\\{1}", srcGraphsFloderFullName, graphName);
                            var desDirFullName = string.Format("{0}\\Thumbnails\\{1}", desGraphsFloderFullName, graphName);

                            // The destination thumbnail folder is created before its files are
                            // copied in.
                            if (!Directory.Exists(desDirFullName))
                            {
                                Directory.CreateDirectory(desDirFullName);
                            }

                            // Copies only the top-level files of the source folder. Subfolders are
                            // not copied.
                            DirectoryInfo dir = new DirectoryInfo(srcDirFullName);
                            foreach (FileInfo fileiNfo in dir.GetFiles())
                            {
                                string strFileFullName = string.Format("{0}\\{1}", desDirFullName, fileiNfo.Name);
                                fileiNfo.CopyTo(strFileFullName, true);
                            }

                            // Registers the imported graph so later references to the same id, or
                            // to the same name, resolve without copying again.
                            OldThumbnailDic.Add(graphicLibId, graphName);
                            var xmlPath = string.Format("{0}\\Thumbnails\\ThumbnailConfigs.xml", desGraphsFloderFullName);
                            // The whole map is written back after each import, so the project's
                            // thumbnail config lists every imported graph.
                            DataContractSerializerHelper.SaveDto<Dictionary<Guid, string>>(OldThumbnailDic, xmlPath);
                        }
                    }
                }
            }
            // The template id when the graph was imported or unknown, or the project's id when a
            // graph of the same name already existed.
            return graphicLibId;
        }

    }
}
