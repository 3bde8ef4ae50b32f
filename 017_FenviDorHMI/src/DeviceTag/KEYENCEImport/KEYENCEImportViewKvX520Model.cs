/*
 * Loads a tab-delimited tag export text file chosen by the user, turns its rows into selectable
 * tag entries for one device, and hands the checked entries on when the user imports. Browse
 * detects the file's encoding with GetType, reads rows through CsvHelper, then passes them to a
 * converter node on a pool thread while the UI thread waits. DataVariableHeader is the list that
 * the select-all toggle, the per-item click handler and Import all work on, and IsAllSelected
 * links them. Import puts the chosen entries in OmronTagInfoVariableTagTreeNode and closes the
 * screen with a true result.
 */
using Caliburn.Micro;
using CsvHelper;
using Csla;
using Torvoto.Presentation.Services;
using FenviDor.Hmi.DeviceTag.KEYENCEImport.KEYENCETagHelper;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.KEYENCEImport
{
    public class KEYENCEImportViewKvX520Model : ScreenBase<dynamic>
    {
        private Boolean _checkBoxIsEnabled;

        public Boolean CheckBoxIsEnabled
        {
            get { return _checkBoxIsEnabled; }
            set
            {
                // DeviceTagsAll sets this false while it changes every entry, and sets it back to
                // true afterwards.
                _checkBoxIsEnabled = value;
                NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            }
        }

        /// <summary>
        /// Passed to the converter, so every entry it builds is tied to this device.
        /// </summary>
        private readonly Guid _deviceId;
        private KEYENCEImportViewKvX520 view;
        public KEYENCEImportViewKvX520Model(Guid deviceId)
        {
            CheckBoxIsEnabled = true;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            // The Import button stays hidden until Browse reaches the parsing of a .txt file.
            BtnImportVisibility = Visibility.Hidden;
        }

        protected override object CreateView()
        {
            view = new KEYENCEImportViewKvX520();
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
        private bool _isAllSelected;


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


        /// <summary>
        /// Null until the first Browse that reaches parsing; each later Browse replaces the whole
        /// list rather than adding to it.
        /// </summary>
        private List<KEYENCETagInfo> _dataVariableHeader;

        public List<KEYENCETagInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }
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
        public void Browse()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                DefaultExt = "*.txt",
                AddExtension = true,
                Filter = "Import Files (*.txt)|*.txt",
                CheckPathExists = true
            };
            var showDialog = dialog.ShowDialog();
            // A cancelled dialog, an empty name or a missing file leaves all state as it was.
            if (showDialog != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
            {
                return;
            }
            ProjectFileName = dialog.FileName;
            // Select-all is cleared because a new list is about to replace the old one.
            IsAllSelected = false;

            string extension = Path.GetExtension(ProjectFileName);
            KEYENCETagKVX520Node keyencePackTagModel = new KEYENCETagKVX520Node();

            if (extension.ToLower() == ".txt")
            {
                try
                {
                    // The list is emptied and the button shown before parsing, so a failed parse
                    // leaves an empty list with Import still visible.
                    DataVariableHeader = new List<KEYENCETagInfo>();
                    BtnImportVisibility = Visibility.Visible;
                    List<KEYENCETagModel> omronTags = new List<KEYENCETagModel>();
                    //读取Tgs文本类型
                    Encoding read = Encoding.UTF8;
                    //转换为字节流
                    using (FileStream file = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read))
                    {
                        // GetType reads the whole stream. This stream is closed before the reader
                        // below opens the file again by path.
                        read = GetType(file);
                    }
                    using (var reader = new StreamReader(dialog.FileName, read))
                    using (var csvReader = new CsvReader(reader, new CsvHelper.Configuration.Configuration()))
                    {
                        // The file has no header row and one tag per tab-separated line.
                        csvReader.Configuration.HasHeaderRecord = false;
                        csvReader.Configuration.Delimiter = "\t";
                        while (csvReader.Read())
                        {
                            // Rows with an empty second field are skipped. Kept rows use fields 0,
                            // 1, 2 and 8, so they are expected to have at least nine fields; any
                            // exception while reading or converting goes to the catch below.
                            if (string.IsNullOrEmpty(csvReader.GetField<string>(1)))
                                continue;
                            var omronTagModel = new KEYENCETagModel(csvReader.GetField<string>(0), csvReader.GetField<string>(1), csvReader.GetField<string>(2), csvReader.GetField<string>(8));

                            omronTags.Add(omronTagModel);
                        }
                    }
                    var waitDialogMsg = StringParser.Parse("${res:VariableTagImport_Importing}");
                    // Conversion runs on a pool thread, but the UI thread blocks on GetResult until
                    // it ends, so Browse only returns once conversion is complete.
                    DataVariableHeader = Task.Run(() => keyencePackTagModel.TxtConvertVariables(omronTags, _deviceId, waitDialogMsg)).GetAwaiter().GetResult();
                    // The converter leaves non-fatal text in Message, and it is shown without
                    // stopping the load.
                    if (!string.IsNullOrEmpty(keyencePackTagModel.Message))
                    {
                        MessageBox.Show(keyencePackTagModel.Message);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(StringParser.Parse("${res:FenviDor.Analysis.failed.Please.select.valid.label.data}"));
                }
            }

        }
        /// <summary>
        /// Falls back to Encoding.Default and picks UTF-8 if the bytes pass IsUTF8Bytes or start
        /// with the UTF-8 byte order mark. Plain ASCII passes that check, so ASCII files are read
        /// as UTF-8. The two UTF-16 cases are chosen only by their byte order mark together with a
        /// fixed third byte.
        /// </summary>
        public static Encoding GetType(FileStream fs)
        {
            Encoding targetEncoding = Encoding.Default;
            BinaryReader binaryReader = new BinaryReader(fs, Encoding.Default);
            // The file length is turned into an int through its string form, and the whole file is
            // then read into memory.
            int.TryParse(fs.Length.ToString(), out var size);
            byte[] bytes = binaryReader.ReadBytes(size);
            if (IsUTF8Bytes(bytes) || (bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF))
            {
                targetEncoding = Encoding.UTF8;
            }
            else if (bytes[0] == 0xFE && bytes[1] == 0xFF && bytes[2] == 0x00)
            {
                targetEncoding = Encoding.BigEndianUnicode;
            }
            else if (bytes[0] == 0xFF && bytes[1] == 0xFE && bytes[2] == 0x41)
            {
                targetEncoding = Encoding.Unicode;
            }
            binaryReader.Close();
            return targetEncoding;
        }
        /// <summary>
        /// Scans the bytes as UTF-8 sequences. charByteCounter is 1 between characters and
        /// otherwise counts the bytes still owed. Because curByte is a byte, each shift drops the
        /// top bit. For example, 0xE4 (11100100) shifts to 0xC8 and then 0x90, which have the top
        /// bit set, and then to 0x20, which does not. The counter ends at 3, so two continuation
        /// bytes must follow.
        /// </summary>
        private static bool IsUTF8Bytes(byte[] data)
        {
            int charByteCounter = 1; //计算当前正分析的字符应还有的字节数 
            byte curByte; //当前分析的字节. 
            for (int i = 0; i < data.Length; i++)
            {
                curByte = data[i];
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
                    charByteCounter--;
                }
            }
            // Data that ends partway through a multi-byte character is not UTF-8.
            if (charByteCounter > 1)
            {
                return false;
            }
            return true;
        }


        public void DeviceTagsAll(Boolean isSelected)
        {
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            var waitDialogMsg = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            // The loop runs under a wait dialog. With a null list only the dialog opens and
            // closes.
            using (AsynchronousWaitDialog.ShowWaitDialog(waitDialogMsg, false, false))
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
        /// <summary>
        /// Recomputes IsAllSelected from the entries. With 3 entries and 2 checked, the second
        /// branch sets it false. An empty list gives 0 == 0 and counts as all selected.
        /// </summary>
        public void ListBoxDeviceClick()
        {
            //判断设备标签全选按钮是否有勾选
            var number = DataVariableHeader.Count(x => x.IsSelected);
            if (number == DataVariableHeader.Count)
            {
                IsAllSelected = true;
            }
            else if (DataVariableHeader.Count(x => x.IsSelected == false) > 0)
            {
                IsAllSelected = false;
            }

        }
        public List<KEYENCETagInfo> OmronTagInfoVariableTagTreeNode { get; set; }

        /// <summary>
        /// 导入
        /// </summary>
        public void Import()
        {
            // A null list means no Browse has reached parsing yet.
            if (DataVariableHeader == null)
            {
                MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
            }
            else
            {
                // With select-all set, the whole list is handed on as it is, after checking that
                // at least one entry is checked.
                if (IsAllSelected)
                {
                    if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                    {
                        MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                        return;
                    }
                    OmronTagInfoVariableTagTreeNode = DataVariableHeader;
                }
                else
                {
                    if (DataVariableHeader.FirstOrDefault(x => x.IsSelected) == null)
                    {
                        MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                        return;
                    }
                    // Without select-all, only the checked entries are copied into a new list.
                    OmronTagInfoVariableTagTreeNode = DataVariableHeader.Where(x => x.IsSelected == true).ToList();
                }
                MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
                // Closing with true tells the caller that OmronTagInfoVariableTagTreeNode now
                // holds the entries to import.
                TryClose(true);
            }
        }
    }
}
