/*
 * Keeps a device's tag item list (Model.TagInfoItems) and a flat list of data type strings that
 * tag items can use. DataTypes holds predefined type names plus one "Category.DataType.Member"
 * entry per member of each category in Model.Children. The list is filled on initialization for
 * tag devices only. It is patched when names or members change in the model or a category is
 * renamed, and after each patch NotifyAndCheckDataTypeRule re-runs every tag item's Type rule.
 * Add, Delete and Clear edit the tag items, Import reads CSV rows, validates them and appends
 * them, and Export writes the items back to CSV with a header row, each showing modal dialogs
 * through the window manager.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using Csla.Core;
using IWindowManager = Caliburn.Micro.IWindowManager;
using CsvHelper;
using Reversible;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.DeviceTag;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using System;
using System.Collections.ObjectModel;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// Conductor whose Model is a DeviceTagInfo; implementing IHandle lets category rename
    /// messages, once delivered, reach Handle below.
    /// </summary>
    public class DeviceTagItemViewModel : ConductorWithModel<object, DeviceTagInfo>, IHandle<DataCategoryNameChangedMessage>
    {
        private readonly IDependencyResolver _resolver;
        private readonly IStringParser _stringParser;
        private readonly IHmiProject _project;
        private readonly IWindowManager _windowManager;
        private readonly IEventAggregator _eventAggregator;
        private bool _isEnable;

        /// <summary>
        /// Candidate values for a tag item's Type, either a predefined type name or a
        /// "Category.DataType.Member" path; RefreshTagItems and the import check use this field
        /// directly rather than the property.
        /// </summary>
        private ObservableCollection<string> _dataTypes;

        private DeviceTagItemInfo _selectDeviceTagItemInfo;

        public bool IsEnable
        {
            get { return _isEnable; }
            set
            {
                // Equal values return early so bindings get no redundant PropertyChanged event.
                if (value == _isEnable)
                {
                    return;
                }
                _isEnable = value;
                NotifyOfPropertyChange(() => IsEnable);
            }
        }

        public ObservableCollection<string> DataTypes
        {
            get { return _dataTypes; }
            set
            {
                // Only assigning a different collection instance notifies; in-place changes are
                // raised by the collection itself, and NotifyAndCheckDataTypeRule raises DataTypes
                // explicitly after patching it.
                if (Equals(value, _dataTypes))
                {
                    return;
                }
                _dataTypes = value;
                NotifyOfPropertyChange(() => DataTypes);
            }
        }

        public DeviceTagItemInfo SelectDeviceTagItemInfo
        {
            get { return _selectDeviceTagItemInfo; }
            set
            {
                if (Equals(value, _selectDeviceTagItemInfo))
                {
                    return;
                }
                _selectDeviceTagItemInfo = value;
                NotifyOfPropertyChange(() => SelectDeviceTagItemInfo);
            }
        }

        /// <summary>
        /// All five dependencies are required and checked for null; DataTypes starts empty because
        /// the model, and so the device's types, are not known yet.
        /// </summary>
        public DeviceTagItemViewModel([NotNull]IDependencyResolver resolver, [NotNull] IStringParser stringParser, 
            [NotNull]IHmiProject project, [NotNull]IWindowManager windowManager, [NotNull]IEventAggregator eventAggregator)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _stringParser = stringParser ?? throw new ArgumentNullException(nameof(stringParser));
            _project = project ?? throw new ArgumentNullException(nameof(project));
            _windowManager = windowManager ?? throw new ArgumentNullException(nameof(windowManager));
            DataTypes = new ObservableCollection<string>();
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public void DataTypeSource()
        {
            // The dialog gets this view model's own Model object, so edits made there change the
            // same model this view model observes through ModelOnChildChanged.
            var dataVm = new DataTypeViewModel(_resolver,_stringParser,_project,_windowManager,_eventAggregator)
            {
                Model = Model
            };
            dataVm.InitTreeNode();
            // ShowDialog is modal, so this method returns only after the data type dialog closes.
            _windowManager.ShowDialog(dataVm,null,WindowManagerSettings.DefaultShowDialogSettings);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // For a device that is not a tag device DataTypes stays empty, which in turn makes Add
            // return without adding anything.
            if (!_project.Services.DeviceTagLibraryService.IsTagDevice(Model.DeviceId))
            {
                return;
            }
            RefreshTagItems();
        }

        /// <summary>
        /// 添加
        /// </summary>
        public void Add()
        {
            // A new item's type defaults to the first DataTypes entry, normally a predefined name
            // since RefreshTagItems adds those first; with no entries nothing is added.
            if (DataTypes == null)
            {
                return;
            }
            var firstDataType = DataTypes.FirstOrDefault();
            var item = _resolver.Resolve<DeviceTagItemInfo>();
            if (firstDataType == null)
            {
                return;
            }
            // The object returned by Load is what goes into the list and becomes the selection.
            var info = item.Load(new DeviceTagItemData(firstDataType));

            if(Model != null)
            {
                Model.TagInfoItems.Add(info);
                // The item was just appended, so the last index selects it.
                SelectDeviceTagItemInfo = Model.TagInfoItems[Model.TagInfoItems.Count - 1];
            }
            
            // Runs the Name rule once now so its result is known for the fresh item before the
            // user edits it.
            item.CheckPropertyRule(DeviceTagItemInfo.NameProperty);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void Delete()
        {
            // Removes only the selected item; afterwards every remaining item's Name rule is run
            // again so any rule result involving the removed item is recalculated.
            if (SelectDeviceTagItemInfo != null)
            {
                Model?.TagInfoItems.Remove(SelectDeviceTagItemInfo);
            }
            if (Model == null)
            {
                return;
            }
            foreach (var tagInfoItem in Model.TagInfoItems)
            {
                tagInfoItem.CheckPropertyRule(DeviceTagItemInfo.NameProperty);
            }
        }


        /// <summary>
        /// 删除所有
        /// </summary>
        public void Clear()
        {
            if (Model == null)
            {
                return;
            }
            // Yes/No prompt with No as the default button; only an explicit Yes deletes anything.
            MessageBoxResult messageBoxResult = MessageService.Show(
                StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.SureDelAll}"),
                StringParser.Parse("${res:MessageBox_CaptionTip}"),
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

            if (messageBoxResult == MessageBoxResult.Yes)
            {
                using (var waitDialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:ItemsDeleting}"), false, false))
                {
                    using (var monitor = waitDialog.CreateSubTask(1.0f))
                    {
                        // Count is taken once because the list shrinks; index 0 is removed count
                        // times. With 4 items progress goes 0, 0.25, 0.5, 0.75.
                        var count = Model.TagInfoItems.Count;
                        for (var i = 0; i < count; i++)
                        {
                            Model.TagInfoItems.RemoveAt(0);
                            monitor.Progress = i / (double)count;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Patches DataTypes in three cases: a member renamed, a data type renamed, or a member
        /// removed from a member list.
        /// </summary>
        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);


            // Only a change of the Name property triggers the two rename branches.
            if(e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == "Name")
            {
                if(e.ChildObject is DataTypeMemberInfo)
                {
                    // Walks up member, member list, data type, type list, category; any link of
                    // another type yields null, category stays null and DataTypes is left
                    // unchanged.
                    var listMemberInfo = ((DataTypeMemberInfo) e.ChildObject).Parent as DataTypeMemberInfoList;

                    var dataTypeItem = listMemberInfo?.Parent as DataTypeInfo;

                    var listDataTypeItem = dataTypeItem?.Parent as DataTypeInfoList;

                    var category = listDataTypeItem?.Parent as DataTypeCategoryInfo;

                    if(category != null)
                    {
                        var searchDataTypes = new List<string>();
                        // Matching uses Contains, a substring test, not a prefix test. Every entry
                        // holding "Category.DataType." is dropped, and then all members of that
                        // data type are added back. This rebuilds the data type's entries with the
                        // new member name.
                        foreach (var t in DataTypes.Where(t => t.Contains(category.Name + "." + dataTypeItem.Name + ".")))
                        {
                            searchDataTypes.Add(t);
                        }
                        // Matches are gathered into a separate list first because removing from
                        // DataTypes while enumerating a query over it would throw.
                        foreach (var s in searchDataTypes)
                        {
                            DataTypes.Remove(s);
                        }
                        // Reference equality limits the rebuild to the renamed member's own data
                        // type. Example: "C.T.a" and "C.T.b" with b renamed to x become "C.T.a"
                        // and "C.T.x", appended at the end of the list.
                        foreach (var dataType in category.DataTypes.Where(t => t == dataTypeItem))
                        {
                            foreach (var memberInfo in dataType.Members)
                            {
                                DataTypes.Add(category.Name + "." + dataType.Name + "." + memberInfo.Name);
                            }
                        }
                        NotifyAndCheckDataTypeRule();
                    }
                }

                // On a data type rename the old type name is not available here, so every entry
                // containing "Category." is dropped and the whole category's paths are rebuilt
                // from its current data types.
                if (e.ChildObject is DataTypeInfo)
                {
                    var dataListInfo = ((DataTypeInfo)e.ChildObject).Parent as DataTypeInfoList;
                    var category = dataListInfo?.Parent as DataTypeCategoryInfo;
                    if(category != null)
                    {
                        var searchDataTypes = new List<string>();
                        foreach (var t in DataTypes.Where(t => t.Contains(category.Name + ".")))
                        {
                            searchDataTypes.Add(t);
                        }
                        foreach (var s in searchDataTypes)
                        {
                            DataTypes.Remove(s);
                        }
                        foreach (var dataType in category.DataTypes)
                        {
                            foreach (var memberInfo in dataType.Members)
                            {
                                DataTypes.Add(category.Name + "." + dataType.Name + "." + memberInfo.Name);
                            }
                        }
                        NotifyAndCheckDataTypeRule();
                    }

                }
            }

            // A removal from a member list is handled through the first removed item only; its
            // full path is computed and removed if DataTypes holds it.
            if (e.CollectionChangedArgs != null && e.ChildObject is DataTypeMemberInfoList)
            {
                if (e.CollectionChangedArgs.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    var membersItem = e.CollectionChangedArgs.OldItems[0] as DataTypeMemberInfo;
                    if (membersItem != null)
                    {
                        var dataTypeName = GetDataTypeByDataTypeMemberItem(membersItem);
                        if (DataTypes.Any(t => t.Equals(dataTypeName)))
                        {
                            DataTypes.Remove(dataTypeName);
                            NotifyAndCheckDataTypeRule();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Builds the "Category.DataType.Member" string for a member, or returns string.Empty when
        /// the parent chain does not reach a category.
        /// </summary>
        private string GetDataTypeByDataTypeMemberItem(DataTypeMemberInfo item)
        {
            var dataTypeItem = ((DataTypeMemberInfoList)item.Parent)?.Parent as DataTypeInfo;
            var category = (dataTypeItem?.Parent as DataTypeInfoList)?.Parent as DataTypeCategoryInfo;
            return category != null ? category.Name + "." + dataTypeItem.Name + "." + item.Name : string.Empty;
        }

        #region ImportExport

        /// <summary>
        /// 展示 打开文件命令 的对话框  导入(不检测编号连续性)
        /// </summary>
        public void Import()
        {
            // Cancelling the dialog, an empty file name or a file that no longer exists ends the
            // import silently.
            var openFileDialog = ImportExportHelper.OpenFileDialog();
            var openResult = openFileDialog.ShowDialog();
            if (openResult != true || string.IsNullOrEmpty(openFileDialog.FileName) ||
                !File.Exists(openFileDialog.FileName))
            {
                return;
            }

            var updateCount = 0;
            var ignoreCount = 0;
            var reportMessages = new List<string>();
            try
            {
                if (Model == null)
                {
                    return;
                }
                // Snapshot of the current items in the same shape as CSV rows, used only to detect
                // name collisions.
                var oldSimpleTags = Model.TagInfoItems.Select(tagInfoItem => new SimpleTagItemInfo()
                {
                    Name = tagInfoItem.Name,
                    DataType = tagInfoItem.Data.Type,
                    StationNo = tagInfoItem.StationNo.ToString(),
                    Version = "1"
                }).ToList();
                var readRows = ImportExportHelper.ReadCsvFileRows<SimpleTagItemInfo>(openFileDialog.FileName, 4, 1);
                // Any repeated name inside the file aborts the whole import before the model
                // changes; this check uses exact string equality.
                if (readRows.GroupBy(on => on.Name).Any(g => g.Count() > 1))
                {
                    MessageService.Show(StringParser.Parse("${res:AddressLabelRepeatLabelName}"));
                    return;
                }
                // The result is Unknow when no imported name matches an existing one ignoring
                // case, Cancel aborts, and for a collision Skip leaves existing items alone while
                // any other result overwrites them.
                var overrideResult = IsShowOverrideMsgBox(oldSimpleTags, readRows);
                if (overrideResult == EnumAddressLableMsgBoxResult.Cancel)
                    return;
                var resultList = new List<DeviceTagItemInfo>();

                using (var waitDialog =
                    AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false, false))
                using (var monitor = waitDialog.CreateSubTask(1))
                using (Transaction.SuppressRecording)
                {
                    for (var i = 0; i < readRows.Count; i++)
                    {
                        if (overrideResult != EnumAddressLableMsgBoxResult.Unknow)
                        {
                            // Rows matching an existing item leave the loop with continue, so the
                            // name, station and type checks below apply only to rows that become
                            // new items.
                            var existItem = Model.TagInfoItems.FirstOrDefault(p => p.Name == readRows[i].Name);
                            if (existItem != null)
                            {
                                if (overrideResult == EnumAddressLableMsgBoxResult.Skip)
                                {
                                    updateCount++;
                                }
                                else
                                {
                                    // Overwrite path: the existing item's Type and StationNo are
                                    // replaced in place, inside the loop, before any new items are
                                    // added.
                                    existItem.Type = readRows[i].DataType;
                                    existItem.StationNo = int.Parse(readRows[i].StationNo);
                                    ignoreCount++;
                                }
                                monitor.Progress = (double)i / readRows.Count;
                                continue;
                            }
                        }
                        if (string.IsNullOrEmpty(readRows[i].Name))
                        {
                            reportMessages.Add(StringParser.Parse("${res:AddressLabelErrorLabelName}").FormatWith(i + 2));
                            ignoreCount++;
                            monitor.Progress = (double)i / readRows.Count;
                            continue;
                        }
                        // The station number must parse as an integer and lie in 0..255; "abc",
                        // "-1" and "256" are each reported and skipped.
                        if (!int.TryParse(readRows[i].StationNo, out int stationNo))
                        {
                            reportMessages.Add(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                            ignoreCount++;
                            continue;
                        }
                        if (stationNo > 255 || stationNo < 0)
                        {
                            reportMessages.Add(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                            ignoreCount++;
                            monitor.Progress = (double)i / readRows.Count;
                            continue;
                        }
                        // The data type must equal one DataTypes entry, compared with
                        // culture-sensitive, case-sensitive equality.
                        if (_dataTypes.All(p => !string.Equals(p, readRows[i].DataType, StringComparison.CurrentCulture)))
                        {
                            reportMessages.Add(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                            ignoreCount++;
                            monitor.Progress = (double)i / readRows.Count;
                            continue;
                        }
                        // Version is parsed with int.Parse; a non-numeric value throws, is caught
                        // by the general handler below, and since AddRange has not run no new rows
                        // are added.
                        resultList.Add(IoC.Resolve<DeviceTagItemInfo>().Load(new DeviceTagItemData(new DeviceTagItemDataDto()
                        {
                            Name = readRows[i].Name,
                            Type = readRows[i].DataType,
                            StationNo = int.Parse(readRows[i].StationNo),
                            Version = int.Parse(readRows[i].Version)
                        })));
                        ignoreCount++;
                        monitor.Progress = (double)i / readRows.Count;
                    }

                    // New items are added together after the loop, so an exception inside the loop
                    // adds none of them.
                    Model.TagInfoItems.AddRange(resultList);
                }

                // Builds the summary from the counters plus the per-row messages; Distinct drops
                // repeated lines.
                reportMessages = ImportExportHelper.GetImportReportMessage(ignoreCount, updateCount, reportMessages).Distinct().ToList();
                var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
                var messageBoxViewModel = new ImportExportMessageBoxViewModel(reportMessages);
                windowManager.ShowDialog(messageBoxViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            }
            catch (FileFormatException)
            {
                // FileFormatException, InvalidDataException and VersionNotFoundException each get
                // their own message; InvalidDataException shows the exception's own text.
                MessageService.Show(StringParser.Parse("${res:FileFormatException}"),
                                    StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }
            catch (InvalidDataException e)
            {
                MessageService.Show(e.Message, StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }
            catch (VersionNotFoundException)
            {
                MessageService.Show(StringParser.Parse("${res:Csv_FileVersionError}"),
                                            StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"));
            }
            catch (Exception)
            {
                // Any other exception, including a parse failure from int.Parse, shows the generic
                // processing message.
                MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"),
                    StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }

        }

        /// <summary>
        /// 展示 保存文件命令 的对话框   导出
        /// </summary>
        public void Export()
        {
            // The suggested file name is "Device" followed by the device id; a null dialog or an
            // empty file name ends the export.
            var saveFileDialog = ImportExportHelper.SaveFileDialog("Device" + Model.DeviceId);
            if (string.IsNullOrEmpty(saveFileDialog?.FileName))
                return;
            // The header row is itself a SimpleTagItemInfo, so it is written through the same
            // four-field loop as the data rows.
            var contentList = new List<SimpleTagItemInfo>
            {
                ImportExportHelper.GetCsvHeadName<SimpleTagItemInfo>()
            };
            contentList.AddRange(GetTagItemInfos(out int ignoreCount));
            try
            {
                // The second argument false overwrites an existing file instead of appending to
                // it.
                using (var writer = new StreamWriter(saveFileDialog.FileName, false, Encoding.Default))
                {
                    var csvWriter = new CsvWriter(writer);
                    foreach (var sl in contentList)
                    {
                        // Column order is Name, DataType, StationNo, Version, the same four fields
                        // Import reads back.
                        csvWriter.WriteField(sl.Name);
                        csvWriter.WriteField(sl.DataType);
                        csvWriter.WriteField(sl.StationNo);
                        csvWriter.WriteField(sl.Version);
                        csvWriter.NextRecord();
                    }
                }
            }
            catch (Exception)
            {
                MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"),
                                    StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return;
            }

            var reportMessages = new List<string>
            {
                StringParser.Parse("${res:AddressLabelLib_ExportSuccessCount}").FormatWith(contentList.Count - 1)
            };
            if (ignoreCount > 0)
            {
                reportMessages.Add(StringParser.Parse("${res:AddressLabelLib_ExportIgnoreCount}").FormatWith(ignoreCount));
            }

            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var messageBoxViewModel = new ImportExportMessageBoxViewModel(reportMessages, saveFileDialog.FileName, false);
            windowManager.ShowDialog(messageBoxViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Converts tag items into CSV rows, counting skipped ones through ignoreCount; an item is
        /// skipped when its name is empty or the service returns no actual data type for it.
        /// </summary>
        private IEnumerable<SimpleTagItemInfo> GetTagItemInfos(out int ignoreCount)
        {
            var tagId = 1;
            ignoreCount = 0;
            var tagInfos = new List<SimpleTagItemInfo>();
            if (Model == null) return tagInfos;
            using (var waitDialog =
                AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Exporting}"), false, false))
            using (var monitor = waitDialog.CreateSubTask(1))
            {
                var service = _project.Services.DeviceTagLibraryService;
                var count = Model.TagInfoItems.Count;
                foreach (var item in Model.TagInfoItems)
                {
                    if (string.IsNullOrEmpty(item.Name))
                    {
                        ignoreCount += 1;
                        continue;
                    }
                    // The service is queried by item name and device id; an empty result means the
                    // item is counted as ignored and not exported.
                    var customDataType = service.GetActualDataType(item.Name, Model.DeviceId);
                    if (string.IsNullOrEmpty(customDataType))
                    {
                        ignoreCount += 1;
                        continue;
                    }
                    tagInfos.Add(new SimpleTagItemInfo
                    {
                        Name = item.Name,//项目名称
                        DataType = service.GetDataType(item.Name, Model.DeviceId),
                        StationNo = item.StationNo.ToString(),
                        Version = "1"
                    });
                    tagId++;
                    // Progress is tagId divided by the total item count, with tagId starting at 1
                    // and increased once per exported item.
                    monitor.Progress = tagId / (double)count;
                }
            }
            return tagInfos;
        }
        /// <summary>
        /// 检查是否显示覆盖提示框(导入)
        /// </summary>
        /// <param name="srcLabels">目标</param>
        /// <param name="tagLabels">导入</param>
        /// <param name="overrideList">返回重复覆盖的集合</param>
        /// <returns>标签覆盖结果</returns>
        private static EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(IEnumerable<SimpleTagItemInfo> srcLabels, IEnumerable<SimpleTagItemInfo> tagLabels, out List<string> overrideList)
        {
            // Collects every imported name that matches an existing name ignoring case, lists them
            // in a dialog with override choices, and returns the dialog's result; an empty
            // existing list returns Unknow with no dialog.
            overrideList = new List<string>();
            var readSimpleTagItemInfos = srcLabels as SimpleTagItemInfo[] ?? srcLabels.ToArray();
            if (!readSimpleTagItemInfos.Any())
                return EnumAddressLableMsgBoxResult.Unknow;

            using (var waitDialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibChecking}"), false, false))
            using (var statusBar = waitDialog.CreateSubTask(1))
            {
                var labels = tagLabels as SimpleTagItemInfo[] ?? tagLabels.ToArray();
                var size = labels.Length;
                for (var i = 0; i < size; i++)
                {
                    // Each imported label is compared against all existing names, so the work
                    // grows with the product of both list sizes.
                    if (readSimpleTagItemInfos.Any(t => t.Name.Equals(labels[i].Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        overrideList.Add(labels[i].Name);
                    }
                    statusBar.Progress = i / (double)size;
                }
            }

            if (overrideList.Count <= 0)
            {
                return EnumAddressLableMsgBoxResult.Unknow;
            }
            var reportMessages = ImportExportHelper.GetImportReportMessage(overrideList);
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var messageBoxViewModel = new ImportExportMessageBoxViewModel(reportMessages, true);
            windowManager.ShowDialog(messageBoxViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            return messageBoxViewModel.Result;
        }

        /// <summary>
        /// Only asks whether any imported name matches an existing one ignoring case, e.g. existing
        /// "Motor" and imported "MOTOR", and then shows a fixed two-line prompt.
        /// </summary>
        private static EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(IEnumerable<SimpleTagItemInfo> srcLabels, IEnumerable<SimpleTagItemInfo> tagLabels)
        {
            var simpleTagItemInfos = srcLabels as SimpleTagItemInfo[] ?? srcLabels.ToArray();
            if (!simpleTagItemInfos.Any())
            {
                return EnumAddressLableMsgBoxResult.Unknow;
            }
            var isExit = false;
            using (var waitDialog =
                AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibChecking}"), false, false))
            {
                waitDialog.Progress = double.NaN;
                // Any stops at the first match, so the check can end before all imported rows are
                // examined.
                isExit = tagLabels.Any(p => simpleTagItemInfos.Any(t => t.Name.Equals(p.Name, StringComparison.OrdinalIgnoreCase)));
            }
            if (!isExit)
                return EnumAddressLableMsgBoxResult.Unknow;
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var messageBoxViewModel = new ImportExportMessageBoxViewModel(new List<string>
            {
                StringParser.Parse("${res:ImportTagRepeat}"),
                StringParser.Parse("${res:ImportTagTips}")
            }, true);
            windowManager.ShowDialog(messageBoxViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            // Returns the choice made in the prompt; Unknow is returned without a prompt when
            // nothing collides.
            return messageBoxViewModel.Result;
        }

        #endregion
        /// <summary>
        /// 全部更新
        /// </summary> 
        private void RefreshTagItems()
        {

            // Rebuilds DataTypes from scratch: predefined type names first, then a path per member
            // of each category. Category "C" with type "T" and members a and b adds "C.T.a" and
            // "C.T.b".
            _dataTypes.Clear();

            var list = new ObservableCollection<IDataTypeData>(_project.Services.DeviceTagLibraryService.GetPreDefinedDataTypesByDeviceId(Model.DeviceId));

            foreach (var dataTypeData in list)
            {
                _dataTypes.Add(dataTypeData.Name);
            }

            foreach (var tag in Model.Children)
            {
                foreach (var dataType in tag.DataTypes)
                {
                    foreach (var memberInfo in dataType.Members)
                    {
                        _dataTypes.Add(tag.Name + "." + dataType.Name + "." + memberInfo.Name);
                    }
                }
            }
        }

        /// <summary>
        /// A renamed category's entries, matched by substring on "OldName.", are removed; when the
        /// new name is not empty the category with that exact name supplies fresh paths, and an
        /// empty new name leaves only the removal.
        /// </summary>
        public void Handle(DataCategoryNameChangedMessage message)
        {
            var needRemoveCategory = new List<string>();
            foreach (var t in DataTypes.Where(t => t.Contains(message.OldCategoryName + ".")))
            {
                needRemoveCategory.Add(t);
            }
            foreach (var s in needRemoveCategory)
            {
                DataTypes.Remove(s);
            }
            if (!string.IsNullOrEmpty(message.NewCategoryName))
            {
                // First throws if no category in Model.Children has the new name.
                var categoryInfo = Model.Children.First(t => t.Name.Equals(message.NewCategoryName));
                foreach (var dataType in categoryInfo.DataTypes)
                {
                    foreach (var memberInfo in dataType.Members)
                    {
                        DataTypes.Add(message.NewCategoryName + "." + dataType.Name + "." + memberInfo.Name);
                    }
                }
            }
            NotifyAndCheckDataTypeRule();
        }

        /// <summary>
        /// 更新配置中使用的数据类型
        /// </summary>
        private void NotifyAndCheckDataTypeRule()
        {
            // The DataTypes change is raised explicitly since the collection was patched in place,
            // then every tag item's Type rule runs again so results that depend on the available
            // types are recalculated.
            NotifyOfPropertyChange(() => DataTypes);
            //更新配置中使用的数据类型
            foreach (var tagInfoItem in Model.TagInfoItems)
            {
                tagInfoItem.CheckPropertyRule(DeviceTagItemInfo.TypeProperty);
            }
        }
    }
}
