/*
 * Drives the import of SuperCon tag definitions for one device. Browse lets the user pick a .cxPrj
 * project file and opens SuperConImportListViewModel to choose one XML export near it. It then
 * deserializes that file to SuperConGCSInfo and converts it, together with the device id, into the
 * DataVariableHeader list. DeviceTagsAll and ListBoxDeviceClick keep the per-item IsSelected flags
 * and the IsAllSelected check box in step. Import copies the chosen items to
 * SuperConVariableTagTreeNode and closes the screen with true.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Services.Fs;
using FenviDor.View;
using System.Windows;
using Microsoft.Win32;
using FenviDor.Hmi.DeviceTag.SuperConImport.TagHelp;
using System.IO;
using FenviDor.Hmi.DeviceTag.SuperConImport.SuperConHelp;
using Torvoto.Presentation.Services;

namespace FenviDor.Hmi.DeviceTag.SuperConImport
{


    public class SuperConImportViewModel : ScreenBase<object>
    {
        private SuperConImportView view;
        /// <summary>
        /// Nullable device id that is passed unchanged to ConvertVariables, including when it is
        /// null.
        /// </summary>
        private Guid? _deviceId;

        protected override object CreateView()
        {
            view = new SuperConImportView();
            return view;
        }

        public SuperConImportViewModel(Guid? deviceId)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            // The import button stays hidden until Browse has accepted a project file.
            BtnImportVisibility = System.Windows.Visibility.Hidden;
            CheckBoxIsEnabled = true;
        }


        private string _projectFileName;

        private Visibility _btnImportVisibility;

        private bool _isAllSelected;
        /// <summary>
        /// Starts as an empty list, so the selection methods work before any file is loaded.
        /// </summary>
        private List<SuperConInfo> _dataVariableHeader = new List<SuperConInfo>();
        private bool _checkBoxIsEnabled;

        public string ProjectFileName
        {
            get { return _projectFileName; }
            set
            {
                _projectFileName = value;
                NotifyOfPropertyChange(() => ProjectFileName);
            }
        }

        public Visibility BtnImportVisibility
        {
            get { return _btnImportVisibility; }
            set
            {
                _btnImportVisibility = value;
                NotifyOfPropertyChange(() => BtnImportVisibility);
            }
        }

        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                NotifyOfPropertyChange(() => IsAllSelected);
            }
        }

        public List<SuperConInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }

        public  bool CheckBoxIsEnabled
        {
            get { return _checkBoxIsEnabled; }
            set {
                _checkBoxIsEnabled = value;
                NotifyOfPropertyChange(() => CheckBoxIsEnabled); 
            }
        }

        public void Browse()
        {
            var openFileDialog = new OpenFileDialog()
            {
                DefaultExt = "*.cxPrj",
                AddExtension = true,
                Filter = "Import Files|*.cxPrj",
                CheckPathExists = true
            };
            // A file is taken only when the dialog was confirmed, a name was returned and the file
            // exists.
            if (openFileDialog.ShowDialog() == true &&
                !string.IsNullOrEmpty(openFileDialog.FileName) &&
                File.Exists(openFileDialog.FileName))
            {
                ProjectFileName = openFileDialog.FileName;
                // State from any earlier file is cleared before the list dialog opens. A cancelled
                // choice therefore leaves an empty list with the all-selected box off, while the
                // import button is shown.
                BtnImportVisibility = System.Windows.Visibility.Visible;
                var tagConver = new SuperConVarConver();
                DataVariableHeader = new List<SuperConInfo>();
                IsAllSelected = false;
                // The list dialog searches the folder that holds the project file, not the project
                // file itself.
                var dialog = new SuperConImportListViewModel(ProjectFileName);
                var result = IoC.Get<IWindowManager>().ShowDialog(dialog);
                // Only a list dialog closed through its Ok returns true together with a chosen
                // ImportListInfo.
                if (result.Value)
                {
                    try
                    {
                        // The wait dialog is disposed when the using block ends, also when parsing
                        // throws.
                        using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_ParsingData}")))
                        {
                            var variableTagXml = tagConver.DeserializeFromXml<SuperConGCSInfo>(dialog.ImportListInfo.FilePath);
                            var convertVariables = tagConver.ConvertVariables(variableTagXml, _deviceId);
                            // A null result from the converter becomes an empty list. Any
                            // exception from reading or converting is swallowed, which leaves the
                            // empty list set above.
                            DataVariableHeader = convertVariables ?? new List<SuperConInfo>();
                        }

                    }

                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsSelected on every item to the given value while the check box is disabled and a
        /// wait dialog is shown.
        /// </summary>
        public void DeviceTagsAll(bool isSelected)
        {
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            var waitmsg = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(waitmsg))
            {
                foreach (var item in DataVariableHeader)
                {
                    item.IsSelected = isSelected;
                }
            }

            // The box is enabled again only after all items have been updated.
            CheckBoxIsEnabled = true;

        }

        /// <summary>
        /// Brings the all-selected box in line with the item flags after an item is clicked.
        /// </summary>
        public void ListBoxDeviceClick()
        {

            // When every item is selected, the flag is set. With an empty list both counts are
            // zero, so the flag is set as well.
            if (DataVariableHeader.Where(x => x.IsSelected).Count() == DataVariableHeader.Count)
            {
                IsAllSelected = true;
            }
            else
            {
                // Any unselected item clears the flag.
                if (DataVariableHeader.Where(x => x.IsSelected == false).Count() > 0)
                {
                    IsAllSelected = false;
                }
            }
        }

        /// <summary>
        /// Holds the import result; it stays null until Import gets past its checks.
        /// </summary>
        public List<SuperConInfo> SuperConVariableTagTreeNode { get; set; }

        public void Import()
        {
            // With the all-selected flag set, the same list instance is handed over without the
            // at-least-one check, so an empty list can be imported.
            if (IsAllSelected)
            {
                SuperConVariableTagTreeNode = DataVariableHeader;
            }
            else
            {
                // Otherwise at least one item must be selected; with none, a message is shown and
                // the screen stays open.
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                {
                    MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }

                // Copies the selected items into a new list, keeping their original order.
                SuperConVariableTagTreeNode = DataVariableHeader.Where(x => x.IsSelected).ToList();
            }
            Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            // The success message is shown before the screen closes with true.
            TryClose(true);
        }

    }


}
