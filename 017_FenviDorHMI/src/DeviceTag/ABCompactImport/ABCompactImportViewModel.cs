/*
 * Drives a dialog that loads tag definitions from an .L5X or .csv file and lets the user pick
 * which ones to import. Browse fills DataVariableHeader through the converter, resets the
 * select-all flag and shows the import button. DeviceTagsAll and ListBoxDeviceClick keep
 * IsAllSelected and each row's IsSelected in step. Import copies the chosen rows into
 * ABCompactVariableTagTreeNode and closes the dialog with a true result. Browse has to load a file
 * before ListBoxDeviceClick or Import run, because both read DataVariableHeader without a null
 * check.
 */
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.View;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Services.Fs;
using FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp;
using System;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Controls;
using System.IO;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.ABCompactImport
{
    public class ABCompactImportViewModel : ScreenBase<object>
    {
        private ABCompactImportView view;

        private Guid? _deviceId;

        private bool _checkBoxIsEnabled;

        public bool CheckBoxIsEnabled
        {
            get
            {
                return _checkBoxIsEnabled;
            }
            set
            {
                _checkBoxIsEnabled = value;
                this.NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            }
        }

        private string _projectFileName;
        public string ProjectFileName
        {
            get { return _projectFileName; }
            set
            {
                _projectFileName = value;
                this.NotifyOfPropertyChange(() => ProjectFileName);
            }
        }

        /// <summary>
        /// Hidden from construction until Browse accepts a file with an .l5x or .csv extension.
        /// </summary>
        private Visibility _btnImportVisibility;

        public Visibility BtnImportVisibility
        {
            get
            {
                return _btnImportVisibility;
            }
            set
            {
                _btnImportVisibility = value;
                this.NotifyOfPropertyChange(() => BtnImportVisibility);
            }
        }

        /// <summary>
        /// Setting this only raises change notification; rows change only through DeviceTagsAll.
        /// Import treats true as "take every row" without looking at the row flags.
        /// </summary>
        private bool _isAllSelected;

        public bool IsAllSelected
        {
            get
            {
                return this._isAllSelected;
            }
            set
            {
                this._isAllSelected = value;
                this.NotifyOfPropertyChange(() => this.IsAllSelected);
            }
        }

        /// <summary>
        /// Browse replaces the whole list rather than adding to it, and a List raises no change
        /// events, so this setter's notification is what refreshes the bound list.
        /// </summary>
        private List<ABCompactInfo> _dataVariableHeader;
        public List<ABCompactInfo> DataVariableHeader
        {
            get
            {
                return _dataVariableHeader;
            }
            set
            {
                _dataVariableHeader = value;
                this.NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }
        protected override object CreateView()
        {
            this.view = new ABCompactImportView();
            return this.view;
        }

        public ABCompactImportViewModel(Guid? deviceId)
        {
            base.DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            BtnImportVisibility = Visibility.Hidden;
            CheckBoxIsEnabled = true;
        }

        public void Browse()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                DefaultExt = "*.xml",
                AddExtension = true,
                Filter = "Import Files (*.csv)|*.csv|Import Files (*.L5X)|*.L5X|All Files (*.*)|*.*",
                CheckPathExists = true
            };
            // A cancelled dialog, an empty name or a file that no longer exists leaves the
            // previous file name and rows untouched.
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
            {
                return;
            }
            this.ProjectFileName = dialog.FileName;
            var ext = Path.GetExtension(this.ProjectFileName);
            ABCompactVarConver abCompactVarConver = new ABCompactVarConver();
            // The extension is lowercased, so .L5X and .l5x both match. A file of any other type
            // picked through All Files sets ProjectFileName but leaves the list, the flag and the
            // button as they were.
            if (ext.ToLower() == ".l5x")
            {
                this.BtnImportVisibility = Visibility.Visible;
                // The wait dialog is disposed when the using block ends, whether parsing returns
                // or throws.
                using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_ParsingData}"), false, false))
                {
                    // Clearing first means a failed parse leaves an empty list instead of the
                    // previous file's rows.
                    this.DataVariableHeader = new List<ABCompactInfo>();
                    IsAllSelected = false;
                    try
                    {
                        // Parsing takes two steps: XML to RSLogixTagModel, then the model to rows.
                        // An exception from either step lands in the catch and is shown after a
                        // resource-text prefix.
                        var tagModel = abCompactVarConver.DeserializeFromXml<RSLogixTagModel>(this.ProjectFileName);
                        List<ABCompactInfo> signalDataHeaders = abCompactVarConver.ConvertVariables(tagModel);
                        this.DataVariableHeader = signalDataHeaders;
                        return;
                    }
                    catch (Exception ex)
                    {
                        MessageService.Show(StringParser.Parse("${res: Torvoto.Invalid.label.label}") + ex.Message);
                        return;
                    }
                }            
            }
            else if (ext.ToLower() == ".csv")
            {
                try
                {
                    // CSV parsing runs without a wait dialog. When the reader returns null the
                    // list stays empty and no message is shown.
                    this.BtnImportVisibility = Visibility.Visible;
                    this.DataVariableHeader = new List<ABCompactInfo>();
                    IsAllSelected = false;

                    var contents = abCompactVarConver.ReadTextFieParserTag(this.ProjectFileName);
                    if (contents != null)
                    {
                        List<ABCompactInfo> signalDataHeaders = abCompactVarConver.CsvConvertVariables(contents);
                        this.DataVariableHeader = signalDataHeaders;
                    }
                }
                catch (Exception ex)
                {
                    MessageService.Show(StringParser.Parse("${res:Torvoto.Invalid.label.label}") + ex.Message);
                }
            }
            
        }

        /// <summary>
        /// 变量表全选/取消选择事件
        /// </summary>
        public void DeviceTagsAll(bool isSelected)
        {
            // Check boxes are disabled while every row is updated, and re-enabled after the loop.
            this.CheckBoxIsEnabled = false;
            this.NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            string op = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(op, false, false))
            {
                // A null list, as before any file is loaded, counts as empty.
                foreach (var item in DataVariableHeader ?? new List<ABCompactInfo>())
                {
                    item.IsSelected = isSelected;
                }
            }
            this.CheckBoxIsEnabled = true;
        }

        /// <summary>
        /// 点击变量表listbox变量单选框事件
        /// </summary>
        public void ListBoxDeviceClick()
        {
            // Recomputes the select-all flag after a row click. For example, with 3 rows of which
            // 2 are ticked, 2 ≠ 3 and one row is unticked, so the flag becomes false. With all 3
            // ticked it becomes true, and an empty list also gives true, since 0 equals 0.
            if (DataVariableHeader.Where(x => x.IsSelected).Count() == DataVariableHeader.Count)
            {
                IsAllSelected = true;
            }
            else if (DataVariableHeader.Where(x => !x.IsSelected).Count() > 0)
            {
                IsAllSelected = false;
            }
        }

        public List<ABCompactInfo> ABCompactVariableTagTreeNode { get; set; }


        /// <summary>
        /// 导入按钮
        /// </summary>
        public void Import()
        {
            if (IsAllSelected)
            {
                // The row list itself is handed over rather than a copy, and per-row flags are not
                // checked.
                this.ABCompactVariableTagTreeNode = this.DataVariableHeader;
            }
            else
            {
                // With nothing ticked, a message is shown and the dialog stays open with no result
                // set.
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                {
                    MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }
                this.ABCompactVariableTagTreeNode = this.DataVariableHeader.Where(x => x.IsSelected).ToList();
            }
            MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            // TryClose(true) closes the screen with a true result; the chosen rows stay available
            // in ABCompactVariableTagTreeNode.
            TryClose(true);
        }
    }
}
