/*
 * Collects version and MD5 information for the HMI firmware images, the two bundled executables
 * and the firmware files in each runtime subfolder under an install root, and compares it with a
 * baseline snapshot stored as XML under the roaming application-data folder. SerializePatchInfo
 * writes that baseline once. DeserializationPatchInfo loads it into a shared static dictionary
 * keyed as name, a dash and the lowercase runtime, which GetExeFirmware and GetRuntimeFirmwareDic
 * read, so it must be loaded first for them to report changes. The same folder holds the
 * patch-history XML, which CheckBackupFileIntegrity checks against a backup folder while
 * collecting missing files into a static list for later deletion. Further helpers copy patch trees
 * over an install, delete recorded paths, test connectivity and elevation, and restart the
 * process, and plain data classes carry the serialized records.
 */
using FenviDor.HMI.Controls.PatchUpdate;
using ICSharpCode.Core;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Xml.Serialization;

namespace FenviDor.PatchUpdate
{
    /// <summary>
    /// 固件处理帮助类
    /// </summary>
    public class FirmwareHelper
    {
        /// <summary>
        /// Size of the trailer read from the end of each runtime firmware file; files of this
        /// length or shorter are rejected by GetVersion.
        /// </summary>
        private const int SECRECY_OFFSET = 128;
        /// <summary>
        /// 备份固件的信息
        /// </summary>
        private static Dictionary<string, FirmwareInfo> backupFirmwareInfos = new Dictionary<string, FirmwareInfo>();

        #region 获取指定目录下的Exe固件版本号
        /// <summary>
        /// Reports the four fixed A8 items against the loaded baseline. OriginalVersion is the
        /// baseline version when one exists, else the spreadsheet version, and Version is null when
        /// nothing changed, else the spreadsheet version. Example: baseline 1.0.0, spreadsheet
        /// 1.0.1 and a different MD5 give Version "1.0.1" and OriginalVersion "1.0.0". An item
        /// whose file is missing is left out, and any exception makes the whole call log and return
        /// null instead of a partial list.
        /// </summary>
        public static List<FirmwareInfo> GetExeFirmware(string fsPath)
        {
            List<FirmwareInfo> list = new List<FirmwareInfo>();
            try
            {
                string kernalVersion = null;
                string rootVersion = null;
                string fsGuiVersion = null;
                string fsToolVersion = null;

                // Versions come from the first sheet of this workbook, with a label in column 0
                // matched by substring and the version in column 1; without the workbook all four
                // versions stay null.
                string runtimeVersionFile = string.Format(@"{0}\Device\HMI\bin\runtime\RuntimeVersion.xlsx", fsPath);
                if (File.Exists(runtimeVersionFile))
                {
                    using (FileStream fsLoad = new FileStream(runtimeVersionFile, FileMode.Open, FileAccess.Read))
                    {
                        IWorkbook wk = new XSSFWorkbook(fsLoad);
                        ISheet sheet = wk.GetSheetAt(0);
                        if (sheet != null)
                        {
                            int count = 0;
                            int rows = sheet.LastRowNum;
                            for (int j = 0; j <= rows; j++)
                            {
                                IRow row = sheet.GetRow(j);
                                if (row != null)
                                {
                                    string r = row.GetCell(0).ToString();
                                    if (r.Contains("Kernel"))
                                    {
                                        kernalVersion = row.GetCell(1).ToString();
                                        count++;
                                    }
                                    else if (r.Contains("Rootfs"))
                                    {
                                        rootVersion = row.GetCell(1).ToString();
                                        count++;
                                    }
                                    else if (r.Contains("ValneNix.exe"))
                                    {
                                        fsToolVersion = row.GetCell(1).ToString();
                                        count++;
                                    }
                                    else if (r.Contains("FSGUI.exe"))
                                    {
                                        fsGuiVersion = row.GetCell(1).ToString();
                                        count++;
                                    }
                                    // The loop stops once four labels have matched, but duplicates
                                    // also count, so two Kernel rows can end it with a later item
                                    // unread; a later row of the same label overwrites the earlier
                                    // value.
                                    if (count == 4)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // The kernel and rootfs images sit in a fixed firmware subfolder and are reported
                // as the A8 runtime, matching the "-a8" baseline keys looked up here.
                string kernelFile = string.Format(@"{0}\Device\HMI\bin\firmware\2\kernel", fsPath);
                if (File.Exists(kernelFile))
                {
                    string version = kernalVersion;
                    string fileMD5 = GetMD5(kernelFile);
                    // Baseline keys follow DeserializationPatchInfo: item name, a dash, then the
                    // lowercase runtime name.
                    if (backupFirmwareInfos.ContainsKey("kernel-a8"))
                    {
                        version = backupFirmwareInfos["kernel-a8"].Version;
                    }

                    // Without a baseline entry, version still equals kernalVersion (even when both
                    // are null), so the first test is true and the indexer, which would throw on a
                    // missing key, is not evaluated.
                    list.Add(new FirmwareInfo()
                    {
                        Runtime = EnumRuntime.A8,
                        Name = "kernel",
                        Version = version == kernalVersion || fileMD5 == backupFirmwareInfos["kernel-a8"].MD5 ? null : kernalVersion,
                        OriginalVersion = version,
                        MD5 = fileMD5
                    });
                }
                string rootfsFile = string.Format(@"{0}\Device\HMI\bin\firmware\2\rootfs", fsPath);
                if (File.Exists(rootfsFile))
                {
                    string version = rootVersion;
                    string fileMD5 = GetMD5(rootfsFile);
                    if (backupFirmwareInfos.ContainsKey("rootfs-a8"))
                    {
                        version = backupFirmwareInfos["rootfs-a8"].Version;
                    }

                    list.Add(new FirmwareInfo()
                    {
                        Runtime = EnumRuntime.A8,
                        Name = "rootfs",
                        Version = version == rootVersion || fileMD5 == backupFirmwareInfos["rootfs-a8"].MD5 ? null : rootVersion,
                        OriginalVersion = version,
                        MD5 = fileMD5
                    });
                }
                // The two executables are read from the Bin folder, not the firmware folder, yet
                // are still keyed as A8.
                string fsToolFile = string.Format(@"{0}\Bin\ValneNix.exe", fsPath);
                if (File.Exists(fsToolFile))
                {
                    string version = fsToolVersion;
                    string fileMD5 = GetMD5(fsToolFile);
                    if (backupFirmwareInfos.ContainsKey("ValneNix.exe-a8"))
                    {
                        version = backupFirmwareInfos["ValneNix.exe-a8"].Version;
                    }

                    // Same rule: without a "ValneNix.exe-a8" entry the first comparison is true and
                    // the lookup is skipped.
                    list.Add(new FirmwareInfo()
                    {
                        Runtime = EnumRuntime.A8,
                        Name = "ValneNix.exe",
                        Version = version == fsToolVersion || fileMD5 == backupFirmwareInfos["ValneNix.exe-a8"].MD5 ? null : fsToolVersion,
                        OriginalVersion = version,
                        MD5 = fileMD5
                    });
                }
                string fsGUI = string.Format(@"{0}\Bin\FSGUI.exe", fsPath);
                if (File.Exists(fsGUI))
                {
                    string version = fsGuiVersion;
                    string fileMD5 = GetMD5(fsGUI);
                    if (backupFirmwareInfos.ContainsKey("FSGUI.exe-a8"))
                    {
                        version = backupFirmwareInfos["FSGUI.exe-a8"].Version;
                    }
                    list.Add(new FirmwareInfo()
                    {
                        Runtime = EnumRuntime.A8,
                        Name = "FSGUI.exe",
                        Version = version == fsGuiVersion || fileMD5 == backupFirmwareInfos["FSGUI.exe-a8"].MD5 ? null : fsGuiVersion,
                        OriginalVersion = version,
                        MD5 = fileMD5
                    });
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("GetExeFirmware===>" + ex.ToString());
                return null;
            }
            return list;
        }
        #endregion

        #region 获取指定目录下Runtime固件版本号
        /// <summary>
        /// Builds one list per subfolder of the runtime folder, keyed by the subfolder name as it
        /// appears on disk. Each file GetVersion can read gives an entry whose OriginalVersion is
        /// the baseline version when the baseline has that name and runtime, else the current
        /// version; CurrentVersion is set only when it differs from the baseline. Rejected files
        /// are skipped, a subfolder with none gets an empty list, a missing runtime folder gives an
        /// empty dictionary, and an exception returns null.
        /// </summary>
        public static Dictionary<string, List<FirmwareOneInfo>> GetRuntimeFirmwareDic(string fsPath)
        {
            try
            {
                Dictionary<string, List<FirmwareOneInfo>> dict = new Dictionary<string, List<FirmwareOneInfo>>();
                string runtimeFoldPath = string.Format(@"{0}\Device\HMI\bin\runtime", fsPath);
                if (Directory.Exists(runtimeFoldPath))
                {
                    string[] runtimeFolders = Directory.GetDirectories(runtimeFoldPath);
                    foreach (string subFolder in runtimeFolders)
                    {
                        string key = Path.GetFileName(subFolder);
                        List<FirmwareOneInfo> listOneInfo = new List<FirmwareOneInfo>();
                        string[] files = Directory.GetFiles(subFolder);
                        foreach (string file in files)
                        {
                            FirmwareInfo firmwareInfo = GetVersion(file);
                            if (firmwareInfo != null)
                            {
                                // The folder name is lowercased to match the lowercase runtime
                                // part of the baseline keys, so file "x" in folder "A8" looks up
                                // "x-a8".
                                string backupDictKey = firmwareInfo.Name + "-" + key.ToLower();

                                if (backupFirmwareInfos.ContainsKey(backupDictKey))
                                {
                                    FirmwareOneInfo helperInfo = new FirmwareOneInfo();
                                    helperInfo.FirmwareName = firmwareInfo.Name;
                                    // Example: baseline 2.1.0 and file 2.1.0 give CurrentVersion
                                    // null; file 2.2.0 gives "2.2.0" while OriginalVersion stays
                                    // "2.1.0".
                                    helperInfo.CurrentVersion = backupFirmwareInfos[backupDictKey].Version == firmwareInfo.Version ? null : firmwareInfo.Version;
                                    helperInfo.OriginalVersion = backupFirmwareInfos[backupDictKey].Version;
                                    listOneInfo.Add(helperInfo);
                                }
                                else
                                {
                                    // No baseline entry counts as unchanged, so the file's own
                                    // version becomes the original.
                                    FirmwareOneInfo helperInfo = new FirmwareOneInfo();
                                    helperInfo.FirmwareName = firmwareInfo.Name;
                                    helperInfo.CurrentVersion = null;
                                    helperInfo.OriginalVersion = firmwareInfo.Version;
                                    listOneInfo.Add(helperInfo);
                                }
                            }
                        }
                        if (!dict.ContainsKey(key))
                        {
                            dict.Add(key, listOneInfo);
                        }
                    }
                }
                return dict;
            }
            catch (Exception ex)
            {
                LoggingService.Error("GetRuntimeFirmwareDic===>" + ex.ToString());
                return null;
            }
        }
        #endregion

        #region 获取固件文件末尾包含的版本号
        /// <summary>
        ///  获取固件文件末尾包含的版本号
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static FirmwareInfo GetVersion(string filePath)
        {
            try
            {
                FirmwareInfo firmware = null;
                FileInfo fileinfo = new FileInfo(filePath);
                // Only files longer than the trailer are read; a file of 128 bytes or fewer is
                // logged and gives null.
                if (fileinfo.Length > SECRECY_OFFSET)
                {
                    using (var fs = fileinfo.OpenRead())
                    {
                        // Seeks back from the end so the read below takes the trailer that
                        // DesDecrypt turns into an ExeVersion.
                        fs.Seek(-SECRECY_OFFSET, SeekOrigin.End);

                        {
                            byte[] secrecyIndext = new byte[SECRECY_OFFSET];
                            fs.Read(secrecyIndext, 0, SECRECY_OFFSET);
                            ExeVersion exe = DecryptFirmware.Instance.DesDecrypt(secrecyIndext);
                            // A null from DesDecrypt leaves firmware null, so the file is treated
                            // as carrying no version.
                            if (exe != null)
                            {
                                // The runtime is the name of the file's own folder, parsed
                                // case-insensitively, so a folder named "a8" maps to
                                // EnumRuntime.A8; a folder name that is no EnumRuntime member
                                // throws and the catch returns null.
                                string runtimeStr = fileinfo.DirectoryName.Substring(fileinfo.DirectoryName.LastIndexOf('\\') + 1);
                                firmware = new FirmwareInfo()
                                {
                                    Runtime = (EnumRuntime)Enum.Parse(typeof(EnumRuntime), runtimeStr, true),
                                    Name = fileinfo.Name,
                                    Version = exe.Version.ToString(),
                                    MD5 = GetMD5(filePath)
                                };
                            }
                        }
                    }
                }
                else
                {
                    LoggingService.Error("文件小于指定的字节数，无法读取===>");
                    return null;
                }
                return firmware;
            }
            catch (Exception ex)
            {
                LoggingService.Error("FirmwareHelper GetVersion===>" + ex.ToString());
                return null;
            }
        }
        #endregion

        #region 获取一个文件的MD5值
        /// <summary>
        /// 计算指定文件的MD5
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static string GetMD5(string filePath)
        {
            try
            {
                using (var md5 = MD5.Create())
                {
                    using (var fs = File.OpenRead(filePath))
                    {
                        // The 16-byte hash becomes 32 uppercase hex characters once BitConverter's
                        // dashes are removed; failing to open or read the file logs and returns
                        // null, which callers then store as the MD5.
                        return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToUpperInvariant();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("FirmwareHelper GetMD5===>" + ex.ToString());
                return null;
            }
        }
        #endregion

        #region 获取VF中备份文件 和 RunTime目录下所有文件夹固件的版本号
        /// <summary>
        /// 获取VF中备份文件 和 RunTime目录下所有文件夹固件的版本号
        /// </summary>
        /// <param name="fsPath"></param>
        /// <returns></returns>
        public static List<FirmwareInfo> GetAllFirmware(string fsPath)
        {
            // Unlike GetExeFirmware, reports raw current values with no baseline comparison: the
            // four A8 items take their spreadsheet versions, then every runtime file GetVersion
            // accepts is appended. There is no catch here, so a spreadsheet or directory error
            // reaches the caller.
            List<FirmwareInfo> list = new List<FirmwareInfo>();
            string kernalVersion = null;
            string rootVersion = null;
            string fsGuiVersion = null;
            string fsToolVersion = null;

            string runtimeVersionFile = string.Format(@"{0}\Device\HMI\bin\runtime\RuntimeVersion.xlsx", fsPath);
            if (File.Exists(runtimeVersionFile))
            {
                using (FileStream fsLoad = new FileStream(runtimeVersionFile, FileMode.Open, FileAccess.Read))
                {
                    IWorkbook wk = new XSSFWorkbook(fsLoad);
                    ISheet sheet = wk.GetSheetAt(0);
                    if (sheet != null)
                    {
                        int count = 0;
                        int rows = sheet.LastRowNum;
                        for (int j = 0; j <= rows; j++)
                        {
                            IRow row = sheet.GetRow(j);
                            if (row != null)
                            {
                                string r = row.GetCell(0).ToString();
                                if (r.Contains("Kernel"))
                                {
                                    kernalVersion = row.GetCell(1).ToString();
                                    count++;
                                }
                                else if (r.Contains("Rootfs"))
                                {
                                    rootVersion = row.GetCell(1).ToString();
                                    count++;
                                }
                                else if (r.Contains("ValneNix.exe"))
                                {
                                    fsToolVersion = row.GetCell(1).ToString();
                                    count++;
                                }
                                else if (r.Contains("FSGUI.exe"))
                                {
                                    fsGuiVersion = row.GetCell(1).ToString();
                                    count++;
                                }
                                if (count == 4)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            string kernelFile = string.Format(@"{0}\Device\HMI\bin\firmware\2\kernel", fsPath);
            if (File.Exists(kernelFile))
            {
                list.Add(new FirmwareInfo()
                {
                    Runtime = EnumRuntime.A8,
                    Name = "kernel",
                    Version = kernalVersion,
                    MD5 = GetMD5(kernelFile)
                });
            }
            string rootfsFile = string.Format(@"{0}\Device\HMI\bin\firmware\2\rootfs", fsPath);
            if (File.Exists(rootfsFile))
            {
                list.Add(new FirmwareInfo()
                {
                    Runtime = EnumRuntime.A8,
                    Name = "rootfs",
                    Version = rootVersion,
                    MD5 = GetMD5(rootfsFile)
                });
            }
            string fsToolFile = string.Format(@"{0}\Bin\ValneNix.exe", fsPath);
            if (File.Exists(fsToolFile))
            {
                list.Add(new FirmwareInfo()
                {
                    Runtime = EnumRuntime.A8,
                    Name = "ValneNix.exe",
                    Version = fsToolVersion,
                    MD5 = GetMD5(fsToolFile)
                });
            }
            string fsGUI = string.Format(@"{0}\Bin\FSGUI.exe", fsPath);
            if (File.Exists(fsGUI))
            {
                list.Add(new FirmwareInfo()
                {
                    Runtime = EnumRuntime.A8,
                    Name = "FSGUI.exe",
                    Version = fsGuiVersion,
                    MD5 = GetMD5(fsGUI)
                });
            }
            // Runtime entries follow the four A8 items and carry the runtime parsed from their own
            // folder name.
            string runtimeFoldPath = string.Format(@"{0}\Device\HMI\bin\runtime", fsPath);
            if (Directory.Exists(runtimeFoldPath))
            {
                var runtimeFolders = Directory.GetDirectories(runtimeFoldPath);
                foreach (var subFolder in runtimeFolders)
                {
                    var array = Directory.GetFiles(subFolder);
                    foreach (var item in array)
                    {
                        var vRc = GetVersion(item);
                        if (vRc != null)
                        {
                            list.Add(vRc);
                        }
                    }
                }
            }
            return list;
        }
        #endregion

        #region 文件和目录的操作
        #region 序列化备份Runtime固件和exe信息
        public static void SerializePatchInfo()
        {
            try
            {
                // The snapshot is taken from the parent of the base directory before the existence
                // check, so it is computed even when the stored file is kept.
                var backupFile = GetAllFirmware(Path.GetDirectoryName(PathManager.BaseDirectory));

                string rootDir = GetRomingPath();
                string backupDir = Path.Combine(rootDir, "PatchBackup");

                string originalPath = Path.Combine(backupDir, "OriginalFirmwareVersion.xml");
                // The baseline is written only once; while OriginalFirmwareVersion.xml exists,
                // later calls leave it as it is, so it keeps the versions of the first run.
                if (File.Exists(originalPath))
                {
                    return;
                }

                if (!Directory.Exists(backupDir))
                {
                    Directory.CreateDirectory(backupDir);
                }
                var serializer = new XmlSerializer(typeof(List<FirmwareInfo>));
                using (var writer = new StreamWriter(Path.Combine(backupDir, "OriginalFirmwareVersion.xml")))
                {
                    serializer.Serialize(writer, backupFile);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("SerializePatchInfo===>" + ex.ToString());
            }
        }
        #endregion

        #region 反序列化备份Runtime固件和exe信息
        /// <summary>
        /// Loads the baseline into the shared dictionary read by GetExeFirmware and
        /// GetRuntimeFirmwareDic; it has to run before them for their comparisons to see a
        /// baseline.
        /// </summary>
        public static void DeserializationPatchInfo()
        {
            try
            {
                // Clearing first means a missing or unreadable file leaves no stale baseline from
                // an earlier call.
                backupFirmwareInfos.Clear();
                string backupPath = Path.Combine(GetRomingPath(), "PatchBackup");
                string xmlPath = Path.Combine(backupPath, "OriginalFirmwareVersion.xml");
                if (Directory.Exists(backupPath) && File.Exists(xmlPath))
                {
                    var ser = new XmlSerializer(typeof(List<FirmwareInfo>));
                    using (var reader = new StreamReader(xmlPath))
                    {
                        List<FirmwareInfo> fInfos = (List<FirmwareInfo>)ser.Deserialize(reader);
                        foreach (var item in fInfos)
                        {
                            string key = item.Name + "-" + item.Runtime.ToString().ToLower();
                            // Add throws on a repeated name and runtime pair; the catch then logs
                            // and keeps the entries added so far.
                            backupFirmwareInfos.Add(key, item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("FirmwareHelper DeserializationPatchInfo===>" + ex.ToString());
            }
        }
        #endregion

        #region 序列化历史更新记录信息
        /// <summary>
        /// Rewrites the whole history file on each call, creating the PatchBackup folder when
        /// needed, so the list passed in replaces all stored records.
        /// </summary>
        public static void SerializeRecordInfo(List<PatchUpgradeRecord> upgradeRecords)
        {
            try
            {
                string rootDir = GetRomingPath();
                string backupDir = Path.Combine(rootDir, "PatchBackup");

                string patchVersionPath = Path.Combine(backupDir, "RecordPatchVersion.xml");

                if (!Directory.Exists(backupDir))
                {
                    Directory.CreateDirectory(backupDir);
                }

                var serializer = new XmlSerializer(typeof(List<PatchUpgradeRecord>));
                using (var writer = new StreamWriter(Path.Combine(backupDir, "RecordPatchVersion.xml")))
                {
                    serializer.Serialize(writer, upgradeRecords);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("SerializePatchInfo===>" + ex.ToString());
            }
        }
        #endregion

        #region 反序列化历史更新记录信息
        /// <summary>
        /// Returns the stored history, an empty list when the folder or file is absent, or null
        /// when reading fails; CheckBackupFileIntegrity treats both null and empty as nothing to
        /// check.
        /// </summary>
        public static List<PatchUpgradeRecord> DeserializationRecordInfo()
        {
            try
            {
                string backupPath = Path.Combine(GetRomingPath(), "PatchBackup");
                string upgradeHisPath = Path.Combine(backupPath, "RecordPatchVersion.xml");
                if (Directory.Exists(backupPath) && File.Exists(upgradeHisPath))
                {
                    var ser = new XmlSerializer(typeof(List<PatchUpgradeRecord>));
                    using (var reader = new StreamReader(upgradeHisPath))
                    {
                        return (List<PatchUpgradeRecord>)ser.Deserialize(reader);
                    }
                }
                return new List<PatchUpgradeRecord>();
            }
            catch (Exception ex)
            {
                LoggingService.Error("DeserializationRecordInfo===>" + ex.ToString());
                return null;
            }
        }
        #endregion

        #region 获取临时文件夹
        public static string GetRomingPath()
        {
            // Resolves to the roaming application-data folder plus CompanyName and ProductName
            // with "2" appended; PatchServiceHelper builds the same path inline.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FsConstants.CompanyName + "\\" + FsConstants.ProductName + "2");
        }
        #endregion

        #region 替换目标文件夹中文件(替换的文件夹;目标文件夹)
        /// <summary>
        /// 替换目标文件夹中文件
        /// </summary>
        /// <param name="replacePath">替换的文件夹</param>
        /// <param name="targetDir">目标文件夹</param>
        /// <param name="isRecovery">是否进行备份</param>
        public static bool ReplacePatchFile(string replacePath, string targetDir, bool isRecovery = false)
        {
            try
            {
                string sourceDir = replacePath;
                DirectoryInfo sourceDirectory = new DirectoryInfo(sourceDir);

                if (!sourceDirectory.Exists)
                {
                    // A missing source shows an error dialog as well as returning false.
                    MessageService.ShowError("Source directory does not exist or could not be found: " + sourceDir);
                    return false;
                }

                DirectoryInfo[] sourceDirectoryInfo = sourceDirectory.GetDirectories();

                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }

                // Top-level files are copied with overwrite; names containing the patch data name
                // or either bookkeeping XML name are skipped, so those target files are not
                // replaced.
                foreach (FileInfo file in sourceDirectory.GetFiles())
                {
                    string destinationFilePath = Path.Combine(targetDir, file.Name);
                    if (!file.Name.Contains("PatchData.dat") && !file.Name.Contains("OriginalFirmwareVersion.xml") && !file.Name.Contains("RecordPatchVersion.xml"))
                    {
                        file.CopyTo(destinationFilePath, true);
                    }
                }

                // Subfolders are handled recursively; the first failing subtree returns false at
                // once, leaving files already copied in place.
                foreach (DirectoryInfo subdir in sourceDirectoryInfo)
                {
                    string destinationDirectoryPath = Path.Combine(targetDir, subdir.Name);
                    if (!ReplacePatchFile(subdir.FullName, destinationDirectoryPath, false))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggingService.Error("ReplacePatchFile===>" + ex.ToString());
                return false;
            }
        }
        #endregion

        #region 删除无用文件和文件夹
        //记录需要删除但是无法查询到的文件，记录文件类型(类型有：文件File和文件夹Dictionary)，发送覆盖之后统一删除文件
        public static Dictionary<string, string> PatchNoFoundList = new Dictionary<string, string>();
        /// <summary>
        /// Deletes every recorded path, treating the value "File" as a file and any other value as
        /// a folder deleted recursively; paths already gone are skipped. The list is cleared only
        /// after all deletions, so an exception from a delete propagates and leaves it filled.
        /// </summary>
        public static void RemoveNoFoundFileAndDir()
        {
            foreach (var item in PatchNoFoundList)
            {
                if (item.Value == "File")
                {
                    if (File.Exists(item.Key))
                    {
                        FirmwareHelper.DeleteFileWithAdminPrivileges(item.Key);
                    }
                }
                else
                {
                    if (Directory.Exists(item.Key))
                    {
                        FirmwareHelper.DeleteDirWithAdminPrivileges(item.Key);
                    }
                }
            }
            PatchNoFoundList.Clear();
        }
        #endregion

        #region 删除备份文件和文件夹以及检查文件完整性
        /// <summary>
        /// Paths CheckBackupFileIntegrity found missing from the backup, resolved against the
        /// application root, waiting for RemoveBackupFileAndDir.
        /// </summary>
        public static Dictionary<string, string> CheckFileNo = new Dictionary<string, string>();

        public static void RemoveBackupFileAndDir()
        {
            foreach (var item in CheckFileNo)
            {
                if (item.Value == "File")
                {
                    if (File.Exists(item.Key))
                    {
                        FirmwareHelper.DeleteFileWithAdminPrivileges(item.Key);
                    }

                    // After a file entry, its parent folder is removed too when that left it
                    // empty; only that one level is checked.
                    var dirPath = Path.GetDirectoryName(item.Key);
                    if (Directory.Exists(dirPath))
                    {
                        if (IsNullDirectory(dirPath))
                        {
                            FirmwareHelper.DeleteDirWithAdminPrivileges(dirPath);
                        }
                    }
                }
                else
                {
                    if (Directory.Exists(item.Key))
                    {
                        FirmwareHelper.DeleteDirWithAdminPrivileges(item.Key);
                    }
                }
            }
            CheckFileNo.Clear();
        }

        /// <summary>
        /// 判断目录是否为空
        /// </summary>
        /// <param name="DirPath"></param>
        /// <returns></returns>
        public static bool IsNullDirectory(string DirPath)
        {
            // Counts both files and subfolders, so a folder holding only an empty subfolder is not
            // empty; a missing folder throws.
            DirectoryInfo directoryInfo = new DirectoryInfo(DirPath);
            FileSystemInfo[] fileSystemInfo = directoryInfo.GetFileSystemInfos();
            if (fileSystemInfo.Length == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 以管理员身份删除、复制和创建目录文件等
        /// <summary>
        /// 以管理员的方式创建目录
        /// </summary>
        /// <param name="dirPath"></param>
        public static void CreateDirWithAdminPrivileges(string dirPath)
        {
        }

        /// <summary>
        /// 以管理员的方式复制文件
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="destinationFilePath"></param>
        public static void CopyFileWithAdminPrivileges(string sourceFilePath, string destinationFilePath)
        {
        }

        /// <summary>
        /// 以管理员的方式删除文件目录
        /// </summary>
        /// <param name="sourceDirPath"></param>
        public static void DeleteDirWithAdminPrivileges(string sourceDirPath)
        {
            // Deletes the folder and everything in it with the rights of the running process.
            Directory.Delete(sourceDirPath, true);
        }

        /// <summary>
        /// 以管理员的方式删除文件
        /// </summary>
        /// <param name="sourceFilePath"></param>
        public static void DeleteFileWithAdminPrivileges(string sourceFilePath)
        {
            // Deletes with the rights of the running process; File.Delete does not treat an
            // already missing file as an error.
            File.Delete(sourceFilePath);
        }
        #endregion
        #endregion

        #region 是否有可以更新的固件和console,所有的Runtime固件
        public static bool EqualPatchVersions(string oldV, string newV)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(oldV) && !string.IsNullOrEmpty(newV))
            {
                Version version = new Version(oldV);
                Version newVersion = new Version(newV);

                string vStr1 = version.ToString(3);
                string vStr2 = newVersion.ToString(3);

                // Comparing the normalized strings also ignores leading zeros, since Version
                // parsing turns "1.02.3" into 1.2.3.
                if (string.Compare(vStr1, vStr2) == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }
        #endregion

        #region 校验备份文件目录中所有的补丁版本包文件检查文件完整性
        /// <summary>
        /// Walks the update history and compares each backed-up file with the MD5 recorded before
        /// patching; the first mismatch returns false at once. A record whose backup path is
        /// neither a file nor a folder adds the same relative name under the application root to
        /// CheckFileNo for later deletion. Records without a stored MD5 are not compared, and an
        /// empty or null history returns true.
        /// </summary>
        public static bool CheckBackupFileIntegrity(string backupDicPath)
        {
            bool isBackupIntegrity = true;//判定是否能正常备份

            // Cleared so only the missing files found by this check remain for
            // RemoveBackupFileAndDir.
            CheckFileNo.Clear();//清空丢失的file集合 和 dictionary集合

            var upgradeRecords = DeserializationRecordInfo();
            if (upgradeRecords != null && upgradeRecords.Count > 0)
            {
                foreach (PatchUpgradeRecord record in upgradeRecords)
                {
                    // The same relative name locates both the backup copy and the installed copy.
                    string filePath = Path.Combine(backupDicPath, record.UpdateFileName);
                    string reMovePath = Path.Combine(PathManager.ApplicationRootDirectory, record.UpdateFileName);
                    if (File.Exists(filePath))
                    {
                        string backupMd5 = FirmwareHelper.GetMD5(filePath);
                        if (record.OriginalFileMd5 != null && record.OriginalFileMd5 != backupMd5)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        //判断是文件还是文件夹
                        if (!Directory.Exists(filePath))
                        {
                            if (!CheckFileNo.ContainsKey(reMovePath))
                            {
                                CheckFileNo.Add(reMovePath, "File");
                            }
                        }
                    }
                }
            }
            return isBackupIntegrity;
        }
        #endregion

        #region 删除和创建解压zip文件的目录
        /// <summary>
        /// Deletes the extraction folder recursively and, if that throws, tries once more; a second
        /// failure reaches the caller.
        /// </summary>
        public static void DeleteDicDecompression(string decPath)
        {
            try
            {
                if (Directory.Exists(decPath))
                {
                    Directory.Delete(decPath, true);
                }
            }
            catch
            {
                if (Directory.Exists(decPath))
                {
                    Directory.Delete(decPath, true);
                }
            }
        }
        #endregion

        #region 获取网络连接状态
        /// <summary>
        /// 获取网络是否连接
        /// </summary>
        /// <returns></returns>
        public static bool IsiNetworkAvailable()
        {
            // First asks whether any network interface is up; only when none is reported does it
            // open a TCP connection to a fixed public host on port 80 and count a successful
            // connect as online. Any exception, such as a failed lookup or refused connection,
            // gives false.
            bool isReachable = false;
            try
            {
                isReachable = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
                //如果断网了，开启Network后C#无法判断是否联网
                if (!isReachable)
                {
                    using (TcpClient con = new TcpClient("www.baidu.com", 80))
                    {
                        isReachable = true;
                    }
                }
            }
            catch
            {
                isReachable = false;
            }
            return isReachable;
        }

        #endregion

        #region 判断是否以管理员身份运行FS测试程序（也会重启FSStudio）
        /// <summary>
        /// 判定是否以管理员身份运行FS测试程序（也会重启FSStudio）
        /// </summary>
        /// <returns></returns>
        public static bool IsRunningAsAdmin()
        {
            // Checks the Administrator role of the current Windows identity; under UAC a
            // non-elevated process gets false even on an administrator account.
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            if (principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 以管理员权限重启FS测试程序（也会重启FSStudio）
        /// </summary>
        public static bool isRestartFailed = false;
        /// <summary>
        /// Starts a new instance of the entry assembly and exits this one with code 0; with isAdmin
        /// it goes through the shell with the runas verb to request elevation. If starting fails,
        /// for example when the elevation prompt is declined, this process keeps running and
        /// isRestartFailed is set to true for the caller to read.
        /// </summary>
        public static void RestartAsAdmin(bool isAdmin)
        {
            isRestartFailed = false;
            ProcessStartInfo startInfo = new ProcessStartInfo();
            //设置程序执行目录
            startInfo.WorkingDirectory = Environment.CurrentDirectory;
            //设置运行文件
            startInfo.FileName = System.Reflection.Assembly.GetEntryAssembly().CodeBase;  //这样可以直接获得exe文件
            if (isAdmin)
            {
                //设置启动动作,确保以管理员身份运行
                startInfo.UseShellExecute = true;
                startInfo.Verb = "runas";
            }
            try
            {
                isRestartFailed = false;
                Process.Start(startInfo);
                // This instance ends only after Process.Start has returned, so it does not quit
                // without having launched a replacement.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                isRestartFailed = true;
                LoggingService.Error("无法以管理员身份启动应用程序===>" + ex.ToString());
            }
        }
        #endregion

        #region 判断安装目录是否为C盘路径
        public static bool IsRootDirectoryC()
        {
            bool isFlag = false;
            string currRootDir = PathManager.ApplicationRootDirectory;
            // Case-insensitive prefix test on the application root, so "C:\Program Files\..." is
            // true and a null or empty root is false.
            if (!string.IsNullOrEmpty(currRootDir) && currRootDir.ToLower().StartsWith("c:\\"))
            {
                isFlag = true;
            }
            return isFlag;
        }
        #endregion
    }

    /// <summary>
    /// 补丁服务的帮助类
    /// </summary>
    public class PatchServiceHelper
    {
        #region 写入更新信息和备份信息
        /// <summary>
        /// 写入更新信息
        /// </summary>
        /// <param name="message"></param>
        public static void WriteFSUpdateState(string message)
        {
            // Overwrites FSUpdateInfo.txt in the same roaming folder GetRomingPath returns; the
            // folder is not created here, so when it is missing the error is logged and nothing is
            // written.
            try
            {
                string roamingPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FsConstants.CompanyName + "\\" + FsConstants.ProductName + "2");
                string updateInfo = Path.Combine(roamingPath, "FSUpdateInfo.txt");
                File.WriteAllText(updateInfo, message);
            }
            catch (Exception ex)
            {
                LoggingService.Error("SendMessage Exception===>" + ex.Message);
            }
        }

        /// <summary>
        /// 写入备份信息
        /// </summary>
        /// <param name="message"></param>
        public static void WriteFSUpdateBackupState(string message)
        {
            // Same as above but for FSUpdateBackupInfo.txt, a separate file so update and backup
            // states do not overwrite each other.
            try
            {
                string roamingPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FsConstants.CompanyName + "\\" + FsConstants.ProductName + "2");
                string updateBackupInfo = Path.Combine(roamingPath, "FSUpdateBackupInfo.txt");
                File.WriteAllText(updateBackupInfo, message);
            }
            catch (Exception ex)
            {
                LoggingService.Error("SendMessage Exception===>" + ex.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// 是否备份缓存
    /// </summary>
    public class FSBackupingCache
    {
        /// <summary>
        /// A plain flag with no logic of its own.
        /// </summary>
        public bool IsBackuping { get; set; }
    }
    /// <summary>
    /// Row of the serialized baseline and of the firmware lists. Version depends on the source:
    /// GetAllFirmware and GetVersion store the actual version, while GetExeFirmware stores null
    /// when unchanged. MD5 is null when hashing failed.
    /// </summary>
    public class FirmwareInfo
    {
        /// <summary>
        /// 运行环境
        /// </summary>
        public EnumRuntime Runtime { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 文件的MD5
        /// </summary>
        public string MD5 { get; set; }
        /// <summary>
        /// 原始版本
        /// </summary>
        public string OriginalVersion { get; set; }
    }

    /// <summary>
    /// Describes a patch package: its version, the lowest application version it applies to, and
    /// one entry per file with relative path, MD5 and operation.
    /// </summary>
    public class PatchData
    {
        /// <summary>
        /// 补丁版本
        /// </summary>
        public string PatchVersion { get; set; }
        /// <summary>
        /// fs最小版本
        /// </summary>
        public string FSMinVersion { get; set; }
        /// <summary>
        /// 补丁文件详情
        /// </summary>
        public BaseModelInfo[] FileDetail { get; set; }
    }

    /// <summary>
    /// 补丁每个文件的详细信息
    /// </summary>
    public class BaseModelInfo
    {
        /// <summary>
        /// 相对路径
        /// </summary>
        [XmlElement(ElementName = "File")]
        public string RelateFilePath { get; set; }

        /// <summary>
        /// MD5判定
        /// </summary>
        [XmlElement(ElementName = "MD5")]
        public string MD5 { get; set; }

        /// <summary>
        /// 操作枚举值
        /// </summary>
        [XmlElement(ElementName = "Oper")]
        public string Oper { get; set; }
    }
    /// <summary>
    /// 补丁升级记录
    /// </summary>
    public class PatchUpgradeRecord
    {
        /// <summary>
        /// Starts as an empty list so a new record can take entries without a null check.
        /// </summary>
        private List<TimeAndVersion> _UpdateFileDetail = new List<TimeAndVersion>();

        /// <summary>
        /// 原文件md5
        /// </summary>
        public string OriginalFileMd5 { get; set; }
        /// <summary>
        /// 现在的补丁版本
        /// </summary>
        public string NowPatchVersion { get; set; }
        /// <summary>
        /// 修改的文件名
        /// </summary>
        public string UpdateFileName { get; set; }
        /// <summary>
        /// One entry per update applied to this file, with time, resulting MD5 and versions.
        /// </summary>
        public List<TimeAndVersion> UpdateFileDetail
        {
            get
            {
                return _UpdateFileDetail;
            }

            set
            {
                _UpdateFileDetail = value;
            }
        }


    }

    /// <summary>
    /// One history entry of a PatchUpgradeRecord; every field is kept as a string as stored in the
    /// XML.
    /// </summary>
    public class TimeAndVersion
    {
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime { get; set; }
        /// <summary>
        /// 升级后文件md5
        /// </summary>
        public string UpdateMd5 { get; set; }
        /// <summary>
        /// 补丁包版本号
        /// </summary>
        public string PatchVersion { get; set; }
        /// <summary>
        /// FS版本号
        /// </summary>
        public string FSVersion { get; set; }
        /// <summary>
        /// 操作（增加文件、更新文件）
        /// </summary>
        public string Operation { get; set; }
    }

    #region 转换器
    /// <summary>
    /// Collapses a bound element whose string is null or empty and shows it otherwise; a non-string
    /// value fails the cast. Works one way only, since ConvertBack throws.
    /// </summary>
    class NullStringToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.IsNullOrEmpty((string)value) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion
}
