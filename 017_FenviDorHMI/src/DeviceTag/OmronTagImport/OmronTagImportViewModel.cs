/*
 * Lets the user pick a tab-separated .txt tag file, parse its rows into OmronTagModel objects,
 * convert them for the device given at construction, and choose which results to import. Browse
 * fills DataVariableHeader and shows the import button. DeviceTagsAll and ListBoxDeviceClick keep
 * each item's IsSelected and IsAllSelected in step. Import copies the chosen items into
 * OmronTagInfoVariableTagTreeNode and closes the screen with a true result, so Browse must have
 * loaded a file before Import yields anything. The file's text encoding is detected from its bytes
 * before parsing.
 */
using System.IO;
using Caliburn.Micro;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using CsvHelper;
using CsvHelper.Configuration;
using Torvoto.Presentation.Services;
using FenviDor.Services.Fs;
using FenviDor.View;
using Foundation.Service.Solution.Utilities.StructVariableTag;
using System.Linq;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Device;
using System.Threading;
using System.Threading.Tasks;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport
{
    /// <summary>
    /// Screen view model bound to OmronTagImportView; the device id is fixed for its lifetime and
    /// is passed to the conversion in Browse.
    /// </summary>
    public class OmronTagImportViewModel : ScreenBase<object>
    {
        private readonly Guid _deviceId;
 
        /// <summary>
        /// Keyed by each distinct register name of the device's Ethernet PLC configuration, and
        /// every value is the name of the first register. It stays empty if the device is not found
        /// or has another configuration type.
        /// </summary>
        private readonly Dictionary<string, string> _defaultDataType = new Dictionary<string, string>();
        /// <summary>
        /// 当前页面view视图
        /// </summary>
        private OmronTagImportView view;

        public OmronTagImportViewModel(Guid deviceId)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            // The import button stays hidden until Browse has loaded a file.
            this.BtnImportVisibility = System.Windows.Visibility.Hidden;
            this.CheckBoxIsEnabled = true;
            _defaultDataType = new Dictionary<string, string>();
            // The device is looked up in the current project; if it is not found, the screen still
            // opens with an empty register map.
            var deviceViewModel = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(_deviceId);
            if (deviceViewModel != null)
            {
                var deviceConfig = deviceViewModel.GetConfiguration();
                if (deviceConfig is EthernetPLCConfig plcConfi)
                {
                    _defaultDataType = plcConfi.Registers.Select(x => x.Name.ToString()).Distinct().ToDictionary(key => key, Value => plcConfi.Registers.FirstOrDefault().Name);
                }
            }
        }

        private bool _checkBoxIsEnabled;

        /// <summary>
        /// 判断checkBox是否可用
        /// </summary>
        public bool CheckBoxIsEnabled
        {
            get { return this._checkBoxIsEnabled; }
            set 
            { 
                this._checkBoxIsEnabled = value; 
                NotifyOfPropertyChange(() => this.CheckBoxIsEnabled);
            }
        }
        private Visibility _btnImportVisibility;
        /// <summary>
        /// Btn导入可见性
        /// </summary>
        public Visibility BtnImportVisibility
        {
            get { return this._btnImportVisibility; }
            set
            {
                this._btnImportVisibility = value;
                NotifyOfPropertyChange(() => this.BtnImportVisibility);
            }
        }


        protected override object CreateView()
        {
            // The created view is kept in a field as well as returned.
            view = new OmronTagImportView();
            return view;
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

        private List<OmronTagHelper.OmronTagInfo> _dataVariableHeader;
        public List<OmronTagHelper.OmronTagInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }

        private bool _isAllSelected;
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                NotifyOfPropertyChange(() => IsAllSelected);
            }
        }

        public void Browse()
        {
            var browser = new OpenFileDialog
                              {
                                  DefaultExt = "*.txt",
                                  AddExtension = true,
                                  Filter = "Import Files (*.txt)|*.txt",
                                  CheckPathExists = true
                              };

            var result = browser.ShowDialog();
            // A cancelled dialog, an empty name or a file that no longer exists returns before any
            // state changes.
            if (result != true || string.IsNullOrEmpty(browser.FileName) || !File.Exists(browser.FileName))
            {
                return;
            }

            ProjectFileName = browser.FileName;
            var type = Path.GetExtension(ProjectFileName);
            var AgileOmronPack = new OmronTagHelper.OmronPackConver();
            // The extension is lowercased first, so .TXT is accepted too.
            if (type.ToLower() == ".txt")
            {

                try
                {
                    // Earlier results are cleared and the import button shown before parsing; if
                    // parsing throws, the list stays empty and the button stays visible.
                    DataVariableHeader = new List<OmronTagHelper.OmronTagInfo>();
                    BtnImportVisibility = Visibility.Visible;

                    List<OmronTagModel> list = new List<OmronTagModel>();

                    var fileCodeType = Encoding.UTF8;
                    // Encoding is detected on a separate stream that is closed before the
                    // StreamReader opens the file again.
                    using (FileStream readerOne = File.OpenRead(browser.FileName))
                    {
                        fileCodeType = GetType(readerOne);
                    }
                    using (var sr = new StreamReader(browser.FileName, fileCodeType))
                    {
                        // Rows are tab-delimited with no header line, so the first row is read as
                        // data.
                        var reader = new CsvReader(sr, new CsvHelper.Configuration.Configuration());
                        reader.Configuration.HasHeaderRecord = false;
                        reader.Configuration.Delimiter = "\t";
                        while (reader.Read())
                        {
                            var variableName = reader.GetField<string>(1);
                            reader.GetField<string>(1);
                            reader.GetField<string>(6);
                            // Rows whose second column (index 1) is empty are skipped; for the
                            // rest, columns 1, 2 and 4 go into the model in that order.
                            if (!string.IsNullOrEmpty(variableName))
                            {
                                OmronTagModel var = new OmronTagModel(reader.GetField<string>(1), reader.GetField<string>(2), reader.GetField<string>(4));
                                list.Add(var);
                            }
                        } 
                    }

                    StringParser.Parse("${res:VariableTagImport_Importing}");

                    // The conversion runs on a thread-pool thread, but the calling thread blocks
                    // on GetResult until it ends. Browse therefore returns only after
                    // DataVariableHeader holds the converted result.
                    DataVariableHeader = Task.Run(() => AgileOmronPack.TxtConvertVariables(list, this._deviceId)).GetAwaiter().GetResult();
                }
                catch (Exception e)
                {
                    // Any failure while reading or converting is shown to the user with the
                    // exception message and is not rethrown.
                    MessageService.Show(StringParser.Parse("${res:Torvoto.Invalid.label.label}") + e.Message);
                }

            }
        }
        /// <summary>
        /// Reads the whole stream and picks an encoding: UTF-8 if the bytes form valid UTF-8
        /// sequences or start with EF BB BF, big-endian UTF-16 for FE FF 00, little-endian UTF-16
        /// for FF FE 41, otherwise Encoding.Default. Plain ASCII is valid UTF-8, so an ASCII file
        /// yields UTF-8. Closing the reader at the end also closes the stream passed in.
        /// </summary>
        public static Encoding GetType(FileStream fs)
        {
            Encoding reVal = Encoding.Default;

            BinaryReader r = new BinaryReader(fs, System.Text.Encoding.Default);
            int i;
            // The length is turned into an int through its string form; i stays 0 if that parse
            // fails.
            int.TryParse(fs.Length.ToString(), out i);
            byte[] ss = r.ReadBytes(i);
            if (IsUTF8Bytes(ss) || (ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF))
            {
                reVal = Encoding.UTF8;
            }
            else if (ss[0] == 0xFE && ss[1] == 0xFF && ss[2] == 0x00)
            {
                reVal = Encoding.BigEndianUnicode;
            }
            else if (ss[0] == 0xFF && ss[1] == 0xFE && ss[2] == 0x41)
            {
                reVal = Encoding.Unicode;
            }
            r.Close();
            return reVal;

        }
        /// <summary>
        /// Walks the bytes as UTF-8, with charByteCounter holding how many bytes of the current
        /// character remain, counting the one being read.
        /// </summary>
        private static bool IsUTF8Bytes(byte[] data)
        {
            int charByteCounter = 1;
            byte curByte;
            for (int i = 0; i < data.Length; i++)
            {
                curByte = data[i];
                if (charByteCounter == 1)
                {
                    if (curByte >= 0x80)
                    {
                        // Counts the leading 1 bits of a lead byte. Example: 0xE4 (1110 0100)
                        // shifts to 0xC8, then 0x90, both with the top bit set, then 0x20, so the
                        // counter ends at 3 and two continuation bytes must follow. Each shift
                        // result is truncated back to a byte.
                        while (((curByte <<= 1) & 0x80) != 0)
                        {
                            charByteCounter++;
                        }

                        // A lead byte of the form 10xxxxxx leaves the counter at 1 and is
                        // rejected, as is one with more than six leading 1 bits.
                        if (charByteCounter == 1 || charByteCounter > 6)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Each continuation byte must match 10xxxxxx.
                    if ((curByte & 0xC0) != 0x80)
                    {
                        return false;
                    }
                    charByteCounter--;
                }
            }
            // If the data ends in the middle of a sequence, it is not UTF-8.
            if (charByteCounter > 1)
            {
                return false;
            }
            return true;
        }
        #region 按钮
        /// <summary>
        /// Sets IsSelected on every loaded item while a wait dialog is shown, with the checkbox
        /// disabled until the loop ends; a null list is treated as empty.
        /// </summary>
        public void DeviceTagsAll(bool isSelected)
        {
            this.CheckBoxIsEnabled = false;
            this.NotifyOfPropertyChange(() => this.CheckBoxIsEnabled);
            var exportStr = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(exportStr))
            {
                foreach (var header in DataVariableHeader ?? Enumerable.Empty<OmronTagHelper.OmronTagInfo>())
                {
                    header.IsSelected = isSelected;
                }
            }
            this.CheckBoxIsEnabled = true;
        }
        /// <summary>
        /// Keeps IsAllSelected in step after one item is toggled: true when every item is selected
        /// (also when the list is empty), false when any item is not.
        /// </summary>
        public void ListBoxDeviceClick()
        {
            if (DataVariableHeader.Count(x => x.IsSelected == true) == DataVariableHeader.Count)
            {
                IsAllSelected = true;
            }
            else if (DataVariableHeader.Count(x => !x.IsSelected) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// Holds the items chosen by Import, set only there before the screen closes.
        /// </summary>
        public List<OmronTagHelper.OmronTagInfo> OmronTagInfoVariableTagTreeNode { get; set; }
        /// <summary>
        /// 导入
        /// </summary>
        public void Import()
        {
            if (DataVariableHeader == null)
            {
                MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                return;
            }
            // When IsAllSelected is true, the whole list is taken without checking each item's
            // IsSelected.
            if (IsAllSelected)
            {
                OmronTagInfoVariableTagTreeNode = DataVariableHeader;
            }
            else
            {
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected == true) != null)
                {
                    OmronTagInfoVariableTagTreeNode = DataVariableHeader.Where(x => x.IsSelected == true).ToList();
                }
                else
                {
                    MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }
            }
            // The success message and TryClose(true) run only when items were chosen, either all
            // through IsAllSelected or at least one individually.
            MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            TryClose(true);
        }
        #endregion

        #region 导入代码
        /// <summary>
        /// 根据字节顺序标记判断编码
        /// </summary>
        /// <param name="fileBytes">二进制字节数组</param>
        /// <returns>编码</returns>
        private System.Text.Encoding DetectFileEncoding(byte[] fileBytes)
        {
            // Falls back to UTF-8 when no checked byte-order mark matches; each test checks the
            // array length first, so short or empty arrays take the fallback instead of indexing
            // past the end. Example: EF BB BF gives UTF-8 and FF FE gives Encoding.Unicode.
            System.Text.Encoding encode = Encoding.UTF8;
            if (fileBytes.Length >= 3 && fileBytes[0] == 239 && fileBytes[1] == 187 && fileBytes[2] == 191)
            {
                encode = Encoding.UTF8;
            }
            else if (fileBytes.Length >= 2 && fileBytes[0] == 255 && fileBytes[1] == 254)
            {
                encode = Encoding.Unicode;
            }
            else if (fileBytes.Length >= 2 && fileBytes[0] == 254 && fileBytes[1] == 255)
            {
                encode = Encoding.BigEndianUnicode;
            }
            else if (fileBytes.Length >= 4 && fileBytes[0] == 0 && fileBytes[1] == 0 && fileBytes[2] == 254 && fileBytes[3] == 255)
            {
                encode = Encoding.UTF32;
            }
            else if (fileBytes.Length >= 4 && fileBytes[0] == 255 && fileBytes[1] == 254 && fileBytes[2] == 0 && fileBytes[3] == 0)
            {
                encode = Encoding.UTF32;
            }
            return encode;
        }
        #endregion
    }
}
