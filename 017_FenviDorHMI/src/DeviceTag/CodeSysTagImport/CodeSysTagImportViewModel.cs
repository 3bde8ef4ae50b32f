/*
 * Lets the user choose a CodeSys XML export, parses it with CodesysTagParser and shows the
 * sub-variables of the first top-level variable as selectable grid rows. The "All" checkbox,
 * per-row clicks and DeviceTagsAll keep IsSelected and IsAllSelected in step. Import copies either
 * the whole grid or only the selected rows into CodeSysCompactVariableTagTreeNode and closes with
 * true, where the caller reads it. Browse has to fill DataVariableHeader first, because
 * ListBoxDeviceClick and Import read it without a null check.
 */
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.CodeSysTagImport
{
    public class CodeSysTagImportViewModel : ScreenBase<object>
    {
        #region Fields
        private CodeSysTagImportView view;
        private Guid? _deviceId;
        private bool _checkBoxIsEnabled;
        private string _projectFileName;
        private Visibility _btnImportVisibility;
        private bool _isAllSelected;
        private List<CodeSysCompactInfo> _dataVariableHeader;

        #endregion
        /// <summary>
        /// Keeps the created view in a field as well as returning it.
        /// </summary>
        protected override object CreateView()
        {
            view = new CodeSysTagImportView();
            return view;
        }
        /// <summary>
        /// The import button stays hidden until a file parses to a non-null result.
        /// </summary>
        public CodeSysTagImportViewModel(Guid? deviceId)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            BtnImportVisibility = Visibility.Hidden;
            CheckBoxIsEnabled = true;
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
        /// the path of CodeSys project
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
        public List<CodeSysCompactInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }

        /// <summary>
        /// Load xml project via browse,Parse the data into the DataGrid
        /// </summary>
        public void Browse()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                DefaultExt = "*.xml",
                AddExtension = true,
                Filter = "Import Files (*.xml)|*.xml",
                CheckPathExists = true
            };

            // The dialog must return true and the chosen path must name an existing file, or
            // nothing changes.
            if (openFileDialog.ShowDialog() == true && !String.IsNullOrEmpty(openFileDialog.FileName) && File.Exists(openFileDialog.FileName))
            {
                ProjectFileName = openFileDialog.FileName;

                // The extension is lower-cased before comparing, so "Tags.XML" is accepted just
                // like "tags.xml".
                if (Path.GetExtension(ProjectFileName).ToLower() == ".xml")
                {
                    List<VariableTagNode> variableTags = new CodesysTagParser().GetStructVariableTagsFromFile(ProjectFileName);
                    // A null result from the parser hides the import button and shows the
                    // invalid-file message. The grid then keeps whatever it held before.
                    if (null != variableTags)
                    {
                        BtnImportVisibility = Visibility.Visible;
                        using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_ParsingData}")))
                        {
                            // The grid is emptied and the "All" box cleared before copying, so a
                            // failure below leaves an empty grid rather than rows from an earlier
                            // file.
                            DataVariableHeader = new List<CodeSysCompactInfo>();

                            IsAllSelected = false;
                            try
                            {
                                List<CodeSysCompactInfo> tempList = new List<CodeSysCompactInfo>();

                                // One shared object is filled from the first top-level variable;
                                // the loop never reaches a second item, so it holds only that
                                // first variable.
                                CodeSysApplicationVariableTagTreeNode = new CodeSysCompactInfo();
                                foreach(var item in variableTags)
                                {
                                    CodeSysApplicationVariableTagTreeNode.Name = item.Name;
                                    CodeSysApplicationVariableTagTreeNode.ArrayDims = item.ArrayDims;
                                    CodeSysApplicationVariableTagTreeNode.DataType = item.DataType;
                                    CodeSysApplicationVariableTagTreeNode.StringLength = item.StringLength;
                                    CodeSysApplicationVariableTagTreeNode.SubVariableTags = item.SubVariableTags;
                                    // When the first variable has no sub-variables the loop stops
                                    // here, and the grid ends up empty even if later variables
                                    // have children.
                                    if (item.SubVariableTags == null || item.SubVariableTags.Count <= 0) break;

                                    // Each sub-variable becomes a new, unselected row. Example: if
                                    // the first variable A has three members and a second variable
                                    // B follows, the grid shows A's three members and B is never
                                    // read.
                                    foreach(var subVarTag in item.SubVariableTags)
                                    {
                                        CodeSysCompactInfo codeSysVariable = new CodeSysCompactInfo();
                                        codeSysVariable.Name = subVarTag.Name;
                                        codeSysVariable.ArrayDims = subVarTag.ArrayDims;
                                        codeSysVariable.DataType = subVarTag.DataType;
                                        codeSysVariable.StringLength = subVarTag.StringLength;
                                        codeSysVariable.SubVariableTags = subVarTag.SubVariableTags;
                                        tempList.Add(codeSysVariable);
                                    }
                                    break;//只取第一个整体variable的item
                                }

                                // The finished list is assigned once, so the grid gets a single
                                // change notification.
                                DataVariableHeader = tempList;
                            }
                            catch (Exception ex)
                            {
                                // Any exception while building rows shows the invalid-file text
                                // followed by the exception message; the grid keeps the empty list
                                // set above.
                                MessageService.Show(StringParser.Parse("${res:Torvoto.Invalid.label.label}") + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        BtnImportVisibility = Visibility.Hidden;
                        MessageService.Show(StringParser.Parse("${res:Torvoto.Invalid.label.label}"));
                    }
                }
            }
        }
        /// <summary>
        /// The DataGrid data source is used to control "IsSelected" attribute state
        /// </summary>
        /// <param name="isSelected"></param>
        public void DeviceTagsAll(bool isSelected)
        {
            // The checkbox is disabled while the rows are being updated and enabled again only
            // after the wait dialog is disposed.
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => this.CheckBoxIsEnabled);
            string waitDialogText = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(waitDialogText))
            {
                // A null grid list is treated as empty, so calling this before Browse does
                // nothing.
                foreach (var item in DataVariableHeader ?? new List<CodeSysCompactInfo>())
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
            // Example: with 3 rows and all 3 selected, the "All" box is set; with 2 of 3 selected,
            // it is cleared. An empty list gives 0 == 0 and sets it.
            if (DataVariableHeader.Count(x => x.IsSelected) == DataVariableHeader.Count)
                IsAllSelected = true;
            else if (DataVariableHeader.Count(x => !x.IsSelected) > 0)
                IsAllSelected = false;
        }

        /// <summary>
        /// Result read by the caller after the dialog closes with true; it stays null if Import
        /// never succeeds.
        /// </summary>
        public List<CodeSysCompactInfo> CodeSysCompactVariableTagTreeNode { get; set; }
        /// <summary>
        /// Holds the first top-level variable from the most recent Browse.
        /// </summary>
        public CodeSysCompactInfo CodeSysApplicationVariableTagTreeNode { get; set; }


        /// <summary>
        /// all import or single import or no import
        /// </summary>
        public void Import()
        {
            // When the "All" flag is set, the grid's own list is handed over as it is, without
            // checking each row's IsSelected.
            if (IsAllSelected) { CodeSysCompactVariableTagTreeNode = DataVariableHeader; }
            else if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
            {
                // With no row selected the user is told to pick at least one, and the method
                // returns without closing or changing the result.
                MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                return;
            }
            else { CodeSysCompactVariableTagTreeNode = DataVariableHeader.Where(x => x.IsSelected).ToList(); }
            // The success message comes before TryClose(true), so the dialog closes only after the
            // user dismisses it.
            MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            TryClose(true);
        }
    }
}
