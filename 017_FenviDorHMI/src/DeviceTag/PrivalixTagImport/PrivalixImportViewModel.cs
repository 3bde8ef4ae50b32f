using Caliburn.Micro;
using CsvHelper;
using Torvoto.Presentation.Services;
using FenviDor.HMIWizard.VariableTag.Privalix;
using FenviDor.Models;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.PrivalixTagImport
{
    /// <summary>
    /// Dialog that loads a TPY file, lists the parsed variables, and exposes the chosen rows
    /// through BackhoffVariableTagTreeNode and the parsed types through CustomTypes.
    /// </summary>
    public class PrivalixImportViewModel : ScreenBase<object>
    {
        #region Fields
        private Visibility _btnImportVisibility;
        private bool _checkBoxIsEnabled;
        private bool _isAllSelected;
        private List<DataVariableHeaderTypeInfo> _dataVariableHeader;
        private DataVariableHeaderTypeInfo _dataVariableHeaderType;
        private string _projectFileName;
        private PrivalixImportView view;
        private Guid? _deviceId;

        #endregion
        #region Properties
        /// <summary>
        /// The visibility of import button view
        /// </summary>
        public Visibility BtnImportVisibility
        {
            get { return _btnImportVisibility; }
            set
            {
                _btnImportVisibility = value;
                NotifyOfPropertyChange(() => BtnImportVisibility);
            }
        }

        /// <summary>
        /// The enabled of CheckBox is used to fix  multithreaded operation conflicts.
        /// </summary>
        public bool CheckBoxIsEnabled
        {
            get { return _checkBoxIsEnabled; }
            set
            {
                _checkBoxIsEnabled = value;
                NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            }
        }

        /// <summary>
        /// The checkBox of "All" determines the list of "IsSelected" properties with all or none of the data sources
        /// </summary>
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                NotifyOfPropertyChange(() => IsAllSelected);
            }
        }

        /// <summary>
        /// The list of data sources corresponding to the UI variable node table displayed in the DataGrid
        /// </summary>
        public List<DataVariableHeaderTypeInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }

        /// <summary>
        /// The UI variable node of the DataGrid whose data type is displayed
        /// </summary>
        public DataVariableHeaderTypeInfo DataVariableHeaderType
        {
            get { return _dataVariableHeaderType; }
            set
            {
                _dataVariableHeaderType = value;
                NotifyOfPropertyChange(() => DataVariableHeaderType);
            }
        }

        /// <summary>
        /// the path of privalix project
        /// </summary>
        public string ProjectFileName
        {
            get { return _projectFileName; }
            set
            {
                _projectFileName = value;
                NotifyOfPropertyChange(() => ProjectFileName);
            }
        }
        #endregion
        protected override object CreateView()
        {
            view = new PrivalixImportView();
            return view;
        }
        public PrivalixImportViewModel(Guid? deviceId, bool fromVariableTagLibView)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            BtnImportVisibility = Visibility.Hidden;
            CheckBoxIsEnabled = true;
         
        }


        /// <summary>
        /// Load tpy project via browse,Parse the data into the DataGrid
        /// </summary>
        public void Browse()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                DefaultExt = "*.tpy",
                AddExtension = true,
                Filter = "Import Files|*.tpy",
                CheckPathExists = true
            };

            // ShowDialog returns bool?, so only an explicit true counts. The File.Exists check
            // also guards against a path that vanished after it was picked.
            if (openFileDialog.ShowDialog() == true && !String.IsNullOrEmpty(openFileDialog.FileName) && File.Exists(openFileDialog.FileName))
            {
                ProjectFileName = openFileDialog.FileName;
                // Unlike the XML dialog, the button is shown before any parsing, so it is visible
                // even when the file cannot be read.
                BtnImportVisibility = Visibility.Visible;
                PrivalixTagModel CodeMl = new PrivalixTagModel();
                using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_ParsingData}")))
                {
                    // The grid is cleared first. If deserializing or converting throws, the grid
                    // stays empty and CustomTypes keeps its value from any earlier file.
                    DataVariableHeader = new List<DataVariableHeaderTypeInfo>();

                    IsAllSelected = false;
                    try
                    {
                        var Goid = new PrivalixHelp.BeckoffTagConer();
                        // The whole TPY file is deserialized as XML into PrivalixTagModel before
                        // any rows exist.
                        CodeMl = Goid.DeserializeFromXml<PrivalixTagModel>(ProjectFileName);

                        // Only the headers and custom types are kept from the conversion result.
                        var (dataVariableHeaders, customTypes, dataVariables) = Goid.ConvertToCustomTypesAndDataVariables(CodeMl);
                        DataVariableHeader = dataVariableHeaders;

                        CustomTypes = customTypes;
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }
        #region  Methods

        /// <summary>
        /// The DataGrid data source is used to control "IsSelected" attribute state
        /// </summary>
        /// <param name="isSelected"></param>
        public void DeviceTagsAll(bool isSelected)
        {
            // The checkbox is disabled while all rows are set, then re-enabled when the wait
            // dialog closes.
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => this.CheckBoxIsEnabled);
            string waitDialogText = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(waitDialogText))
            {
                foreach (var item in DataVariableHeader ?? new List<DataVariableHeaderTypeInfo>())
                {
                    item.IsSelected = isSelected;
                }
            }
            CheckBoxIsEnabled = true;
        }

        /// <summary>
        /// When all source items of DataGrid are selected, the checkbox is automatically selected, otherwise it is not selected
        /// </summary>
        public void ListBoxDeviceClick()
        {
            // An empty grid makes both counts zero, which checks the All box.
            if (DataVariableHeader.Count(x => x.IsSelected) == DataVariableHeader.Count)
                IsAllSelected = true;
            else if (DataVariableHeader.Count(x => !x.IsSelected) > 0)
                IsAllSelected = false;
        }

        /// <summary>
        /// Binding method provides information about external UI variable nodes
        /// </summary>
        /// <param name="obj"></param>
        public void DataTypeDisplay(object obj)
        {
            // Any argument that is not a DataVariableHeaderTypeInfo, including null, leaves the
            // shown data type unchanged.
            DataVariableHeaderTypeInfo dataGridObject = obj as DataVariableHeaderTypeInfo;
            if (dataGridObject != null)
            {
                DataVariableHeaderType = dataGridObject;
            }
        }

        /// <summary>
        /// The variable nodes chosen for import
        /// </summary>
        public List<DataVariableHeaderTypeInfo> BackhoffVariableTagTreeNode { get; set; }
        public List<CustomTypeDTO> CustomTypes { get; set; }


        /// <summary>
        /// all import or single import or no import
        /// </summary>
        public void Import()
        {
            // When All is checked, the grid's list instance itself becomes the selection.
            if (IsAllSelected) { BackhoffVariableTagTreeNode = DataVariableHeader; }
            else if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
            {
                MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                return;
            }
            else { BackhoffVariableTagTreeNode = DataVariableHeader.Where(x => x.IsSelected).ToList(); }
            // The message is shown before the dialog closes with a true result.
            MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            TryClose(true);
        }


        #endregion
    }
}
