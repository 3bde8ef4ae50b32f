/*
 * Lets the user pick an XML tag file, deserializes it into INVTTagXmlInfo and converts it, for the
 * device given at construction, into a flat list of INVTTagCompactInfo items to choose from.
 * Browse fills DataVariableHeader. DeviceTagsAll and ListBoxDeviceClick keep each item's
 * IsSelected flag and the screen-wide IsAllSelected flag in step. Import copies the chosen items
 * into INVTCompactVariableTagTreeNode and closes the screen with a true result. The classes at the
 * end describe the XML layout the serializer reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.INVTTagImport
{
    public class INVTTagImportViewModel : ScreenBase<object>
    {
        private INVTTagImportView view;
        /// <summary>
        /// May be null; it is passed unchanged to GetStructVariableTagsFromFile when a file is
        /// converted.
        /// </summary>
        private readonly Guid? _deviceId;
        private bool _checkBoxIsEnabled;
        private string _projectFileName;
        private Visibility _btnImportVisibility;
        private bool _isAllSelected;
        private List<INVTTagCompactInfo> _dataVariableHeader;

        protected override object CreateView()
        {
            view = new INVTTagImportView();
            return view;
        }

        public INVTTagImportViewModel(Guid? deviceId)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            // The Import button starts hidden and is shown only once an .xml file has been chosen.
            BtnImportVisibility = Visibility.Hidden;
            CheckBoxIsEnabled = true;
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

        public List<INVTTagCompactInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }

        // INVT TREE
        public List<INVTTagCompactInfo> INVTCompactVariableTagTreeNode { get; set; }

        public void Browse()
        {
            //  choose file
            OpenFileDialog dlg = new OpenFileDialog
            {
                DefaultExt = "*.xml",
                AddExtension = true,
                Filter = "Import Files (*.xml)|*.xml",
                CheckPathExists = true
            };
            bool? result = dlg.ShowDialog();
            if (!(result == true) ||
                string.IsNullOrEmpty(dlg.FileName) ||
                !System.IO.File.Exists(dlg.FileName))
            {
                return;
            }

            this.ProjectFileName = dlg.FileName;
            // ProjectFileName is already set at this point, so a file with another extension is
            // shown by name but leaves the current list untouched. ToLower lets "Tags.XML" pass
            // the same as "tags.xml".
            if (System.IO.Path.GetExtension(ProjectFileName).ToLower() == ".xml")
            {
                var invtCompactVarConver = new INVTCompactVarConverter();
                BtnImportVisibility = Visibility.Visible;
                // Import button is shown before the parse result is known and hidden again
                // when the file fails to deserialize.
                INVTTagXmlInfo tagInfo = invtCompactVarConver.DeserializeFromXml<INVTTagXmlInfo>(ProjectFileName);
                // A null result from the deserializer is treated as an unreadable file, and
                // parsing stops before the list is touched.
                if (tagInfo == null)
                {
                    BtnImportVisibility = Visibility.Hidden;
                    MessageService.Show(StringParser.Parse("${res:Torvoto.Invalid.label.label}"));
                    return;
                }

                using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_ParsingData}"), false))
                {
                    // The list and the select-all flag are reset before conversion, so if
                    // conversion throws, the view shows an empty list rather than the previous
                    // file's tags.
                    DataVariableHeader = new List<INVTTagCompactInfo>();
                    IsAllSelected = false;
                    try
                    {
                        var variables = invtCompactVarConver.GetStructVariableTagsFromFile(tagInfo,_deviceId);
                        // A null result from the converter becomes an empty list, so later Count
                        // and Where calls have a list to work on.
                        DataVariableHeader = variables ?? new List<INVTTagCompactInfo>();
                    }
                    catch (Exception e)
                    {
                        // The exception text is appended to the localized message so the user sees
                        // why conversion failed.
                        MessageService.Show(StringParser.Parse("${res: Torvoto.Invalid.label.label}") + e.Message);
                    }
                }
            }
        }
        public void DeviceTagsAll(bool isSelected)
        {
            // The select-all checkbox is disabled while every item is updated and re-enabled
            // afterwards, so it cannot be toggled again mid-loop.
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            string message = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(message, false))
            {
                // DataVariableHeader is null until Browse succeeds, so nothing is set before any
                // file has been loaded.
                foreach (var info in DataVariableHeader ?? new List<INVTTagCompactInfo>())
                {
                    info.IsSelected = isSelected;
                }
            }
            CheckBoxIsEnabled = true;
        }

        /// <summary>
        /// Recomputes IsAllSelected after a single item is clicked. Example: with 3 items of which
        /// 3 are selected, it becomes true; with 2 of 3 selected, it becomes false. An empty list
        /// counts 0 == 0, so the flag becomes true.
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
        /// When IsAllSelected is set, the whole list instance is handed over without checking
        /// individual flags. Otherwise only the items with IsSelected are copied into a new list,
        /// and an empty selection shows a prompt and keeps the screen open.
        /// </summary>
        public void Import()
        {
            if (IsAllSelected)
            {
                INVTCompactVariableTagTreeNode = DataVariableHeader;
            }
            else
            {
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                {
                    MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }
                INVTCompactVariableTagTreeNode = DataVariableHeader.Where(x => x.IsSelected).ToList();
            }

            MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            // The screen closes with a true result only after INVTCompactVariableTagTreeNode has
            // been assigned.
            this.TryClose(true);
        }
    }

    /// <summary>
    /// The XML type is named Vars, and each property maps to the child element named in its
    /// XmlElement attribute.
    /// </summary>
    [XmlType(TypeName = "Vars")]
    public class INVTTagXmlInfo
    {
        [XmlElement("TypeList")]
        public TypeListModel TypeList { get; set; }

        [XmlElement("UserDefineStruct")]
        public UserDefineStructModel UserDefineStruct { get; set; }

        [XmlElement("UserDefineVars")]
        public UserDefineVarsModel UserDefineVars { get; set; }

        [XmlElement("SoftWareElems")]
        public SoftWareElemsModel SoftWareElems { get; set; }
    }

    public class TypeListModel
    {
        /// <summary>
        /// XmlElement on an array makes the serializer read repeated TypeSimple elements directly
        /// under TypeList, with no extra wrapper element. The same holds for Struct, VarItem and
        /// ElemItem below.
        /// </summary>
        [XmlElement("TypeSimple")]
        public INVTSymbolTypeSimple[] TypeSimpleItems { get; set; }
    }

    public class UserDefineStructModel
    {
        [XmlElement("Struct")]
        public INVTUserDefineStructs[] Struct { get; set; }
    }

    public class UserDefineVarsModel
    {
        [XmlElement("VarItem")]
        public INVTUserDefineVars[] VarItems { get; set; }
    }

    public class SoftWareElemsModel
    {
        [XmlElement("ElemItem")]
        public INVTSoftWareElemsItems[] ElemItems { get; set; }
    }
}
