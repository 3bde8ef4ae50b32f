/*
 * Lets the user pick an .icsm tag file, deserializes it into IconCipTagModel and converts it into
 * a list of IconCipCompactInfo items to choose from. Browse fills DataVariableHeader.
 * DeviceTagsAll and ListBoxDeviceClick keep each item's IsSelected flag and the IsAllSelected flag
 * in step. Import stores the chosen items in IconCipCompactInfos and closes the screen with a true
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using System.IO;
using FenviDor.Hmi.DeviceTag.IconCipImport.IconCipHelp;


namespace FenviDor.Hmi.DeviceTag.IconCipImport
{
    public class IconCipImportViewModel : ScreenBase<object>
    {
        private IconCipImportViewView view;
        private readonly Guid? _deviceId;
        private Visibility _btnImportVisibility;
        private bool _checkBoxIsEnabled;
        private bool _isAllSelected;
        private List<IconCipCompactInfo> _dataVariableHeader;
        private string _projectFileName;

        protected override object CreateView()
        {
            view = new IconCipImportViewView();
            return view;
        }

        public IconCipImportViewModel(Guid? deviceId)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            // The Import button starts hidden and is shown once an .icsm file is chosen.
            BtnImportVisibility = Visibility.Hidden;
            CheckBoxIsEnabled = true;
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

        public bool CheckBoxIsEnabled
        {
            get { return _checkBoxIsEnabled; }

            set
            {
                _checkBoxIsEnabled = value;
                NotifyOfPropertyChange(() => CheckBoxIsEnabled);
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

        public List<IconCipCompactInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }

        public string ProjectFileName
        {
            get { return _projectFileName; }

            set
            {
                _projectFileName = value;
                NotifyOfPropertyChange(() => ProjectFileName);
            }
        }

        public void Browse()
        {
            // Any exception thrown outside the inner parse block, including from the dialog
            // itself, ends in the "not supported" message.
            try
            {
                OpenFileDialog dlg = new OpenFileDialog
                {
                    DefaultExt = "*.icsm",
                    AddExtension = true,
                    Filter = "Import Files (*.icsm)|*.icsm|All Files (*.*)|*.*",
                    CheckPathExists = true
                };
                bool? result = dlg.ShowDialog();
                if (!(result == true) ||
                    string.IsNullOrEmpty(dlg.FileName) ||
                    !System.IO.File.Exists(dlg.FileName))
                {
                    return;
                }

                // ProjectFileName is set before the extension is checked, so a rejected file is
                // still shown by name while the list from an earlier load stays as it was.
                this.ProjectFileName = dlg.FileName;
                string typeName = System.IO.Path.GetExtension(ProjectFileName);
                var miopproS7BarNodeInfoConverter = new IconCipCompactVarConver();
                // The dialog also offers All Files, so any extension can reach this point. ".icsm"
                // is parsed, ".l5x" is reported as unsupported, and anything else is reported as
                // invalid. Example: "Plant.L5X" lowercases to ".l5x" and gets the unsupported
                // message.
                if (typeName.ToLower() == ".icsm")
                {
                    BtnImportVisibility = Visibility.Visible;
                    using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_ParsingData}"), false))
                    {
                        // The reset happens before parsing, so a failed parse leaves an empty list
                        // instead of the previous file's tags.
                        DataVariableHeader = new List<IconCipCompactInfo>();
                        IsAllSelected = false;
                        try
                        {
                            // Deserializing and converting sit in one try block, so an exception
                            // from either shows the analysis-failed message and the list stays
                            // empty. The converter's result is assigned as is, with no null
                            // fallback.
                            var tagModel = miopproS7BarNodeInfoConverter.DeserializeFromXml<IconCipTagModel>(ProjectFileName);
                            var variablesInfo = miopproS7BarNodeInfoConverter.ConvertVariables(tagModel);
                            DataVariableHeader = variablesInfo;
                        }
                        catch (Exception )
                        {
                            MessageBox.Show(StringParser.Parse("${res:FenviDor.Analysis.failed.Please.select.valid.label.data}"));
                        }
                    }
                }
                else if (typeName.ToLower() == ".l5x")
                {
                    MessageBox.Show(StringParser.Parse("${res:FenviDor.The.current.label.is.not.currently.supported}"));
                }
                else
                {
                    MessageBox.Show(StringParser.Parse("${res:FenviDor.Analysis.failed.Please.select.valid.label.data}"));
                }
            }
            catch (Exception )
            {
                MessageBox.Show(StringParser.Parse("${res:FenviDor.The.current.label.is.not.currently.supported}"));
            }
        }
        public void DeviceTagsAll(bool isSelected)
        {
            // The select-all checkbox is disabled while each item is updated and re-enabled
            // afterwards.
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            string message = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(message, false))
            {
                // DataVariableHeader is null until an .icsm file has been loaded, so nothing is
                // set before any Browse.
                foreach (var info in DataVariableHeader ?? new List<IconCipCompactInfo>())
                {
                    info.IsSelected = isSelected;
                }
            }
            CheckBoxIsEnabled = true;
        }

        /// <summary>
        /// Recomputes IsAllSelected after a single item is clicked. Example: with 4 items all
        /// selected it becomes true; with 3 of 4 selected it becomes false. An empty list gives 0
        /// == 0, so the flag becomes true.
        /// </summary>
        public void ListBoxDeviceClick()
        {
            if (DataVariableHeader.Count(x => x.IsSelected) == DataVariableHeader.Count)
            {
                IsAllSelected = true;
            }
            else if (DataVariableHeader.Count(x => !x.IsSelected) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// Stays null until Import succeeds; after that it holds the chosen items.
        /// </summary>
        public List<IconCipCompactInfo> IconCipCompactInfos { get; set; }

        /// <summary>
        /// With IsAllSelected set, the whole DataVariableHeader instance is handed over. Otherwise
        /// only the selected items are copied into a new list, and an empty selection shows a
        /// prompt and keeps the screen open.
        /// </summary>
        public void Import()
        {
            if (IsAllSelected)
            {
                IconCipCompactInfos = DataVariableHeader;
            }
            else
            {
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                {
                    MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }
                IconCipCompactInfos = DataVariableHeader.Where(x => x.IsSelected).ToList();
            }

            Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            // The screen closes with a true result only after IconCipCompactInfos has been
            // assigned.
            this.TryClose(true);
        }
    }
}
