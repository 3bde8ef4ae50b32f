/*
 * Opens a help document for a UI context key, picking the file from the OEM code, the help-hiding
 * flag and the current language code. ShowLocalHelp tries an OEM file first, then falls back to
 * the language-based file; GetHelpPath and GetHelpPathZH make sure the matching zip from the help
 * directory is extracted under the config directory's Help folder and return the file path inside
 * it. LocateHelpTopic opens that file at its start, at a topic ID, or, for Chinese HTML help, in
 * the user's default browser at an anchor. The topic map read from Help.chm.xml is cached in _map
 * on the first call that has a key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Options;
using Microsoft.Win32;
using IOPath = System.IO.Path;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.Core;




namespace FenviDor.Services
{
    /// <summary>
    /// Each instance keeps its own topic map, filled on first use and never cleared.
    /// </summary>
    public class DefaultContextualHelpService : IContextualHelpService
    {
        //Language
        private const string LANGUAGE_ZH = "zh";
        private const string LANGUAGE_EN = "en";

        //LocalChm
        private const string LOCAL_CHM_ZH_ZIP = "zh";
        private const string LOCAL_CHM_ZH_FILE_NAME = "Help.chm";
        private const string LOCAL_CHM_EN_ZIP = "en";
        private const string LOCAL_CHM_EN_FILE_NAME = "HMI Configuration Software FStudio User Manual-01.pdf";

        //Oem
        private const string OEM_CHM_FILE_NAME_FORMAT = "Help-{0}.chm";

        //LocalHelpNew
        private const string LOCAL_HELP_ZIP = "help_new";
        /// <summary>
        /// Entry page of the HTML help; only this file is opened with LANGUAGE_ZH, so only it gets
        /// an anchor URL and a browser launch.
        /// </summary>
        private const string LOCAL_HELP_NEW_FILE_NAME = "index.html";

        private readonly ICultureOptions _cultureOptions;
        /// <summary>
        /// Keyed by context key; the first element with a given key wins.
        /// </summary>
        private readonly Dictionary<string, HelpTopicItem> _map = new Dictionary<string, HelpTopicItem>();

        /// <summary>
        /// OEM code to the file name inside that OEM's zip, used for every language except the
        /// Chinese branch of the codes listed in OEM_FILE_NAME_DIC_ZH; unlisted codes fall back to
        /// the "Help-{0}.chm" pattern.
        /// </summary>
        readonly Dictionary<string, string> OEM_FILE_NAME_DIC = new Dictionary<string, string>()
        {
            {"303","TorleNia\u00A0Studio\u00A0User\u00A0Manual.pdf"},
            {"306","HMI Configuration Software Torvoto Studio Global User Manual.pdf"},
            {"305","HMI Configuration Software DalvaTo Studio User Manual.pdf"},
            {"316","PRO-Screen\u00A0TELROZO.pdf"},
            {"132","VI20 STUDIO SOFTWARE MANUAL.pdf"},
            {"134","VI20 STUDIO SOFTWARE MANUAL.pdf"},
            {"145","VI20 STUDIO SOFTWARE MANUAL.pdf"},
            {"146","VI20 STUDIO SOFTWARE MANUAL.pdf"},
            {"317","HMI Configuration Software DorvoRio User Manual.pdf"},
        };

        /// <summary>
        /// Used only for Chinese OEM help, where the zip name also gets a "_zh" suffix.
        /// </summary>
        readonly Dictionary<string, string> OEM_FILE_NAME_DIC_ZH = new Dictionary<string, string>()
        {
            {"132","VI20StudioUserHelpZH.pdf" },
            {"134","VI20StudioUserHelpZH.pdf" },
            {"145","VI20StudioUserHelpZH.pdf" },
            {"146","VI20StudioUserHelpZH.pdf" },

        };

        public DefaultContextualHelpService([NotNull] ICultureOptions cultureOptions)
        {
            if (cultureOptions == null)
            {
                throw new System.ArgumentNullException("cultureOptions");
            }

            _cultureOptions = cultureOptions;
        }

        /// <summary>
        /// Runs only while the map is empty, so a map file that yields no entries is read again on
        /// every later call.
        /// </summary>
        void PopulateTopicMap()
        {
            if (_map.Count > 0)
            {
                return; // Already populated
            }



            // A missing or malformed map file throws out of here to the caller; on the Chinese
            // HTML path that exception is what makes ShowLocalHelp fall back to the chm file.
            string helpTopicMap = File.ReadAllText(TopicMapFilePath);
            XElement xml = XElement.Parse(helpTopicMap);

            // Descendants() walks elements at every depth, not only direct children of the root.
            foreach (var element in xml.Descendants())
            {
                try
                {
                    // Key and TopicID are required; TopicZh and TopicEn may be absent and then
                    // stay null.
                    string key = element.Attribute("Key").Value;
                    string topicId = element.Attribute("TopicID").Value;
                    string topicZh = element.Attribute("TopicZh")?.Value;
                    string topicEn = element.Attribute("TopicEn")?.Value;

                    if (!_map.ContainsKey(key))
                    {
                        _map.Add(key, new HelpTopicItem(key, topicId, topicZh, topicEn));
                    }
                }
                catch (ArgumentException)
                {
                    MessageBox.Show(string.Format("An item with key: '{0}' already exists.", element.Attribute("Key")));
                }
            }
        }

        /// <summary>
        /// Returns early when IsHideHelp is set for an OEM build, or when an OEM file was found and
        /// opened; if the OEM file does not exist, control falls through to the language-based
        /// choice below.
        /// </summary>
        public void ShowLocalHelp(string contextKey)
        {
            // Captured once because it also decides the behaviour of both language branches
            // further down.
            bool IsOemBool = Fs.ProductInformation.IsOem;
            if (IsOemBool)
            {
                // For code "317", only non-Chinese languages get the OEM file; a Chinese UI skips
                // this whole OEM block and goes straight to the generic Chinese help.
                if (Fs.ProductInformation.OemName == "317")
                {
                    if (!_cultureOptions.CurrentLanguage.Code.Equals("zh", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (Fs.ProductInformation.IsHideHelp)
                        {
                            return;
                        }
                        else
                        {
                            string fileName = GetOemFileName(Fs.ProductInformation.OemName);
                            string chmPath = GetHelpPath(fileName, Fs.ProductInformation.OemName);
                            if (File.Exists(chmPath))
                            {
                                LocateHelpTopic(contextKey, chmPath);
                                return;
                            }
                        }
                    }
                }
                else if (Fs.ProductInformation.OemName == "132" || Fs.ProductInformation.OemName == "134" || Fs.ProductInformation.OemName == "145" || Fs.ProductInformation.OemName == "146")
                {
                    if (!_cultureOptions.CurrentLanguage.Code.Equals("zh", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (Fs.ProductInformation.IsHideHelp)
                        {
                            return;
                        }
                        else
                        {
                            string fileName = GetOemFileName(Fs.ProductInformation.OemName);
                            string chmPath = GetHelpPath(fileName, Fs.ProductInformation.OemName);
                            if (File.Exists(chmPath))
                            {
                                LocateHelpTopic(contextKey, chmPath);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (Fs.ProductInformation.IsHideHelp)
                        {
                            return;
                        }
                        else
                        {
                            string fileName = GetOemFileNameZH(Fs.ProductInformation.OemName);
                            string chmPath = GetHelpPathZH(fileName, Fs.ProductInformation.OemName);
                            if (File.Exists(chmPath))
                            {
                                LocateHelpTopic(contextKey, chmPath);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Any other OEM code uses one file for all languages, and IsHideHelp
                    // suppresses help entirely.
                    if (Fs.ProductInformation.IsHideHelp)
                    {
                        return;
                    }
                    else
                    {
                        string fileName = GetOemFileName(Fs.ProductInformation.OemName);
                        string chmPath = GetHelpPath(fileName, Fs.ProductInformation.OemName);
                        if (File.Exists(chmPath))
                        {
                            LocateHelpTopic(contextKey, chmPath);
                            return;
                        }
                    }
                }
            }
            // Language codes are compared case-insensitively; a code other than "zh" or "en" opens
            // nothing here.
            if (_cultureOptions.CurrentLanguage.Code.Equals("zh", StringComparison.InvariantCultureIgnoreCase))
            {
                string helpPath = null;
                bool isParseFile = true;
                // OEM builds in Chinese always get the chm file, never the HTML help.
                if (IsOemBool)
                {
                    helpPath = GetHelpPath(LOCAL_CHM_ZH_FILE_NAME);
                    isParseFile = false;//chm文件不做参数解析
                }
                else
                {
                    // Non-OEM builds prefer the HTML index from the "help_new" zip and drop to the
                    // chm only when that page is missing after extraction.
                    helpPath = GetHelpPath(LOCAL_HELP_NEW_FILE_NAME);
                    if (!File.Exists(helpPath))
                    {
                        helpPath = GetHelpPath(LOCAL_CHM_ZH_FILE_NAME);
                        isParseFile = false;//chm文件不做参数解析
                    }
                }

                if (File.Exists(helpPath))
                {
                    if (isParseFile)
                    {
                        // Any exception from the HTML path, such as a missing topic map or a
                        // failed browser launch, switches to the chm opened by topic ID. A mapped
                        // key with an empty TopicZh returns quietly instead and opens nothing.
                        try
                        {
                            LocateHelpTopic(contextKey, helpPath, LANGUAGE_ZH);
                        }
                        catch
                        {
                            helpPath = GetHelpPath(LOCAL_CHM_ZH_FILE_NAME);
                            if (File.Exists(helpPath))
                            {
                                LocateHelpTopic(contextKey, helpPath);
                            }
                        }
                    }
                    else
                    {
                        LocateHelpTopic(contextKey, helpPath);// chm文件不做参数解析                                    

                        return;
                    }
                }
            }
            else if (_cultureOptions.CurrentLanguage.Code.Equals("en", StringComparison.InvariantCultureIgnoreCase))
            {
                // English help exists only for non-OEM builds; an OEM build in English whose OEM
                // file was missing shows nothing.
                if (!IsOemBool)
                {
                    string helpPath = GetHelpPath(LOCAL_CHM_EN_FILE_NAME);
                    if (File.Exists(helpPath))
                    {
                        LocateHelpTopic(contextKey, helpPath);
                    }
                }
            }
            
        }

        /// <summary>
        /// An empty key opens the file at its start without touching the topic map. Otherwise an
        /// unmapped key opens nothing and only reports itself in help debug mode; a mapped key
        /// opens by anchor when currentLanguage is "zh" and by TopicID in every other case.
        /// </summary>
        void LocateHelpTopic(string contextKey, string chmPath, string currentLanguage = null)
        {
            if (string.IsNullOrEmpty(contextKey))
            {
                Help.ShowHelp(null, chmPath);
                return;
            }

            // Both services are resolved from IoC on each keyed call rather than injected.
            bool isDebug = IoC.Resolve<IFsOptions>().IsHelpDebugMode;
            IMessageService messageService = IoC.Resolve<IMessageService>();

            // The map is loaded only here, so calls without a key never read Help.chm.xml.
            PopulateTopicMap();

            HelpTopicItem helpTopicItem;
            if (_map.TryGetValue(contextKey, out helpTopicItem))
            {
                if (isDebug)
                {
                    messageService.Show("ContextKey: '" + contextKey + "'; TopicID: '" + helpTopicItem.TopicID + "'");
                }
                if (LANGUAGE_ZH.Equals(currentLanguage))
                {
                    if (string.IsNullOrEmpty(helpTopicItem.TopicZh))
                    {
                        return;
                    }
                    var helpFileToOpenPath = string.Format("file:///{0}#{1}", chmPath, helpTopicItem.TopicZh);
                    // Used when the registry lookup below finds no usable command or throws.
                    var browser = "iexplore.exe";

                    try
                    {
                        // Reads the ProgId of the user's chosen http handler, then that ProgId's
                        // open command in HKCR, and takes the text between the first pair of
                        // quotes as the executable. For a command "\"C:\B\b.exe\" --x \"%1\"",
                        // splitting on quotes gives "", "C:\B\b.exe", " --x ", "%1", "", so index
                        // 1 is the path.
                        String regPath = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
                        var currentUser = Registry.CurrentUser;
                        RegistryKey key = currentUser.OpenSubKey(regPath);
                        var valueName = key?.GetValue("ProgId")?.ToString();
                        if (!string.IsNullOrEmpty(valueName))
                        {
                            var keyValue = Registry.ClassesRoot.OpenSubKey($@"{valueName}\shell\open\command\")?.GetValue(string.Empty)?.ToString();
                            if (!string.IsNullOrEmpty(keyValue) && keyValue.Contains("\""))
                            {
                                var keyValues = keyValue.Split('\"');
                                if (keyValues.Length > 1)
                                {
                                    browser = keyValues[1];
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Quotes inside the URL become %22 so the whole URL stays a single quoted
                    // argument.
                    System.Diagnostics.Process.Start(browser, "\"" + helpFileToOpenPath.Replace("\"", "%22") + "\"");
                    return;
                }
                Help.ShowHelp(null, chmPath, HelpNavigator.TopicId, helpTopicItem.TopicID);
            }
            else
            {
                if (isDebug)
                {
                    messageService.Show("Unmapped context key: '" + contextKey + "'");
                }
            }
        }

        /// <summary>
        /// Opens the help file without a topic, through the empty-key path of LocateHelpTopic.
        /// </summary>
        public void ShowLocalHelp()
        {
            ShowLocalHelp(null);
        }

        /// <summary>
        /// The map is read from the help directory itself, not from the extracted copy under the
        /// config directory.
        /// </summary>
        private string TopicMapFilePath
        {
            get
            {
                return IOPath.Combine(PathManager.HelpDirectory, "Help.chm.xml");
            }
        }

        private class HelpTopicItem
        {
            public string Key { get; set; }

            public string TopicID { get; set; }
            public string TopicZh { get; set; }
            public string TopicEn { get; set; }

            public HelpTopicItem(string key, string topicId, string topicZh, string topicEn)
            {
                Key = key;
                TopicID = topicId;
                TopicZh = topicZh;
                TopicEn = topicEn;
            }
        }

        /// <summary>
        /// Maps the file name to a zip name, checking the built-in names before the OEM code, so an
        /// OEM call is only reached with a file name outside that list. A copy of the zip, saved
        /// under the zip's own name inside the extraction folder, marks a finished extraction; when
        /// it is missing or its MD5 differs, the whole Help folder is deleted and re-extracted,
        /// which also forces other zips to extract again on their next request. For example,
        /// "Help.chm" uses zip "zh", marker "&lt;config&gt;/Help/zh", and returns
        /// "&lt;config&gt;/Help/Help.chm".
        /// </summary>
        string GetHelpPath(string helpFileName, string oemName = null)
        {
            string zipName = null;

            if (helpFileName == LOCAL_CHM_ZH_FILE_NAME)
            {
                zipName = LOCAL_CHM_ZH_ZIP;
            }
            else if (helpFileName == LOCAL_CHM_EN_FILE_NAME)
            {
                zipName = LOCAL_CHM_EN_ZIP;
            }
            else if (helpFileName == LOCAL_HELP_NEW_FILE_NAME)
            {
                zipName = LOCAL_HELP_ZIP;
            }
            else if (!string.IsNullOrEmpty(oemName))
            {
                zipName = oemName;
            }

            //解压目录和程序解压目录分开，避免zip包改动打印帮助找不到问题
            DirectoryName unzipDir = new DirectoryName(IOPath.Combine(PropertyService.ConfigDirectory, "Help"));

            if (!string.IsNullOrEmpty(zipName))
            {
                string zipFileName = IOPath.Combine(PathManager.HelpDirectory, zipName);
                if (File.Exists(zipFileName))
                {
                    string unzipDesFileName = IOPath.Combine(unzipDir, zipName);
                    // CompareMD5 also returns false when the marker is missing, so both conditions
                    // lead to deletion.
                    if (!File.Exists(unzipDesFileName) || !CompareMD5(zipFileName, unzipDesFileName))
                    {
                        try
                        {
                            Directory.Delete(unzipDir, true);
                        }
                        catch
                        {
                        }
                    }

                    if (!File.Exists(unzipDesFileName))
                    {
                        UnZip(new FileName(zipFileName), unzipDir);
                        // The marker is copied only after extraction has finished, so an
                        // extraction that throws leaves no marker and is retried on the next call.
                        File.Copy(zipFileName, unzipDesFileName);
                    }
                }

                // A path is returned even when the zip is absent; callers check File.Exists before
                // opening. For OEM calls the name inside the zip comes from GetOemFileName, not
                // from helpFileName.
                return IOPath.Combine(unzipDir, string.IsNullOrEmpty(oemName) ? helpFileName : GetOemFileName(oemName));
            }

            // Reached when no zip is known for the name, so only an already present file at this
            // path can be opened.
            return IOPath.Combine(unzipDir, helpFileName);

        }

        /// <summary>
        /// Same extraction and marker logic as GetHelpPath, but an OEM code maps to the zip
        /// "&lt;code&gt;_zh" and the file name comes from the Chinese dictionary; e.g. "132" uses
        /// the zip "132_zh".
        /// </summary>
        string GetHelpPathZH(string helpFileName, string oemName = null)
        {
            string zipName = null;

            if (helpFileName == LOCAL_CHM_ZH_FILE_NAME)
            {
                zipName = LOCAL_CHM_ZH_ZIP;
            }
            else if (helpFileName == LOCAL_CHM_EN_FILE_NAME)
            {
                zipName = LOCAL_CHM_EN_ZIP;
            }
            else if (helpFileName == LOCAL_HELP_NEW_FILE_NAME)
            {
                zipName = LOCAL_HELP_ZIP;
            }
            else if (!string.IsNullOrEmpty(oemName))
            {
                zipName = oemName + "_zh";
            }

            //解压目录和程序解压目录分开，避免zip包改动打印帮助找不到问题
            DirectoryName unzipDir = new DirectoryName(IOPath.Combine(PropertyService.ConfigDirectory, "Help"));

            if (!string.IsNullOrEmpty(zipName))
            {
                string zipFileName = IOPath.Combine(PathManager.HelpDirectory, zipName);
                if (File.Exists(zipFileName))
                {
                    string unzipDesFileName = IOPath.Combine(unzipDir, zipName);
                    if (!File.Exists(unzipDesFileName) || !CompareMD5(zipFileName, unzipDesFileName))
                    {
                        try
                        {
                            Directory.Delete(unzipDir, true);
                        }
                        catch
                        {
                        }
                    }

                    if (!File.Exists(unzipDesFileName))
                    {
                        UnZip(new FileName(zipFileName), unzipDir);
                        File.Copy(zipFileName, unzipDesFileName);
                    }
                }

                return IOPath.Combine(unzipDir, string.IsNullOrEmpty(oemName) ? helpFileName : GetOemFileNameZH(oemName));
            }

            return IOPath.Combine(unzipDir, helpFileName);

        }

        /// <summary>
        /// Returns false when either path is null, empty or missing; otherwise both files are read
        /// in full and their hashes compared.
        /// </summary>
        bool CompareMD5(string fileName1, string fileName2)
        {
            bool isEqual = false;
            if (string.IsNullOrEmpty(fileName1) || !File.Exists(fileName1))
            {
                return false;
            }

            if (string.IsNullOrEmpty(fileName2) || !File.Exists(fileName2))
            {
                return false;
            }

            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                using (var stream1 = File.OpenRead(fileName1))
                using (var stream2 = File.OpenRead(fileName2))
                {

                    // BitConverter.ToString gives hyphenated hex text such as "AB-CD-…", so equal
                    // strings mean equal hash bytes.
                    isEqual = BitConverter.ToString(md5.ComputeHash(stream1)).Equals(BitConverter.ToString(md5.ComputeHash(stream2)));
                }
            }
            return isEqual;



        }

        private string GetOemFileName(string oemName)
        {
            string oemFileName = string.Empty;
            if (OEM_FILE_NAME_DIC.ContainsKey(oemName))
            {
                oemFileName = OEM_FILE_NAME_DIC[oemName];
            }
            else
            {
                // An unlisted code such as "500" gives "Help-500.chm".
                oemFileName = string.Format(OEM_CHM_FILE_NAME_FORMAT, oemName);
            }
            return oemFileName;
        }

        private string GetOemFileNameZH(string oemName)
        {
            string oemFileName = string.Empty;
            if (OEM_FILE_NAME_DIC_ZH.ContainsKey(oemName))
            {
                oemFileName = OEM_FILE_NAME_DIC_ZH[oemName];
            }
            else
            {
                // The fallback uses the same pattern as the general lookup, so the file name
                // carries no "_zh" suffix even though the zip name does.
                oemFileName = string.Format(OEM_CHM_FILE_NAME_FORMAT, oemName);
            }
            return oemFileName;
        }

        /// <summary>
        /// Does nothing if the zip is missing, and creates the target folder if needed. Each entry
        /// is written at its name combined under the folder, and File.Create overwrites any
        /// existing file. A file entry's parent folder must already exist, which here comes only
        /// from an earlier directory entry in the archive.
        /// </summary>
        public static void UnZip(FileName fileToUpZip, DirectoryName zipedFolder)
        {
            if (!File.Exists(fileToUpZip))
            {
                return;
            }
            if (!Directory.Exists(zipedFolder))
            {
                Directory.CreateDirectory(zipedFolder);
            }
            //解压功能 
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(fileToUpZip)))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    if (theEntry.Name != String.Empty)
                    {
                        string fileName = Path.Combine(zipedFolder, theEntry.Name);

                        if (fileName.EndsWith("/") || fileName.EndsWith("\\"))//是文件夹
                        {
                            Directory.CreateDirectory(fileName);
                            continue;
                        }

                        using (FileStream streamWriter = File.Create(fileName))
                        {
                            // Copies the current entry in 2048-byte chunks; Read returns 0 at the
                            // end of the entry, which ends the loop.
                            int size = 2048;
                            byte[] data = new byte[2048];

                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

            }
        }

    }
}
