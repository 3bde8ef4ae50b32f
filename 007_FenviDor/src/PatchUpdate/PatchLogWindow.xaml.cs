/*
 * Shows a window listing patch update logs read from an XML file whose path is passed to the
 * constructor. The path is stored before InitializeComponent runs. On Window_Loaded the file is
 * deserialized into FSPatchUpdateLog entries and formatted into tb_Log, with fallback text when
 * nothing is read. The OK button closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace FenviDor.PatchUpdate
{
    /// <summary>
    /// PatchLogWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PatchLogWindow : Window
    {
        public PatchLogWindow(string jsonPath)
        {
            _jsonPath = jsonPath;
            InitializeComponent();
        }
        
        private string _jsonPath = string.Empty;

        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Formats each entry as its version line, its log line and a blank line. For example,
        /// entries "1.0"/"fix A" and "1.1"/"fix B" give "1.0\r\nfix A\r\n\r\n1.1\r\nfix B\r\n\r\n".
        /// Any exception, such as a missing file, bad XML or a null result hitting the foreach,
        /// returns null.
        /// </summary>
        private string JsonToStringShow(string path)
        {
            try
            {
                string strLog = string.Empty;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                using (StreamReader stream = new StreamReader(path))
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    List<FSPatchUpdateLog> logs = xmlSerializer.Deserialize(reader) as List<FSPatchUpdateLog>;
                    foreach (FSPatchUpdateLog oneLog in logs)
                    {
                        strLog += oneLog.PatchVersion + "\r\n" + oneLog.PatchLog + "\r\n\r\n";
                    }
                }
                return strLog;
            }
            catch
            {
                return null;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            tb_Log.Text = JsonToStringShow(_jsonPath);

            // Covers both a null result and an empty log list, which produces an empty string.
            if(string.IsNullOrEmpty(tb_Log.Text))
            {
                tb_Log.Text = "无更新";
            }
        }
    }

    public class FSPatchUpdateLog
    {
        public string PatchVersion { get; set; }
        public string PatchLog { get; set; }
    }
}
