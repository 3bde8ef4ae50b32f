/*
 * Reads an FPG package by extracting it with the 7za archiver into a folder under the document
 * directory, then parsing the extracted fshmi.bin struct trees and the hwindex.cfg XML into an
 * FpgInfo. GetFpgInfoAsync does the extraction and parsing on a background task. It takes flags
 * and IDs from the main fshmi.bin, adds one SubFpgInfo per Subbin* folder, and attaches hardware
 * index configs matched by PID. It also clears and refills a static HwIndexConfig cache keyed by
 * id, which IsSameSeries reads, so IsSameSeries knows only the ids from the latest parse that
 * reached hwindex.cfg.
 */
using Torvoto;
using FenviDor.Build.Spy;
using FenviDor.Build.Views;
using FenviDor.HMIWizard.Configurations;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.Build
{
    public static class FPGHelper
    {
        #region Fields
        /// <summary>
        /// Full path to 7za.exe in the application base directory, computed once when the class is
        /// initialized.
        /// </summary>
        private static readonly string _szPath = Path.Combine((string)PathManager.BaseDirectory, "7za.exe");

        /// <summary>
        /// Static, so it is shared by every caller; GetFpgInfoAsync clears and refills it from each
        /// hwindex.cfg it reads, and IsSameSeries looks series ids up in it.
        /// </summary>
        private static Dictionary<int, HwIndexConfig> _hwIndexConfigCache = new Dictionary<int, HwIndexConfig>();

        #endregion Fields

        #region Methods
        /// <summary>
        /// On a null or empty path nothing is extracted and an FpgInfo with default values is
        /// returned; on failure the exception is logged and whatever was filled so far is returned,
        /// so callers never see an exception from here.
        /// </summary>
        public static async Task<FpgInfo> GetFpgInfoAsync(string fpgPath)
        {
            FpgInfo fpgInfo = new FpgInfo();
            try
            {
                await TaskExtensions.Run(() =>
                {
                    string subFpgPath = string.Empty;
                    string arguments = string.Empty;
                    DirectoryInfo[] paths = null;
                    if (!string.IsNullOrEmpty(fpgPath))
                    {
                        // Extraction target is the document directory plus the package name
                        // without extension, e.g. "D:\a\proj.fpg" becomes DocumentDirectory\proj;
                        // an existing folder there is removed first so files from an earlier
                        // extraction are not parsed.
                        subFpgPath = Path.Combine((string)PathManager.DocumentDirectory,
                            Path.GetFileNameWithoutExtension(fpgPath));
                        if (Directory.Exists(subFpgPath))
                        {
                            Directory.Delete(subFpgPath, true);
                        }
                        // x extracts keeping folder paths, -o sets the output folder and must be
                        // written with no space before the path, and -y answers yes to every
                        // prompt so the hidden process never waits for input.
                        arguments = string.Format("x \"{0}\" -o\"{1}\" -y", fpgPath, subFpgPath);
                        using (Process process = new Process())
                        {
                            process.StartInfo.FileName = _szPath;
                            process.StartInfo.Arguments = arguments;
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            process.Start();
                            // Blocks the background task until extraction ends, because every
                            // later step reads files the archiver writes.
                            process.WaitForExit();
                        }

                        var files = Path.Combine(subFpgPath, "bin/fshmi.bin");
                        var rootNode = StructTree.Generate(files).RootNode;
                        // Each branch handles one field name and returns, which inside the ForEach
                        // lambda only moves on to the next field; flags are only ever set to true
                        // here, never reset.
                        rootNode.Children[0].Children[0].Fields.ForEach(x =>
                        {
                            if (x.Name == null)
                            {
                                return;
                            }

                            if (x.Name.Trim().Equals("_flag"))
                            {
                                uint bitFlag = (uint)x.Value;
                                if ((bitFlag >> 11 & 1) == 1)
                                {
                                    fpgInfo.EnableUploadPassword = true;
                                }

                                if ((bitFlag >> 19 & 1) == 1)
                                {
                                    fpgInfo.EnableDecompliePassword = true;
                                }

                                if ((bitFlag >> 29 & 1) == 1)
                                {
                                    fpgInfo.ReverseColor = true;
                                }
                                return;
                            }

                            if (x.Name.Trim().Equals("_res2"))
                            {
                                // Unboxed as a byte; bit 1 enables the download password and bit 7
                                // Flink, e.g. 0x82 sets both.
                                var bitFlag = (byte)x.Value;
                                if ((bitFlag >> 1 & 1) == 1)
                                {
                                    fpgInfo.EnableDownloadPassword = true;
                                }

                                if ((bitFlag >> 7 & 1) == 1)
                                {
                                    fpgInfo.EnableFlink = true;
                                }
                                return;
                            }

                            if (x.Name.Trim().Equals("_flag2"))
                            {
                                // Only bit 6 of _flag2 is read; it enables the developer password.
                                if (((uint)x.Value >> 6 & 1) == 1)
                                {
                                    fpgInfo.EnableDevPassword = true;
                                }
                                return;
                            }

                            if (x.Name.Trim().Equals("_developer"))
                            {
                                // The related node's field values are copied in order into a
                                // 32-byte buffer; with no related node or fields the buffer keeps
                                // its default contents, and more than 32 fields would throw
                                // IndexOutOfRangeException.
                                fpgInfo.DevPassword = new byte[32];
                                var i = 0;
                                x.RelationNode?.Fields?.ForEach(f =>
                                {
                                    fpgInfo.DevPassword[i] = (byte)f.Value;
                                    i++;
                                });
                                return;
                            }

                            if (x.Name.Trim().Equals("_colorBits"))
                            {
                                // Parsing the ToString text accepts whatever integer type the
                                // field holds; text that is not an int makes int.Parse throw,
                                // which ends the whole parse in the catch below.
                                fpgInfo.ColorBits = int.Parse(x.Value.ToString());
                                return;
                            }

                            if (x.Name.Trim().Equals("_variableTagCount"))
                            {
                                fpgInfo.VariableTagCountTotle = int.Parse(x.Value.ToString());
                                return;
                            }
                        });

                        // Second pass over the child nodes: only the node whose trimmed text
                        // matches supplies PID, OEMID and Mutex, and Mutex comes from bit 1 of
                        // that node's own _flag, not the root _flag read above.
                        rootNode.Children[0].Children[0].Children.ForEach(node =>
                        {
                            if (node.Text != null && node.Text.Trim().Equals("HMI全局属性"))
                            {
                                node.Fields.ForEach(p =>
                                {
                                    if (p.Name.Trim().Equals("_pid"))
                                    {
                                        fpgInfo.PID = int.Parse(p.Value.ToString());
                                        return;
                                    }

                                    if (p.Name.Trim().Equals("_oemid"))
                                    {
                                        fpgInfo.OEMID = int.Parse(p.Value.ToString());
                                        return;
                                    }

                                    if (p.Name.Trim().Equals("_flag"))
                                    {
                                        if (((uint)p.Value >> 1 & 1) == 1)
                                        {
                                            fpgInfo.Mutex = true;
                                        }
                                    }
                                });
                            }
                        });

                        // Each Subbin* folder holds its own fshmi.bin, and each folder yields
                        // exactly one SubFpgInfo.
                        paths = new DirectoryInfo(subFpgPath).GetDirectories("Subbin*");
                        if (paths != null && paths.Length != 0)
                        {
                            foreach (var path in paths)
                            {
                                bool reverseColor = false;
                                int pid = 0;
                                var subRootNode = StructTree.Generate(Path.Combine(path.FullName, "fshmi.bin")).RootNode;

                                // Stops at the first _flag field and reads only bit 29; if no HMI
                                // node supplies _pid below, the entry keeps PID 0.
                                foreach (var field in subRootNode.Children[0].Children[0].Fields)
                                {
                                    if (field.Name == null)
                                    {
                                        continue;
                                    }

                                    if (field.Name.Trim().Equals("_flag"))
                                    {
                                        reverseColor = ((uint)field.Value >> 29 & 1) == 1;
                                        break;
                                    }
                                }

                                foreach (var node in subRootNode.Children[0].Children[0].Children)
                                {
                                    if (node.Text != null && node.Text.Trim().Equals("HMI全局属性"))
                                    {
                                        foreach (var field in node.Fields)
                                        {
                                            if (field.Name.Trim().Equals("_pid"))
                                            {
                                                pid = int.Parse(field.Value.ToString());
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }

                                fpgInfo.SubFpgInfos.Add(new SubFpgInfo
                                {
                                    PID = pid,
                                    ReverseColor = reverseColor
                                });
                            }
                        }

                        // With DTD processing prohibited and no resolver, a DTD in hwindex.cfg
                        // makes the reader throw and no external resource is fetched.
                        XElement hwIndexRoot;
                        var settings = new XmlReaderSettings
                        {
                            IgnoreWhitespace = true,
                            DtdProcessing = DtdProcessing.Prohibit,
                            XmlResolver = null
                        };
                        using (var reader = XmlReader.Create(Path.Combine(subFpgPath, "hwindex.cfg"), settings))
                        {
                            hwIndexRoot = XElement.Load(reader);
                        }

                        var hwIds = hwIndexRoot.Elements("HWID");
                        // Cleared before the refill; Dictionary.Add throws on a duplicate HWID id,
                        // which aborts the parse and leaves the cache holding only the ids added
                        // before it.
                        _hwIndexConfigCache.Clear();
                        foreach (var hwId in hwIds)
                        {
                            var id = HwIndexConfig.GetId(hwId);
                            var hwIndexConfig = HwIndexConfig.Load(hwId);
                            _hwIndexConfigCache.Add(id, hwIndexConfig);
                            // The main package takes the config whose id equals its PID; for
                            // sub-packages only the first entry with a matching PID gets the
                            // config, so a later duplicate PID keeps a null config.
                            if (id == fpgInfo.PID)
                            {
                                fpgInfo.HwindexConfig = hwIndexConfig;
                            }

                            if (fpgInfo.SubFpgInfos.Count > 0)
                            {
                                var subFpgInfo = fpgInfo.SubFpgInfos.Where(p => p.PID == id).FirstOrDefault();
                                if (subFpgInfo != null)
                                {
                                    subFpgInfo.HwindexConfig = hwIndexConfig;
                                }
                            }
                        }

                        // More than two runtime subfolders means AllSeries; otherwise a Setup
                        // subfolder count of at most the sub-package count plus one means
                        // OnlySameModel, else SameSeries. E.g. runtime with 2 folders, Setup with
                        // 3 and 2 sub-packages gives 3 <= 3, so OnlySameModel; with 1 sub-package
                        // 3 > 2 gives SameSeries. A missing runtime or Setup folder throws.
                        if (new DirectoryInfo(Path.Combine(subFpgPath, "runtime")).GetDirectories().Length > 2)
                        {
                            fpgInfo.PackageRule = PackageRule.AllSeries;
                        }
                        else if (new DirectoryInfo(Path.Combine(subFpgPath, "Setup")).GetDirectories().Length <= fpgInfo.SubFpgInfos.Count + 1)
                        {
                            fpgInfo.PackageRule = PackageRule.OnlySameModel;
                        }
                        else
                        {
                            fpgInfo.PackageRule = PackageRule.SameSeries;
                        }

                        // The extraction folder is removed here only after every step succeeded; a
                        // leftover folder from a failed run is removed by the delete before the
                        // next extraction.
                        Directory.Delete(subFpgPath, true);
                    }
                });
            }
            catch (Exception ex)
            {
                // Logged rather than rethrown, so the caller receives the FpgInfo with only the
                // properties set before the failure.
                LoggingService.Error(ex);
            }

            return fpgInfo;
        }

        /// <summary>
        /// Equal ids match even when neither is cached; otherwise both ids must be in the cache
        /// from the latest parse and their Fcs values must be equal by ==. E.g. ids 5 and 7 cached
        /// with the same Fcs give true; if 7 is not cached the result is false.
        /// </summary>
        public static bool IsSameSeries(int seriesId1, int seriesId2)
        {
            if (seriesId1 == seriesId2)
            {
                return true;
            }

            if (_hwIndexConfigCache == null)
            {
                return false;
            }

            if (!_hwIndexConfigCache.ContainsKey(seriesId1) || !_hwIndexConfigCache.ContainsKey(seriesId2))
            {
                return false;
            }

            return _hwIndexConfigCache[seriesId1].Fcs == _hwIndexConfigCache[seriesId2].Fcs;
        }
        #endregion Methods

        #region Nested Types
        /// <summary>
        /// Result of GetFpgInfoAsync; the three password string properties are not set by the
        /// parsing in this class.
        /// </summary>
        public class FpgInfo
        {
            /// <summary>
            /// Read-only so the list object cannot be replaced; entries are appended, one per
            /// Subbin folder.
            /// </summary>
            private readonly List<SubFpgInfo> _subFpgInfos = new List<SubFpgInfo>();

            public int PID { get; set; }

            public int OEMID { get; set; }

            public bool Mutex { get; set; }

            public bool EnableUploadPassword { get; set; }

            public bool EnableDecompliePassword { get; set; }

            public bool EnableDownloadPassword { get; set; }

            public bool EnableDevPassword { get; set; }

            public string UploadPassword { get; set; }

            public string DecompliePassword { get; set; }

            public string DownloadPassword { get; set; }

            /// <summary>
            /// Stays null unless a _developer field was found, in which case it is a 32-byte array.
            /// </summary>
            public byte[] DevPassword { get; set; }

            /// <summary>
            /// Stays null when no HWID id in hwindex.cfg equals PID.
            /// </summary>
            public HwIndexConfig HwindexConfig { get; set; }

            public bool EnableFlink { get; set; }

            public int ColorBits { get; set; }

            public bool ReverseColor { get; set; }

            /// <summary>
            /// Holds the enum's default value until the folder counts after hwindex.cfg are
            /// checked.
            /// </summary>
            public PackageRule PackageRule { get; set; }

            public int VariableTagCountTotle { get; set; }

            public List<SubFpgInfo> SubFpgInfos
            {
                get { return _subFpgInfos; }
            }
        }

        /// <summary>
        /// One entry per Subbin folder; PID is 0 when none was found, and HwindexConfig stays null
        /// unless an HWID id matched it.
        /// </summary>
        public class SubFpgInfo
        {
            public int PID { get; set; }

            public HwIndexConfig HwindexConfig { get; set; }

            public bool ReverseColor { get; set; }
        }
        #endregion Nested Types
    }
}
