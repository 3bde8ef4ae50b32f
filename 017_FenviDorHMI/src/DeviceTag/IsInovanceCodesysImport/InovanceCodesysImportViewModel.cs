/*
 * Drives a dialog that picks a tag file, parses it and lets the user choose which tags to import.
 * Browse runs the driver-specific parser, keeps the parsed nodes in SourceDataVariableTagNode and
 * shows one InovanceCodesysInfo row per node in DataVariableHeader. ListBoxDeviceClick and
 * DeviceTagsAll keep IsAllSelected and the row flags in step. Import puts the chosen nodes into
 * DataVariableTagNode and closes the screen with a true result. Browse must have filled the rows
 * before Import runs, because Import reads both lists.
 */
using FenviDor.HMIWizard;
using Caliburn.Micro;
using Csla;
using Torvoto.Core;
using Torvoto.Presentation.Services;
using FenviDor.Hmi.DeviceTag.IsInovanceCodesysImport.InocanceHelp;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel;
using FenviDor.Hmi.Models;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.IsInovanceCodesysImport
{
    public class InovanceCodesysImportViewModel : ScreenBase<object>
    {
        /// <summary>
        /// The Import button starts hidden; Browse shows it once a file is picked and hides it
        /// again if parsing fails.
        /// </summary>
        private Visibility _btnImportVisibility;
        public Visibility BtnImportVisibility
        {
            get { return _btnImportVisibility; }
            set
            {
                _btnImportVisibility = value;
                NotifyOfPropertyChange(() => BtnImportVisibility);
            }
        }

        private InovanceCodesysImportView view;
        /// <summary>
        /// 重写创建View方法
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            this.view = new InovanceCodesysImportView();
            return this.view;
        }


        /// <summary>
        /// DeviceTagsAll clears this while it updates the rows and sets it again afterwards.
        /// </summary>
        private bool _checkBoxIsEnabled;
        public bool CheckBoxIsEnabled
        {
            get { return _checkBoxIsEnabled; }
            set
            {
                _checkBoxIsEnabled = value;
                NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            }
        }

        private Guid? _deviceId;
        private int _driverId;
        /// <summary>
        /// driverId chooses the parser that Browse uses, and the screen starts with Import hidden
        /// and the checkbox enabled.
        /// </summary>
        public InovanceCodesysImportViewModel(Guid? deviceId, int driverId, bool fromVariableTagLibView)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            _driverId = driverId;

            BtnImportVisibility = Visibility.Hidden;

            CheckBoxIsEnabled = true;
        }

        private string _projectFileName;
        public string ProjectFileName
        {
            get { return _projectFileName; }
            set
            {
                _projectFileName = value;
                NotifyOfPropertyChange(() => ProjectFileName);
            }
        }

        /// <summary>
        /// Holds the parser's result as returned, which Import passes on unchanged when
        /// IsAllSelected is true.
        /// </summary>
        private List<VariableTagNode> SourceDataVariableTagNode { get; set; }

        private List<VariableTagNode> _dataVariableTagNode;
        /// <summary>
        /// Holds the result of Import: either SourceDataVariableTagNode itself or new nodes built
        /// from the selected rows.
        /// </summary>
        public List<VariableTagNode> DataVariableTagNode
        {
            get { return _dataVariableTagNode; }
            set { _dataVariableTagNode = value; NotifyOfPropertyChange(() => DataVariableTagNode); }
        }

        private List<InovanceCodesysInfo> _dataVariableHeader;
        /// <summary>
        /// 数据表头
        /// </summary>
        public List<InovanceCodesysInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set { _dataVariableHeader = value; NotifyOfPropertyChange(() => DataVariableHeader); }
        }

        private bool _isAllSelected = false;

        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                NotifyOfPropertyChange(() => IsAllSelected);
            }
        }
        #region Browse

        /// <summary>
        /// Only a confirmed dialog with an existing file goes further, so cancelling leaves any
        /// earlier results in place.
        /// </summary>
        public void Browse()
        {
            // 导入文件选择
            // Show the open file dialog box
            Microsoft.Win32.OpenFileDialog openExportFileDialog = new Microsoft.Win32.OpenFileDialog()
            {
                DefaultExt = "*.tpy",
                AddExtension = true,
                Filter = "Import Files (*.xml)|*.xml|CSV Files (*.csv)|*.csv|All Files (*.*)|*.*",
                CheckPathExists = true,
            };

            // Process open file dialog box results 
            bool? result = openExportFileDialog.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true && !String.IsNullOrEmpty(openExportFileDialog.FileName) && File.Exists(openExportFileDialog.FileName))
            {
                // The file name and the Import button are set before parsing; if parsing fails
                // afterwards, both are cleared again along with the parsed rows.
                ProjectFileName = openExportFileDialog.FileName;
                BtnImportVisibility = Visibility.Visible;

                PrivalixTagModel privalixTagModel = new PrivalixTagModel();

                string waitMessage = StringParser.Parse("${res:VariableTagImport_ParsingData}");
                try
                {
                using (AsynchronousWaitDialog.ShowWaitDialog(waitMessage))
                {
                    // Parsing runs inside the wait dialog. Any exception from the parser, or from
                    // walking its result (a null list included), reaches the catch below.
                    var variableTags = new FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser.VariableTagHelper(
                        _driverId).StructVariableTagParser.GetStructVariableTagsFromFile(openExportFileDialog.FileName);
                    SourceDataVariableTagNode = new List<VariableTagNode>();
                    SourceDataVariableTagNode = variableTags;

                    DataVariableHeader = new List<InovanceCodesysInfo>();
                    foreach (var item in variableTags)
                    {
                        var info = new InovanceCodesysInfo();
                        info.Name = item.Name;
                        info.DataType = item.DataType;
                        info.StringLength = item.StringLength;
                        info.ArrayDims = new List<ArrayDimInfo>();
                        // These assignments hand the row the node's own lists, shared rather than
                        // copied.
                        info.ArrayDims = item.ArrayDims;
                        info.SubVariableTags = new List<VariableTagNode>();
                        info.SubVariableTags = item.SubVariableTags;
                        info.Comment = item.Comment;
                        DataVariableHeader.Add(info);
                    }

                }
                }
                catch (Exception ex)
                {
                    // Clears the file name, hides Import and empties the rows, so no partial
                    // result can be imported, then shows the exception text.
                    ProjectFileName = string.Empty;
                    BtnImportVisibility = Visibility.Hidden;
                    SourceDataVariableTagNode = null;
                    DataVariableHeader = new List<InovanceCodesysInfo>();
                    MessageService.Show(ex.Message);
                }
            }
        }


        /// <summary>
        /// Re-derives IsAllSelected from the rows after a click: all rows selected gives true, and
        /// any unselected row gives false. With 3 rows and 2 selected, 2 differs from 3 and one row
        /// is unselected, so the flag becomes false. An empty row list counts as all selected.
        /// </summary>
        public void ListBoxDeviceClick()
        {
            if (DataVariableHeader
                    .Where(x => x.IsSelected).Count() == DataVariableHeader.Count)
            {
                IsAllSelected = true;
                return;
            }

            int count = DataVariableHeader.Where(x => !x.IsSelected).Count();

            if (count > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// Sets every row's IsSelected to isSelected, with the checkbox disabled meanwhile so it
        /// cannot be toggled during the update. A null row list is treated as empty.
        /// </summary>
        public void DeviceTagsAll(bool isSelected)
        {
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            string waitMessage = FenviDor.Services.Fs.StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(waitMessage))
            {
                foreach (var item in DataVariableHeader ?? new List<InovanceCodesysInfo>())
                {
                    item.IsSelected = isSelected;
                }
            }
            CheckBoxIsEnabled = true;
        }
        #endregion Browse

        #region Import

        /// <summary>
        /// When IsAllSelected is true, the whole parsed list is passed on without checking
        /// individual rows. Otherwise each selected row becomes a new VariableTagNode that shares
        /// its ArrayDims and SubVariableTags lists. With no row selected, a message is shown and
        /// the screen stays open. On success a message is shown and TryClose(true) closes the
        /// screen with a true result.
        /// </summary>
        public void Import()
        {            
            DataVariableTagNode = new List<VariableTagNode>();

            if (IsAllSelected)
            {
                DataVariableTagNode = SourceDataVariableTagNode;
            }
            else
            {
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                {
                    MessageBox.Show(FenviDor.Services.Fs.StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }

                foreach (var item in DataVariableHeader.Where(x => x.IsSelected).ToList())
                {
                    var tag = new VariableTagNode();
                    tag.Name = item.Name;
                    tag.DataType = item.DataType;
                    tag.StringLength = item.StringLength;
                    tag.ArrayDims = item.ArrayDims;
                    tag.SubVariableTags = item.SubVariableTags;
                    tag.Comment = item.Comment;
                    DataVariableTagNode.Add(tag);
                }
            }


            MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            TryClose(true);            
            return;
        }
        #endregion Import
    }
}
