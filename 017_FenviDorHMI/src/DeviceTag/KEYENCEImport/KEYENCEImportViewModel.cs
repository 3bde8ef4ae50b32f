/*
 * Imports tags for one device from a tab-separated text file. Browse picks a file and detects its
 * encoding with GetType and IsUTF8Bytes. It turns each qualifying line into a KEYENCETagModel and
 * passes the list, with the device id, to KEYENCETagNode.TxtConvertVariables, whose result becomes
 * DataVariableHeader. DeviceTagsAll and ListBoxDeviceClick keep the items' IsSelected flags and
 * IsAllSelected in step. Import needs a loaded DataVariableHeader and at least one selected item;
 * it stores the chosen items in OmronTagInfoVariableTagTreeNode and closes with true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Csla.Xaml;
using Torvoto.Presentation.Services;
using FenviDor.Services.Fs;
using MessageService = Torvoto.Presentation.Services.MessageService;


namespace FenviDor.Hmi.DeviceTag.KEYENCEImport
{
    public class KEYENCEImportViewModel:FenviDor.View.ScreenBase<object>
    {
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

        /// <summary>
        /// Fixed at construction and passed to every TxtConvertVariables call, so all parsed tags
        /// belong to this one device.
        /// </summary>
        readonly Guid _deviceId;

        public KEYENCEImportViewModel(Guid deviceId)
        {
            CheckBoxIsEnabled = true;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            // Stays hidden until Browse accepts a file.
            BtnImportVisibility = Visibility.Hidden;
        }

        private KEYENCEImportView view;

        protected override object CreateView()
        {
            view = new KEYENCEImportView();
            return view;
        }

        #region Properties

        private string _projectFileName;
        private bool _isAllSelected;
        private List<KEYENCETagHelper.KEYENCETagInfo> _dataVariableHeader;
        private Visibility _btnImportVisibility;

        public string ProjectFileName
        {
            get { return _projectFileName; }
            set
            {
                _projectFileName = value;
                NotifyOfPropertyChange(() => ProjectFileName);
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
        public List<KEYENCETagHelper.KEYENCETagInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }

        public System.Windows.Visibility BtnImportVisibility
        {
            get { return _btnImportVisibility; }
            set
            {
                _btnImportVisibility = value;
                NotifyOfPropertyChange(() => BtnImportVisibility);
            }
        }
        #endregion
        public void Browse()
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog
            {
                DefaultExt = "*.txt",
                AddExtension = true,
                Filter = "Import Files (*.txt)|*.txt",
                CheckPathExists = true
            };

            bool? result = openFileDialog.ShowDialog();

            // A cancelled dialog, empty name or vanished file returns before any state changes, so
            // the previously loaded tags and file name stay as they were.
            if (result != true || string.IsNullOrEmpty(openFileDialog.FileName) || !File.Exists(openFileDialog.FileName))
            {
                return;
            }

            ProjectFileName = openFileDialog.FileName;
            IsAllSelected = false;
            string extName = Path.GetExtension(ProjectFileName);
            KEYENCETagNode omronTagPack = new KEYENCETagNode();
            // ToLower makes the check case-insensitive, so ".TXT" is accepted. For any other
            // extension, only ProjectFileName and IsAllSelected have changed by this point.
            if (extName.ToLower() == ".txt")
            {

                try
                {
                    // Reset before parsing so tags from an earlier file never survive; if anything
                    // below throws, the list stays empty.
                    DataVariableHeader = new List<KEYENCETagHelper.KEYENCETagInfo>();
                    BtnImportVisibility = System.Windows.Visibility.Visible;
                    List<KEYENCETagHelper.KEYENCETagModel> omronTags = new List<KEYENCETagHelper.KEYENCETagModel>();
                    var fc = CultureInfo.InvariantCulture;
                    Encoding encoding = Encoding.UTF8;
                    // The file is opened twice: once to sniff the encoding, and once to read the
                    // text in that encoding. GetType closes this stream through its BinaryReader.
                    using (FileStream fs = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read))
                    {
                        encoding = GetType(fs);
                    }

                    using (StreamReader sr = new StreamReader(openFileDialog.FileName, encoding))
                    {
                        String line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Example: a line with nine tab-separated fields yields a model from
                            // fields 0, 1, 2 and 8, while fields 3 to 7 are ignored. A blank line
                            // splits into one field, and a line with an empty second field fails
                            // the check, so both are skipped.
                            string[] items = line.Split(new[] { '\t' });
                            if (items.Length >= 9 && !String.IsNullOrEmpty(items[1]))
                            {
                                KEYENCETagHelper.KEYENCETagModel omronTag = new KEYENCETagHelper.KEYENCETagModel(
                                    items[0],//DeviceDescription   
                                    items[1],//DeviceAddress      
                                    items[2],//DeviceAddressType   
                                    items[8]//dataType           
                                    );
                                omronTags.Add(omronTag);
                            }

                        }
                    }

                    var waitDialogMsg = StringParser.Parse("${res:VariableTagImport_Importing}");
                    // The conversion runs on a pool thread but the UI thread blocks on GetResult
                    // until it ends, so the dialog stays unresponsive until conversion finishes.
                    // If TxtConvertVariables throws, GetResult rethrows it and the catch below
                    // reports it.
                    DataVariableHeader = Task.Run(() => omronTagPack.TxtConvertVariables(omronTags, _deviceId, waitDialogMsg)).GetAwaiter().GetResult();
                    // A non-empty Message is shown as information only; the converted list is
                    // still kept.
                    if (!string.IsNullOrEmpty(omronTagPack.Message))
                    {
                        MessageBox.Show(omronTagPack.Message);
                    }
                }
                catch (Exception)
                {
                    // File access, decoding and conversion errors all end here and show the same
                    // generic message.
                    MessageBox.Show(StringParser.Parse("${res:FenviDor.Analysis.failed.Please.select.valid.label.data}"));
                    return;
                }
            }
        }
        /// <summary>
        /// Reads the whole file into memory. Passing the UTF-8 validity check wins first, so plain
        /// ASCII text is treated as UTF-8. The UTF-16 branches need all three listed bytes to
        /// match, and anything else falls back to Encoding.Default. An empty file passes
        /// IsUTF8Bytes, and the || short-circuits before ss is indexed.
        /// </summary>
        public static System.Text.Encoding GetType(FileStream fs)
        {
            byte[] Unicode = new byte[] { 0xFF, 0xFE, 0x41 };
            byte[] UnicodeBIG = new byte[] { 0xFE, 0xFF, 0x00 };
            byte[] UTF8 = new byte[] { 0xEF, 0xBB, 0xBF }; //带BOM 
            System.Text.Encoding reVal = System.Text.Encoding.Default;

            var r = new BinaryReader(fs, System.Text.Encoding.Default);
            // If the length does not fit in an int, TryParse leaves i_Length at 0 and no bytes are
            // read.
            var i_str_Length = fs.Length.ToString();
            int.TryParse(i_str_Length, out var i_Length);
            byte[] ss = r.ReadBytes(i_Length);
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
            // Closing the reader also closes fs, so the caller's using only disposes an already
            // closed stream.
            r.Close();
            return reVal;

        }
        /// <summary>
        /// Validates the byte-sequence structure only. Example: lead byte 0xE4 shifts to 0xC8 and
        /// then 0x90 before reaching 0x20, so the counter becomes 3 and the next two bytes must
        /// each match 10xxxxxx.
        /// </summary>
        private static bool IsUTF8Bytes(byte[] data)
        {
            int charByteCounter = 1;　 //计算当前正分析的字符应还有的字节数
            byte curByte; //当前分析的字节.
            for (var i = 0; i < data.Length; i++)
            {
                curByte = data[i];
                // A counter of 1 means a new character starts here, and bytes below 0x80 are
                // single-byte characters that need no further checks.
                if (charByteCounter == 1)
                {
                    if (curByte >= 0x80)
                    {
                        //判断当前
                        while (((curByte <<= 1) & 0x80) != 0)
                        {
                            charByteCounter++;
                        }
                        //标记位首位若为非0 则至少以2个1开始 如:110XXXXX...........1111110X　
                        if (charByteCounter == 1 || charByteCounter > 6)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    //若是UTF-8 此时第一位必须为1
                    if ((curByte & 0xC0) != 0x80)
                    {
                        return false;
                    }
                    // Once the counter is back to 1, the next byte is treated as the start of a
                    // new character.
                    charByteCounter--;
                }
            }
            if (charByteCounter > 1)
            {
                // A file ending partway through a multi-byte sequence is not UTF-8.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disables the check box while every item's flag is set under a wait dialog, then
        /// re-enables it. With no file loaded, the loop is skipped.
        /// </summary>
        public void DeviceTagsAll(bool isSelected)
        {
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            var waitMessag = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (var wait = AsynchronousWaitDialog.ShowWaitDialog(waitMessag, false, false))
            {
                if (DataVariableHeader != null)
                {
                    foreach (var item in DataVariableHeader)
                    {
                        item.IsSelected = isSelected;
                    }
                }
            }
            CheckBoxIsEnabled = true;
        }

        public void ListBoxDeviceClick()
        {
            // Count on a null list throws, so this expects a file to be loaded. An empty list
            // counts as all selected. When not all items are selected, at least one is unselected,
            // so the second branch then always applies.
            if (DataVariableHeader.Count(x => x.IsSelected) == DataVariableHeader.Count)
            {
                this.IsAllSelected = true;
            }
            else if (DataVariableHeader.Count(x => !x.IsSelected) > 0)
            {
                this.IsAllSelected = false;
            }
        }


        /// <summary>
        /// Stays null until Import succeeds.
        /// </summary>
        public List<KEYENCETagHelper.KEYENCETagInfo> OmronTagInfoVariableTagTreeNode { get; set; }
        public void Import()
        {
            if (DataVariableHeader == null)
            {
                MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                return;
            }

            // Both branches refuse to import when no item is selected. Example: with five tags,
            // two selected and IsAllSelected false, only those two are stored.
            if (IsAllSelected)
            {
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                {
                    MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }
                // This is the same list object, so every item is handed over whatever its own flag
                // says.
                OmronTagInfoVariableTagTreeNode = DataVariableHeader;
            }
            else
            {
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                {
                    MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }
                OmronTagInfoVariableTagTreeNode = DataVariableHeader.Where(x => x.IsSelected).ToList();
            }
            MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            // Closes only after the success message is dismissed, signalling a positive result.
            TryClose(true);
        }
    }
}
