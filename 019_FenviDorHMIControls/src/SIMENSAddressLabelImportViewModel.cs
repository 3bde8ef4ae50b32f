/*
 * Imports Siemens PLC tags into the label list of one device. The tags come from a spreadsheet of
 * general tags and from any number of DB block text files. The user picks files through Browse and
 * BrowseDB. Parse then calls LoadFromFile, which reads both sources and splits the existing labels
 * into DB-block and general ones. It then asks IsShowOverrideMsgBox which parsed names clash, and
 * builds each label through InitBaseAddressInfo. The merged list lands in _addressLabels and a
 * summary in ParseStatusMsg; once anything succeeds the parse button is hidden and Import can
 * close the dialog. Any later change to files or options calls ResetParseButton, bringing parsing
 * back and hiding import again.
 */
using DotNetSiemensPLCToolBoxLibrary.DataTypes.Blocks.Step7V5;
using DotNetSiemensPLCToolBoxLibrary.DataTypes.Blocks.Step7V5.Excep;
using Torvoto.Presentation.Services;
using Torvoto.Obdetor.Commons.Collections;
using MessageService = Torvoto.Presentation.Services.MessageService;
using FenviDor.HMI.Controls.ImportAndExport;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using NPOI.SS.UserModel;
using Reversible;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 导入西门子地址或符号表的ViewModel类
    /// </summary>
    public class SIMENSAddressLabelImportViewModel : DialogScreenBase<AddressLabelInfo>
    {
        /// <summary>
        /// 当前的诸多寄存器标识
        /// </summary>
        private List<string> dbBlockRegs =
            new List<string>()
            {
                "DBn_DBX",
                "DBn.DBD",
                "DBn.DBW",
                "DBn.DBByte"
            };

        /// <summary>
        /// Existing labels of the target device as given to the constructor. Each parse starts from
        /// this list, checks parsed names against it and builds its result on top of it.
        /// </summary>
        private IEnumerable<AddressLabelInfo> _source;
        // 标示导入的设备
        private Guid? _deviceId;

        /// <summary>
        /// Only Visible and Collapsed are used. BtnImportVisibility is computed as the opposite, so
        /// exactly one of the parse and import buttons is visible.
        /// </summary>
        private Visibility _btnParseVisibility;

        /// <summary>
        /// Cleared after a parse with no successes or when duplicate DB numbers are found. It is
        /// set again by ResetParseButton, or by a DbBlocks change while any file is chosen.
        /// </summary>
        private bool _isParseEnabled;

        /// <summary>
        /// When true, LoadFromFile removes the existing general labels, plus existing DB labels
        /// whose block numbers are being imported, instead of treating their names as duplicates.
        /// </summary>
        private bool _isClearOriginalLabel;

        /// <summary>
        /// Read by IsShowOverrideMsgBox: when duplicates exist, false yields Skip and true yields
        /// Override.
        /// </summary>
        private bool _isOverrideDuplicateLabel;

        /// <summary>
        /// Full path of the chosen spreadsheet; null or empty means only DB files are parsed.
        /// </summary>
        private string _generalTagFileName;

        /// <summary>
        /// Created on the first read of DbBlocks. OnViewAttached subscribes to the instance present
        /// at that moment.
        /// </summary>
        private ObservableCollection<SIMENSDbBlock> _dbBlocks;

        /// <summary>
        /// The DB file row chosen in the list; Delete removes this entry.
        /// </summary>
        private SIMENSDbBlock _selectedItem;

        /// <summary>
        /// Result of the last parse. Parse writes the field directly, so no change notification is
        /// raised for it; a blocked or failed parse leaves null.
        /// </summary>
        private IEnumerable<IAddressLabel> _addressLabels;

        /// <summary>
        /// Null and empty are both read back as an empty string.
        /// </summary>
        private string _parseStatusMsg;

        /// <summary>
        /// First sheet row read by GetSIEMENSAddressLabelsFromFile; row 0 is never read.
        /// </summary>
        private int _contentIndex = 1;

        /// <summary>
        /// 当前按钮可见性
        /// </summary>
        public Visibility BtnParseVisibility
        {
            get
            {
                return _btnParseVisibility;
            }
            set
            {
                _btnParseVisibility = value;
                NotifyOfPropertyChange(() => BtnParseVisibility);
                // The import button's visibility is derived from this same field, so its change
                // must be announced here as well.
                NotifyOfPropertyChange(() => BtnImportVisibility);
            }
        }

        /// <summary>
        /// 当前按钮可见性的相反值
        /// </summary>
        public Visibility BtnImportVisibility
        {
            get
            {
                if (_btnParseVisibility != Visibility.Visible)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 解析按钮是否可用
        /// </summary>
        public bool IsParseEnabled
        {
            get
            {
                return _isParseEnabled;
            }
            set
            {
                _isParseEnabled = value;
                NotifyOfPropertyChange(() => IsParseEnabled);
            }
        }

        /// <summary>
        /// 是否清空原来的符号表
        /// </summary>
        public bool IsClearOriginalLabel
        {
            get
            {
                return _isClearOriginalLabel;
            }
            set
            {
                _isClearOriginalLabel = value;
                if (_isClearOriginalLabel)
                {
                    // Clearing old labels and overriding duplicates exclude each other. Turning
                    // clear on switches override off through the property, so the view updates
                    // too.
                    IsOverrideDuplicateLabel = false;
                }
                NotifyOfPropertyChange(() => IsClearOriginalLabel);
                // A changed option changes what a parse would produce, so parsing is offered again
                // and the import button is hidden.
                ResetParseButton();
            }
        }

        /// <summary>
        /// 是否覆盖重复的地址表条目
        /// </summary>
        public bool IsOverrideDuplicateLabel
        {
            get
            {
                return _isOverrideDuplicateLabel;
            }
            set
            {
                _isOverrideDuplicateLabel = value;
                NotifyOfPropertyChange(() => IsOverrideDuplicateLabel);
                ResetParseButton();
            }
        }

        /// <summary>
        /// 西门子通用符号表的文件名
        /// </summary>
        public string GeneralTagFileName
        {
            get
            {
                return _generalTagFileName;
            }
            set
            {
                _generalTagFileName = value;
                NotifyOfPropertyChange(() => GeneralTagFileName);
                // A new spreadsheet makes the last parse result stale, so parsing is offered
                // again.
                ResetParseButton();
            }
        }

        /// <summary>
        /// DB块的文件名
        /// </summary>
        public ObservableCollection<SIMENSDbBlock> DbBlocks
        {
            get
            {
                // Lazily created so the getter never returns null, even before the view is
                // attached.
                if (_dbBlocks == null)
                {
                    _dbBlocks = new ObservableCollection<SIMENSDbBlock>();
                }
                return _dbBlocks;
            }
            set
            {
                _dbBlocks = value;
                NotifyOfPropertyChange(() => DbBlocks);
            }
        }

        /// <summary>
        /// 当前选择的DB块
        /// </summary>
        public SIMENSDbBlock SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        /// <summary>
        /// 地址标签集合
        /// </summary>
        public IEnumerable<IAddressLabel> AddressLabels
        {
            get
            {
                return _addressLabels;
            }
            set
            {
                _addressLabels = value;
                NotifyOfPropertyChange(() => AddressLabels);
            }
        }

        /// <summary>
        /// 解析标签表返回结果
        /// </summary>
        public string ParseStatusMsg
        {
            get
            {
                if (!string.IsNullOrEmpty(_parseStatusMsg))
                {
                    return _parseStatusMsg;
                }

                return string.Empty;
            }

            set
            {
                _parseStatusMsg = value;
                NotifyOfPropertyChange(() => ParseStatusMsg);
            }
        }

        /// <summary>
        /// 最终文件计数
        /// </summary>
        public int TotalFileCount
        {
            get
            {
                // Counts the spreadsheet only when a path is set.
                if (!string.IsNullOrEmpty(GeneralTagFileName))
                {
                    // The general tag file counts as one file on top of the DB files.
                    return (DbBlocks.Count + 1);
                }
                else
                {
                    return DbBlocks.Count;
                }
            }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 初始化SIMENSAddressLabelImportViewModel类的新实例
        /// </summary>
        /// <param name="label"></param>
        /// <param name="source"></param>
        /// <param name="deviceId"></param>
        public SIMENSAddressLabelImportViewModel(AddressLabelInfo label, IEnumerable<AddressLabelInfo> source, Guid? deviceId = null)
            : base(label, true, true, true)
        {
            // The title is looked up through the resource parser.
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _source = source;
            _deviceId = deviceId;
            // Fields are set directly because no view exists yet to notify. The dialog opens with
            // parse shown and enabled, and import hidden.
            _isParseEnabled = true;
            _btnParseVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 创建视图
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            // Gives the view ResetParseButton as a callback, so the view can re-enable parsing
            // itself.
            return new SIMENSAddressLabelImportView() { ResetParseButton = ResetParseButton };
        }

        /// <summary>
        /// 附加视图
        /// </summary>
        /// <param name="view"></param>
        /// <param name="context"></param>
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            // Relies on the view's parent being the hosting Window, which is then made fixed-size
            // and kept out of the taskbar.
            var window = (view as SIMENSAddressLabelImportView).Parent as System.Windows.Window;
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
            // Subscribed here and removed in OnViewClosed, keeping one subscription per attached
            // view.
            DbBlocks.CollectionChanged += DbBlocks_CollectionChanged;
        }

        /// <summary>
        /// 视图关闭事件
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Detaches the handler added in OnViewAttached.
            DbBlocks.CollectionChanged -= DbBlocks_CollectionChanged;
        }

        /// <summary>
        /// DB块集合变动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DbBlocks_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only ever enables. Removing the last DB file with no spreadsheet chosen leaves the
            // flag as it was.
            if (TotalFileCount != 0)
            {
                IsParseEnabled = true;
            }
        }

        /// <summary>
        /// 浏览通用符号表事件
        /// </summary>
        public void Browse()
        {
            // Accepts .xlsx and .xls workbooks.
            var openDlg = FileDialogHelper.OpenFileDialog("*.xlsx", "xlsx files|*.xlsx;*.xls");
            var result = openDlg.ShowDialog();
            // ShowDialog returns a nullable bool. Only a confirmed pick of an existing file is
            // kept.
            if (result == true && !string.IsNullOrEmpty(openDlg.FileName) && File.Exists(openDlg.FileName))
            {
                GeneralTagFileName = openDlg.FileName;
                // FileName tracks the spreadsheet path only; BrowseDB never sets it.
                FileName = openDlg.FileName;
            }
        }

        /// <summary>
        /// 浏览DB块事件
        /// </summary>
        public void BrowseDB()
        {
            var openDlg = FileDialogHelper.OpenFileDialog("*.db", "db files|*.db");
            // Several DB files can be added in one pick.
            openDlg.Multiselect = true;
            var result = openDlg.ShowDialog();
            if (result == true && openDlg.FileNames.Any())
            {
                openDlg.FileNames.ForEach(x =>
                {
                    // A path already in the list is not added again. The comparison is exact,
                    // case-sensitive string equality.
                    if (!DbBlocks.Any() || DbBlocks.All(i => !i.FileName.Equals(x)))
                    {
                        // A new block gets one more than the highest DBNumber in the list, or 0
                        // for the first. For example, with blocks numbered 0 and 3 the next file
                        // gets 4. DbBlocks is re-read after each Add, so files picked together get
                        // consecutive numbers.
                        var newItem = new SIMENSDbBlock()
                        {
                            DBNumber = DbBlocks.Any() ? DbBlocks.Select(t => t.DBNumber).Max() + 1 : 0,
                            FileName = x
                        };

                        DbBlocks.Add(newItem);
                    }
                });

                // 重置解析按钮
                ResetParseButton();
            }
        }

        /// <summary>
        /// 删除DB块事件
        /// </summary>
        public void Delete()
        {
            // With no selection, Remove gets null and removes nothing; the parse button is reset
            // either way.
            DbBlocks.Remove(SelectedItem);
            // 重置解析按钮
            ResetParseButton();
        }

        /// <summary>
        /// 解析标签表事件
        /// </summary>
        public void Parse()
        {
            // Does nothing when neither a spreadsheet nor any DB file is chosen.
            if (!string.IsNullOrEmpty(_generalTagFileName) || DbBlocks.Any())
            {
                // 清空状态消息
                ParseStatusMsg = string.Empty;
                // Each parse starts again from the original source list, so repeated parses never
                // build on a previous result.
                _addressLabels = LoadFromFile(_source.ToList(), _deviceId);
            }
        }

        /// <summary>
        /// 结束视图时处理的事件
        /// </summary>
        public void Import()
        {
            // Closes with a true dialog result; the parsed labels stay available in AddressLabels.
            this.TryClose(true);
        }

        /// <summary>
        /// 从本地文件中导入地址标签集合数据
        /// </summary>
        /// <param name="source">源地址标签集合</param>
        /// <param name="deviceId">设备ID</param>
        /// <returns>地址标签集合</returns>
        private IEnumerable<IAddressLabel> LoadFromFile(IEnumerable<AddressLabelInfo> source, Guid? deviceId)
        {
            // Collects failure lines: rows InitBaseAddressInfo rejects with a message, and DB
            // entries typed UNKNOWN. Its count is reported as the failed number.
            var finalAddressLabelList = new List<string>();
            // The working result. It starts as every existing label, loses removed or replaced
            // entries, gains parsed ones, and is what the method returns.
            var finalIgnoreRepeatLabelList = new List<IAddressLabel>();
            // Trimmed names of parsed labels skipped as duplicates; they are listed in the
            // summary.
            var ignoreRepeatLabelList = new List<string>();
            // Per-file error lines, written ahead of the counts in ParseStatusMsg.
            var parseErrorList = new List<string>();
            // existedNum counts parsed labels that replaced one with the same trimmed name.
            var existedNum = 0;
            var ignoredNum = 0;
            var unknownFailedNum = 0;
            int dbSuccessNum = 0;
            int successNum = 0;
            int totalSuccessNum = 0;
            List<AddressLabelInfo> originalGeneralLabels = new List<AddressLabelInfo>();
            List<AddressLabelInfo> originalDbBlocks = new List<AddressLabelInfo>();

            // DbBlock块集合
            var importedDbBlockNumbers = new List<int>();

            // Reuses the array when source already is one; otherwise copies it once so it is not
            // enumerated repeatedly.
            var sourceList = source as AddressLabelInfo[] ?? source.ToArray();
            // Null when no project is open.
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            finalIgnoreRepeatLabelList.AddRange(sourceList);

            // 相同设备下获取原来的符号表
            foreach (var origin in sourceList)
            {
                // Assumes every existing label carries a register; a null RegInfo would
                // fail here before the try block.
                string regName = origin.AddressInfo.RegInfo.Name;
                // 原来存在的DbBlock块
                if (regName != null && dbBlockRegs.Contains(regName))
                {
                    // Existing labels whose register name is one of the DB register names in
                    // dbBlockRegs. Every other label counts as a general label.
                    originalDbBlocks.Add(origin);
                }
                else // 原来存在的通用符号表
                {
                    originalGeneralLabels.Add(origin);
                }
            }

            try
            {
                var dbBlockLabels = new List<SIEMENSAddressLabel>();
                var siemensAddressLabels = new List<SIEMENSAddressLabel>();
                // IsNullOrEmpty here is the extension form of the string check.
                if (!_generalTagFileName.IsNullOrEmpty())
                {
                    try
                    {
                        // A failure is recorded and parsing goes on with the DB files, with the
                        // spreadsheet list left empty.
                        siemensAddressLabels = GetSIEMENSAddressLabelsFromFile(_generalTagFileName);
                    }
                    catch (Exception e)
                    {
                        parseErrorList.Add(string.Format(StringParser.Parse("${res:ParseAddressLabelFileError}"), _generalTagFileName));
                        LoggingService.Error($"解析xlxs出错！Message {e.Message},错误详情如下");
                    }
                }

                if (DbBlocks.Any())
                {
                    // DB numbers must be unique because they decide which old DB labels are
                    // replaced. For example, two files both numbered 2 form a group with key 2 and
                    // stop the parse.
                    var dupGroup = DbBlocks.GroupBy(i => i.DBNumber).Where(db => db.Count() > 1).ToList();

                    // 存在重复的块号
                    if (dupGroup != null && dupGroup.Count > 0)
                    {
                        // 提示重复
                        ParseStatusMsg = string.Format(StringParser.Parse("${res:DBNumIsNotUniqueInBlock}"), string.Join(",", dupGroup.Select(dup => dup.Key)));
                        // Stops before any label is built: parsing is disabled and null is
                        // returned.
                        IsParseEnabled = false;
                        return null;
                    }

                    // A missing file is skipped silently and adds nothing to parseErrorList.
                    DbBlocks.ForEach(block =>
                    {
                        // A DB file that no longer exists on disk is passed over.
                        if (!File.Exists(block.FileName))
                        {
                            return;
                        }
                        try
                        {
                            // 读取盘地db块
                            string fileContent = File.ReadAllText(block.FileName);
                            List<DBItem> items = new List<DBItem>();
                            // ParseDBContent turns the file text into a flat list of DB items; its
                            // exceptions are caught by type below.
                            items = TIADBBlockUtility.ParseDBContent(fileContent);
                            // 对每个数据块进行解析
                            if (items != null && items.Any())
                            {
                                // Only leaf, non-array items become labels. Structure nodes and
                                // arrays are passed over. The address is written as byte.bit, e.g.
                                // byte 4 bit 1 gives "4.1", which InitBaseAddressInfo later
                                // splits.
                                items.ForEach(x =>
                                {
                                    // 变量定义
                                    if (!x.IsArray && x.IsLeaf)
                                    {
                                        // 构建
                                        SIEMENSAddressLabel newOne = new SIEMENSAddressLabel()
                                        {
                                            Name = x.FullName,
                                            DataType = x.DBFormat,
                                            LogicalAddress = $"{x.ByteAddress}.{x.BitAddress}",
                                            IsDbBlock = true,
                                            DbNumber = block.DBNumber
                                        };

                                        // 加入标签List
                                        dbBlockLabels.Add(newOne);

                                        // 标记导入的数据库块（按照PLC序号）
                                        if (!importedDbBlockNumbers.Contains(block.DBNumber))
                                        {
                                            // A block number is recorded only when at least one
                                            // label came from that block. Only recorded blocks
                                            // replace old DB labels under the clear option.
                                            importedDbBlockNumbers.Add(block.DBNumber);
                                        }
                                    }
                                });
                            }
                        }
                        catch (SiemensUnknownException e)
                        {
                            // Each known parser exception adds the file line plus a cause-specific
                            // line. Other exception types are not caught here and reach the outer
                            // handlers of LoadFromFile.
                            parseErrorList.Add(string.Format(StringParser.Parse("${res:ParseAddressLabelFileError}"), block.FileName));
                            parseErrorList.Add(StringParser.Parse("${res:SiemensUnknownException}"));
                            LoggingService.Error($"解析DB块出错！Message {e.Message},错误详情如下: {e.ToString()}");
                        }
                        catch (SiemensInvalidDBException e)
                        {
                            parseErrorList.Add(string.Format(StringParser.Parse("${res:ParseAddressLabelFileError}"), block.FileName));
                            parseErrorList.Add(StringParser.Parse("${res:SiemensInvalidDBException}"));
                            LoggingService.Error($"解析DB块出错！Message {e.Message},错误详情如下: {e.ToString()}");
                        }
                        catch (SiemensInvalidTypeException e)
                        {
                            parseErrorList.Add(string.Format(StringParser.Parse("${res:ParseAddressLabelFileError}"), block.FileName));
                            // The invalid-type message lists the offending type names, taken from
                            // the exception's Types keys.
                            parseErrorList.Add(string.Format(StringParser.Parse("${res:SiemensInvalidTypeException}"), string.Join(",", e.Types.Keys)));
                            LoggingService.Error($"解析DB块出错！Message:{e.Message}, 类型列表:{ string.Join(",", e.Types.ToArray()) }，错误详情如下: { e.ToString() }");
                        }
                        catch (SiemensVariableParseException e)
                        {
                            parseErrorList.Add(string.Format(StringParser.Parse("${res:ParseAddressLabelFileError}"), block.FileName));
                            parseErrorList.Add(string.Format(StringParser.Parse("${res:SiemensVariableParseException}"),
                                string.Join(",", e.VariableFullNames)));
                            LoggingService.Error($"解析DB块出错！Message:{e.Message}, 变量列表:{ string.Join(",", e.VariableFullNames.ToArray()) }，错误详情如下: { e.ToString() }");
                        }
                    });
                }

                // Both parsed lists are checked against all existing labels, general and DB alike,
                // not only those of the same kind.
                EnumAddressLableMsgBoxResult result = IsShowOverrideMsgBox(sourceList, siemensAddressLabels, out List<SIEMENSAddressLabel> resLabels);
                // The out lists hold only parsed labels whose names are new; callers read them
                // only in Skip mode.
                EnumAddressLableMsgBoxResult dbResult = IsShowOverrideMsgBox(sourceList, dbBlockLabels, out List<SIEMENSAddressLabel> dbResLabels);

                // 覆盖
                if (IsClearOriginalLabel)
                {
                    // Clearing drops every existing general label, so later name lookups can only
                    // match labels already added during this parse. The result is forced to Skip
                    // with the full parsed list, so no general label is skipped as a duplicate.
                    finalIgnoreRepeatLabelList.RemoveAll(t => originalGeneralLabels.Contains(t));
                    // Existing DB labels are removed only for block numbers present in this
                    // import, matched through SubAddressIndex. For example, importing block 2
                    // drops old block-2 labels but keeps block-5 ones. dbResult keeps its computed
                    // value, but dbResLabels becomes the full parsed list, so no DB label is
                    // skipped.
                    result = EnumAddressLableMsgBoxResult.Skip;
                    resLabels = siemensAddressLabels;
                    // 已导入的DB块被删掉（后来的覆盖前面的）
                    var deletedDbBlocks = originalDbBlocks.Where(x => importedDbBlockNumbers.Contains((int)x.AddressInfo.SubAddressIndex));
                    // 删掉旧的DbBlock块（相同设备相同块号）
                    finalIgnoreRepeatLabelList.RemoveAll(t => deletedDbBlocks.Contains(t));
                    // 覆盖旧的DbBlock块
                    dbResLabels = dbBlockLabels;
                }

                // 创建进度窗口
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(
                    StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false, false))
                {
                    // One sub-task covers both loops; progress is set as a fraction of all parsed
                    // labels.
                    using (var loadingProgress = monitor.CreateSubTask(1))
                    {
                        // 解析通用符号表
                        for (int n = 0; n < siemensAddressLabels.Count; n++)
                        {
                            var currentLabel = siemensAddressLabels[n];
                            // In Skip mode, any parsed name that matched an existing label is
                            // skipped here. The resLabels check compares after Trim only, while
                            // the duplicate test in IsShowOverrideMsgBox also ignores case.
                            if (result == EnumAddressLableMsgBoxResult.Skip
                                && !resLabels.Any(t => t.Name.Trim().Equals(currentLabel.Name.Trim())))
                            {
                                ignoredNum++;
                                ignoreRepeatLabelList.Add(currentLabel.Name.Trim());
                                continue;
                            }

                            // 地址
                            var addressLabel = AddressLabelModel.Load(new AddressLabelInfoDto());
                            // Each parsed label gets a fresh model and address model for
                            // InitBaseAddressInfo to fill.
                            addressLabel.AddressInfo = AddressModel.Load(new AddressInfoDto());

                            try
                            {
                                // A false return means the row was rejected. It may already be in
                                // finalAddressLabelList, or its prefix was unknown and it was
                                // dropped without a message. Either way it is neither counted as a
                                // success nor added.
                                if (!InitBaseAddressInfo(services, currentLabel, addressLabel, n, finalAddressLabelList, deviceId))
                                {
                                    continue;
                                }
                            }
                            catch (Exception e)
                            {
                                // Any exception while building an address stops the whole import.
                                // n + 2 maps list position 0 to the second sheet row, matching a
                                // read that starts at row index 1; empty rows skipped in the sheet
                                // shift this mapping.
                                throw new System.IO.InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(n + 2));
                            }

                            // A label with the same trimmed, case-sensitive name hands over its Id
                            // and is replaced, so re-importing updates the label instead of adding
                            // a copy. The match can be an existing label or one added earlier in
                            // this parse.
                            var oAddressLabel = finalIgnoreRepeatLabelList.Find(o => o.Name.Trim().Equals(addressLabel.Name.Trim()));
                            if (oAddressLabel != null)
                            {
                                existedNum++;
                                addressLabel.Id = oAddressLabel.Id;
                                finalIgnoreRepeatLabelList.Remove(oAddressLabel);
                            }

                            successNum++;
                            finalIgnoreRepeatLabelList.Add(addressLabel);

                            // Progress spans both lists. For example, with 30 sheet labels and 70
                            // DB labels, sheet label 15 reports 0.15.
                            loadingProgress.Progress = ((double)n) / (siemensAddressLabels.Count + dbBlockLabels.Count);
                        }
                        // 解析DB块
                        for (int i = 0; i < dbBlockLabels.Count; i++)
                        {
                            var currentDbLabel = dbBlockLabels[i];
                            // DB entries typed UNKNOWN are counted as failed before any duplicate
                            // check.
                            if (currentDbLabel.DataType.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
                            {
                                unknownFailedNum++;
                                finalAddressLabelList.Add($"{currentDbLabel.Name.Trim()} (UNKNOWN)");
                            }
                            else
                            {
                                // Same Skip rule as for sheet labels, using dbResLabels.
                                if (dbResult == EnumAddressLableMsgBoxResult.Skip && !dbResLabels.Any(t => t.Name.Trim().Equals(currentDbLabel.Name.Trim())))
                                {
                                    ignoredNum++;
                                    ignoreRepeatLabelList.Add(currentDbLabel.Name.Trim());
                                    continue;
                                }

                                // 地址
                                var addressLabel = AddressLabelModel.Load(new AddressLabelInfoDto());
                                addressLabel.AddressInfo = AddressModel.Load(new AddressInfoDto());

                                try
                                {
                                    if (!InitBaseAddressInfo(services, currentDbLabel, addressLabel, i, finalAddressLabelList, deviceId))
                                    {
                                        continue;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // The same + 2 offset is applied here, with i indexing the DB
                                    // label list.
                                    throw new System.IO.InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                                }

                                var oAddressLabel = finalIgnoreRepeatLabelList.Find(o => o.Name.Trim().Equals(addressLabel.Name.Trim()));
                                if (oAddressLabel != null)
                                {
                                    existedNum++;
                                    addressLabel.Id = oAddressLabel.Id;
                                    finalIgnoreRepeatLabelList.Remove(oAddressLabel);
                                }

                                // DB successes are counted apart and added to the sheet successes
                                // for the summary.
                                dbSuccessNum++;
                                finalIgnoreRepeatLabelList.Add(addressLabel);

                                // DB progress continues after the sheet labels. For example, with
                                // 30 and 70, DB label 35 reports 0.65.
                                loadingProgress.Progress = ((double)(siemensAddressLabels.Count + i)) / (siemensAddressLabels.Count + dbBlockLabels.Count);
                            }
                        }
                    }

                    totalSuccessNum = successNum + dbSuccessNum;

                    // 追加解析错误信息
                    if (parseErrorList.Count > 0)
                    {
                        // ParseStatusMsg was cleared in Parse. Each error line is appended with
                        // CRLF, and every append raises a change notification.
                        parseErrorList.ForEach(i => ParseStatusMsg += i + "\r\n");
                    }

                    // The failed count is the size of finalAddressLabelList. It includes rejected
                    // rows and UNKNOWN DB entries, but not rows with an unrecognized prefix or DB
                    // files missing from disk.
                    ParseStatusMsg += StringParser.Parse("${res:ParseSuccessCount}").FormatWith(totalSuccessNum) + StringParser.Parse("${res:ImportIgnoreCount}").FormatWith(ignoredNum) + StringParser.Parse("${res:ImportFailedCount}").FormatWith(finalAddressLabelList.Count);

                    if (ignoredNum > 0)
                    {
                        string ignoreMsg = string.Empty;
                        // Skipped names are listed one per line.
                        ignoreRepeatLabelList.ForEach(i => ignoreMsg += i + "\r\n");
                        ParseStatusMsg += StringParser.Parse("${res:ParseIgnoreList}").FormatWith(ignoreMsg);
                    }

                    if (finalAddressLabelList.Count > 0)
                    {
                        string failMsg = string.Empty;
                        // Failure lines are listed one per line.
                        finalAddressLabelList.ForEach(i => failMsg += i + "\r\n");
                        ParseStatusMsg += StringParser.Parse("${res:ParseFailedList}").FormatWith(failMsg);
                    }

                    // Parsing stays disabled when nothing succeeded, which includes every file
                    // failing. Otherwise the parse button is hidden, which also shows the import
                    // button.
                    if (totalSuccessNum == 0)
                    {
                        IsParseEnabled = false;
                    }
                    else
                    {
                        BtnParseVisibility = Visibility.Collapsed;
                    }

                    // The wait dialog is disposed as the method returns from inside the using
                    // block.
                    return finalIgnoreRepeatLabelList;
                }
            }
            catch (FileFormatException ex)
            {
                // Each handler shows a message box and falls through to return null.
                // InvalidDataException shows its own row-numbered text; the other handlers show
                // fixed resource texts.
                MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }
            catch (System.IO.InvalidDataException e)
            {
                MessageService.Show(e.Message, StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }
            catch (Exception e)
            {
                // Any other exception type ends up here with a generic format message.
                MessageService.Show(StringParser.Parse("${res:FileFormatException_FL5AddressLabel}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }
            return null;
        }

        /// <summary>
        /// Fills tagInfo from one parsed label and resolves its address through the device service.
        /// Returns false when the prefix is unknown, or when GetImportedAddressBySIEMENSFields
        /// rejects the address; in that case a row message goes into failedList. Any exception
        /// inside is rethrown as InvalidDataException carrying index + 2. A fresh Id is assigned
        /// here, which the caller may swap for an existing label's Id.
        /// </summary>
        private static bool InitBaseAddressInfo(FsServiceContainer services, SIEMENSAddressLabel srcInfo, AddressLabelModel tagInfo, int index, ICollection<string> failedList, Guid? deviceId)
        {
            var addressInfo = tagInfo.AddressInfo;
            tagInfo.Id = System.Guid.NewGuid();
            tagInfo.Name = srcInfo.Name;
            // Every imported address is flagged as a label address.
            addressInfo.IsLabelAddress = true;
            try
            {
                var logicalAddress = srcInfo.LogicalAddress;
                string siemensPrefix = string.Empty;
                string siemensAddress = string.Empty;
                string icomProstring = string.Empty;
                string icomAddressType = string.Empty;

                if (srcInfo.IsDbBlock)
                {
                    // DB块直接使用原数据类型
                    siemensPrefix = srcInfo.DataType;
                    // DB items already carry a byte.bit address, e.g. "4.1".
                    siemensAddress = logicalAddress;
                }
                else
                {
                    Regex r = new Regex(@"\d");
                    int indexOf = r.Match(logicalAddress).Index;
                    siemensPrefix = logicalAddress.Substring(0, indexOf);
                    siemensAddress = logicalAddress.Substring(indexOf);
                }

                // Maps each Siemens prefix to a register name and an address type. Sheet labels
                // use the percent forms. DB labels reach the DB cases only when their DataType
                // text is DBB, DBW, DBD or DBX. Byte prefixes are given the Word type.
                switch (siemensPrefix)
                {
                    case "%I": // I输入Bit
                        icomProstring = "I.B";
                        icomAddressType = "Bit";
                        break;
                    case "%IB": // I输入IByte
                        icomProstring = "IByte";
                        icomAddressType = "Word";
                        break;
                    case "%IW": // I输入IW
                        icomProstring = "IW";
                        icomAddressType = "Word";
                        break;
                    case "%ID": // I输入ID
                        icomProstring = "ID";
                        icomAddressType = "DWord";
                        break;

                    case "%Q": // Q输出Bit
                        icomProstring = "Q.B";
                        icomAddressType = "Bit";
                        break;
                    case "%QB": // Q输出QByte
                        icomProstring = "QByte";
                        icomAddressType = "Word";
                        break;
                    case "%QW": // Q输出QW
                        icomProstring = "QW";
                        icomAddressType = "Word";
                        break;
                    case "%QD": // Q输出QD
                        icomProstring = "QD";
                        icomAddressType = "DWord";
                        break;

                    case "%M": // M内部Bit
                        icomProstring = "M.B";
                        icomAddressType = "Bit";
                        break;
                    case "%MB": // M内部MByte
                        icomProstring = "MByte";
                        icomAddressType = "Word";
                        break;
                    case "%MW": // M内部MW
                        icomProstring = "MW";
                        icomAddressType = "Word";
                        break;
                    case "%MD": // M内部MD
                        icomProstring = "MD";
                        icomAddressType = "DWord";
                        break;

                    // These four register names are the ones in dbBlockRegs, which is how existing
                    // DB labels are told apart from general ones in LoadFromFile.
                    case "DBB":
                        icomProstring = "DBn.DBByte";
                        icomAddressType = "Word";
                        break;
                    case "DBW":
                        icomProstring = "DBn.DBW";
                        icomAddressType = "Word";
                        break;
                    case "DBD":
                        icomProstring = "DBn.DBD";
                        icomAddressType = "DWord";
                        break;
                    case "DBX":
                        icomProstring = "DBn_DBX";
                        icomAddressType = "Bit";
                        break;

                    default:
                        // 前缀无法识别，跳过该行
                        return false;
                }

                // 拆分字节地址与位地址
                var address = siemensAddress;
                // Without a dot the whole text is the byte address and the bit is 0. For example,
                // "10" gives byte 10 bit 0, and "0.3" gives byte 0 bit 3.
                var bitIndex = 0;
                var dotIndex = siemensAddress.IndexOf('.');
                if (dotIndex > 0)
                {
                    address = siemensAddress.Substring(0, dotIndex);
                    // A non-numeric bit part throws here and becomes an InvalidDataException
                    // below.
                    bitIndex = int.Parse(siemensAddress.Substring(dotIndex + 1));
                }

                // deviceId must have a value at this point. The out result is a resource text that
                // is parsed and filled with the row number when the address is rejected.
                var addressInfoByFileSIEMENSFields = addressInfo.GetImportedAddressBySIEMENSFields(services.DeviceService, icomAddressType, icomProstring, address, bitIndex, srcInfo.DbNumber, deviceId.Value, out string result);

                // 解析出行有错误
                if (addressInfoByFileSIEMENSFields == null)
                {
                    // Uses the same + 2 row offset as the caller.
                    failedList.Add(StringParser.Parse(result).FormatWith(index + 2));
                    return false;
                }
            }
            catch (Exception e)
            {
                // Turns any failure in parsing or address resolution into a row-numbered
                // InvalidDataException.
                throw new System.IO.InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(index + 2));
            }
            return true;
        }

        /// <summary>
        /// 是否覆盖相同的PLC地址
        /// </summary>
        /// <param name="srcLabels">当前配置的地址列表</param>
        /// <param name="targetLabels">解析得到的地址列表</param>
        /// <param name="resLabels">不重复的地址列表</param>
        /// <returns>是否覆盖相同的PLC标签</returns>
        private EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(AddressLabelInfo[] srcLabels, List<SIEMENSAddressLabel> targetLabels, out List<SIEMENSAddressLabel> resLabels)
        {
            // Filled with the parsed labels whose names are new; returned empty when no existing
            // labels are given.
            resLabels = new List<SIEMENSAddressLabel>();

            // Names of parsed labels that clash with an existing label.
            List<string> equalLabel = new List<string>(); // 相同标签
            // With no existing labels, resLabels is returned empty. Callers only read it in Skip
            // mode, so this does not drop labels.
            if (srcLabels.Length == 0)
            {
                return EnumAddressLableMsgBoxResult.Unknow;
            }

            // 创建进度窗口
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibChecking}"), false, false))
            {
                using (var loadingProgress = monitor.CreateSubTask(1))
                {
                    var count = targetLabels.Count();
                    // Existing names are compared as stored, parsed names trimmed, and case is
                    // ignored. For example, parsed " motor1 " matches an existing "Motor1".
                    for (int i = 0; i < count; i++)
                    {
                        // 相同
                        if (srcLabels.Any(t => t.Name.Equals(targetLabels[i].Name.Trim(), StringComparison.OrdinalIgnoreCase)))
                        {
                            equalLabel.Add(targetLabels[i].Name);
                        }
                        else // 不相同
                        {
                            resLabels.Add(targetLabels[i]);
                        }

                        // Progress of the clash check, as a fraction of the parsed labels.
                        loadingProgress.Progress = ((double)i) / count;
                    }
                }
            }

            // Unknow and Override both lead callers to import every parsed label; only Skip
            // filters out clashing names.
            if (equalLabel.Count <= 0)
            {
                return EnumAddressLableMsgBoxResult.Unknow;
            }
            else
            {
                if (!IsOverrideDuplicateLabel)
                {
                    return EnumAddressLableMsgBoxResult.Skip;
                }
                else
                {
                    return EnumAddressLableMsgBoxResult.Override;
                }
            }
        }

        /// <summary>
        /// Reads only the first worksheet, from row _contentIndex through LastRowNum inclusive.
        /// Columns 0, 2, 3 and 4 give name, data type, address and comment; column 1 is not read.
        /// Empty rows are passed over. A missing cell makes NPOI return null, so ToString throws,
        /// and LoadFromFile records that as a spreadsheet error.
        /// </summary>
        private List<SIEMENSAddressLabel> GetSIEMENSAddressLabelsFromFile(string path)
        {
            var workbook = ExcelHelper.GetWorkbook(path);
            var addressLabels = new List<SIEMENSAddressLabel>();
            var sheet = workbook.GetSheetAt(0);
            using (Transaction.SuppressRecording)
            {
                for (var rowIndex = _contentIndex; rowIndex <= sheet.LastRowNum; rowIndex++)
                {
                    var row = sheet.GetRow(rowIndex);
                    if (row == null)
                    {
                        continue;
                    }
                    var addressLabelObj = new SIEMENSAddressLabel()
                    {
                        Name = row.GetCell(0).ToString(),
                        DataType = row.GetCell(2).ToString(),
                        LogicalAddress = row.GetCell(3).ToString(),
                        Comment = row.GetCell(4).ToString()
                    };
                    addressLabels.Add(addressLabelObj);
                }
            }
            return addressLabels;
        }

        /// <summary>
        /// 重置按钮
        /// </summary>
        protected void ResetParseButton()
        {
            // Writes only when a value differs. Afterwards parse is visible and enabled and import
            // is hidden, so a fresh parse is needed before importing.
            if (BtnParseVisibility == Visibility.Collapsed)
            {
                BtnParseVisibility = Visibility.Visible;
            }
            if (!IsParseEnabled)
            {
                IsParseEnabled = true;
            }
        }
    }
}
