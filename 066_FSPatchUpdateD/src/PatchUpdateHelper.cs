/*
 * Static helpers for a patch service: locating its per-product data folder, hashing files, saving
 * and loading the upgrade record list, copying patch folders over the install, deleting leftovers,
 * and writing logs and state files. GetRomingPath is the hub; it reads a folder path from a text
 * file in the Windows directory, caches it in LocalRoamingPath, and most file paths here are built
 * from its result. Two static dictionaries carry state between calls: CheckBackupFileIntegrity
 * fills CheckFileNo, which RemoveBackupFileAndDir later consumes and clears, and PatchNoFoundList
 * is drained by RemoveNoFoundFileAndDir.
 */
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace FSPatchUpdateD
{
    public class PatchUpdateHelper
    {

        public static readonly string CompanyName = "Torvoto";
        /// <summary>
        /// Also forms the data folder name with a literal "2" suffix, so a ProductName of "Foo"
        /// gives the folder "Foo2".
        /// </summary>
        public static readonly string ProductName = ConfigurationManager.AppSettings["ProductName"] ?? "FStudio-Development";

        /// <summary>
        /// Filled by GetRomingPath on its first successful read; while it stays empty, every call
        /// reads the text file again.
        /// </summary>
        public static string LocalRoamingPath = string.Empty;
        /// <summary>
        /// 获得应用程序根目录
        /// The parent of the exe's folder (the base folder ends with a separator on Windows, not
        /// under mono-service).
        /// </summary>
        public static readonly string ApplicationRootDirectory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/')).FullName;


        /// <summary>
        /// Maps a path to its kind: the value "File" marks a file, and RemoveNoFoundFileAndDir
        /// treats any other value as a directory.
        /// </summary>
        public static Dictionary<string, string> PatchNoFoundList = new Dictionary<string, string>();

        /// <summary>
        /// 检查backup目录中的文件是否存在
        /// </summary>
        public static Dictionary<string, string> CheckFileNo = new Dictionary<string, string>();

        /// <summary>
        /// 获得文件所在目录
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <returns></returns>
        public static string GetParentPath(string directoryPath)
        {
            try
            {
                // Returns null both for a root such as C:\ and for a path DirectoryInfo rejects,
                // so callers cannot tell these apart.
                DirectoryInfo info = new DirectoryInfo(directoryPath);
                if (info.Parent != null)
                {
                    return info.Parent.FullName;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获得文件的MD5值
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMD5(string filePath)
        {
            try
            {
                using (var md5 = MD5.Create())
                {
                    using (var stream = File.OpenRead(filePath))
                    {
                        var hash = md5.ComputeHash(stream);
                        // Yields 32 uppercase hex characters without separators; bytes 0A FF
                        // become "0A-FF" from BitConverter and then "0AFF".
                        // CheckBackupFileIntegrity compares stored hashes with this exact format
                        // using a case-sensitive check.
                        return BitConverter.ToString(hash).Replace("-", "").ToUpperInvariant();
                    }
                }
            }
            catch (Exception e)
            {
                PatchUpdateHelper.WriteLog("FirmwareHelper GetMD5===>" + e.ToString());
                // With a null result, a caller that compares hashes sees a mismatch rather than an
                // exception.
                return null;
            }
        }

        /// <summary>
        /// 序列化还原点记录
        /// </summary>
        /// <param name="upgradeRecords"></param>
        public static void SerializeRecordInfo(List<PatchUpgradeRecord> upgradeRecords)
        {
            try
            {
                // DeserializationRecordInfo reads the same path; the folder is created here
                // because GetRomingPath does not create it.
                string unPackDirectory = Path.Combine(PatchUpdateHelper.GetRomingPath(),"PatchBackup");
                string localPatchVersionFilePath = Path.Combine(unPackDirectory, "RecordPatchVersion.xml");
                if (!Directory.Exists(unPackDirectory))
                {
                    Directory.CreateDirectory(unPackDirectory);
                }
                XmlSerializer xs = new XmlSerializer(typeof(List<PatchUpgradeRecord>));
                // Overwrites the earlier record file with the list passed in, so callers must pass
                // every record they want kept.
                using (StreamWriter sw = new StreamWriter(Path.Combine(unPackDirectory, "RecordPatchVersion.xml")))
                {
                    xs.Serialize(sw, upgradeRecords);
                }
            }
            catch (Exception e)
            {
                PatchUpdateHelper.WriteLog("SerializePatchInfo===>" + e.ToString());
            }
        }

        /// <summary>
        /// 反序列化还原点记录
        /// </summary>
        /// <returns></returns>
        public static List<PatchUpgradeRecord> DeserializationRecordInfo()
        {
            try
            {
                var directory = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");
                var filePath = Path.Combine(directory, "RecordPatchVersion.xml");
                // A missing folder or file yields an empty list, while a read or XML error yields
                // null; CheckBackupFileIntegrity treats both as nothing to check.
                if (Directory.Exists(directory) && File.Exists(filePath))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(List<PatchUpgradeRecord>));
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        return (List<PatchUpgradeRecord>)xs.Deserialize(sr);
                    }
                }
                return new List<PatchUpgradeRecord>();
            }
            catch (Exception e)
            {
                PatchUpdateHelper.WriteLog("DeserializationRecordInfo===>" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 返回漫游目录下的产品目录，默认返回Windows目录下的产品目录
        /// </summary>
        /// <returns></returns>
        public static string GetRomingPath()
        {
            try
            {
                // The file sits in the Windows directory, %SystemRoot%; only
                // trailing line breaks are trimmed, not spaces.
                if (string.IsNullOrEmpty(LocalRoamingPath))
                {
                    //获得漫游目录名称
                    LocalRoamingPath = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "PathRoaming.txt"));
                    if(LocalRoamingPath.Contains("\r")|| LocalRoamingPath.Contains("\n"))
                        LocalRoamingPath = LocalRoamingPath.TrimEnd('\r', '\n'); //获取目录末尾去掉\r和\n
                }
                // A path read as D:\Data gives D:\Data\<CompanyName>\<ProductName>2; if that
                // folder is missing, the same subpath under the Windows directory is returned
                // without checking that it exists.
                var rootPath = Path.Combine(LocalRoamingPath, CompanyName, ProductName + "2");
                if (!Directory.Exists(rootPath))
                {
                    rootPath = Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), CompanyName, ProductName + "2");
                }
                return rootPath;
            }
            catch 
            {
                //返回windows目录
                return Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), CompanyName, ProductName + "2");
            }
        }

        /// <summary>
        /// 替换文件差异
        /// </summary>
        /// <param name="replacePath"></param>
        /// <param name="targetDir"></param>
        /// <param name="isRecovery"></param>
        /// <returns></returns>
        public static bool ReplacePatchFile(string replacePath, string targetDir,bool isRecovery=false)
        {
            // Copies the tree under replacePath into targetDir recursively, overwriting existing
            // files, and returns false on the first failure.
            try
            {
                var sourceDir = replacePath;
                // Get information about the source directory
                var dir = new DirectoryInfo(sourceDir);
                // Get the subdirectories for the specified directory.
                var dirs = dir.GetDirectories();
                if (!dir.Exists)
                {
                    PatchUpdateHelper.WriteLog("Source directory does not exist or could not be found: " + sourceDir);
                    return false;
                }
                // If the destination directory doesn't exist, create it.
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }
                // Get the files in the directory and copy them to the new location.
                var files = dir.GetFiles();
                foreach (var file in files)
                {
                    var temppath = Path.Combine(targetDir, file.Name);
                    // These are substring checks, so any file whose name contains one of the four
                    // strings is left out, including RecordPatchVersion.xml and a name such as
                    // PatchData.dat.old.
                    if (!file.Name.Contains("PatchData.dat")&& !file.Name.Contains("RecordPatchVersion.xml")&&
                        !file.Name.Contains("zhLog.xml")&& !file.Name.Contains("enLog.xml"))
                        file.CopyTo(temppath, true);
                }
                foreach (var subdir in dirs)
                {
                    var temppath = Path.Combine(targetDir, subdir.Name);
                    // Subfolders whose names contain "Log", such as Logs or ChangeLog, are skipped
                    // with all their contents; a failed nested copy stops the walk and leaves the
                    // files already copied in place.
                    if(!subdir.Name.Contains("Log") && !ReplacePatchFile(subdir.FullName, temppath))
                        return false;
                }
                return true;
            }
            catch (Exception e)
            {
                PatchUpdateHelper.WriteLog("ReplacePatchFile===>" + e.ToString());
                return false;
            }          
        }

        /// <summary>
        /// 删除补丁操作过程中产生的记录文件或记录文件夹
        /// </summary>
        public static void RemoveNoFoundFileAndDir()
        {
            // Entries already gone are ignored, but a delete that throws leaves this method before
            // the list is cleared.
            foreach (var keyValue in PatchNoFoundList)
            {
                if (keyValue.Value == "File")
                {
                    if (File.Exists(keyValue.Key))
                    {
                        File.Delete(keyValue.Key);
                    }
                }
                else
                {
                    if (Directory.Exists(keyValue.Key))
                    {
                        Directory.Delete(keyValue.Key, true);
                    }
                }
            }
            PatchNoFoundList.Clear();
        }

        public static void RemoveBackupFileAndDir()
        {
            // Deletes each queued file, then removes its folder only if that folder is now empty.
            // Only that one level is checked, so emptied grandparent folders stay.
            foreach (var keyValue in CheckFileNo)
            {
                if (keyValue.Value == "File")
                {
                    if (File.Exists(keyValue.Key))
                    {
                        File.Delete(keyValue.Key);
                    }
                    //是否是空目录
                    var Dic = Path.GetDirectoryName(keyValue.Key);
                    if (Directory.Exists(Dic) && IsNullDirectory(Dic))
                    {
                        Directory.Delete(Dic, true);
                    }

                }
                else
                {
                    if (Directory.Exists(keyValue.Key))
                    {
                        Directory.Delete(keyValue.Key, true);
                    }
                }
            }
            CheckFileNo.Clear();
        }
        /// <summary>
        /// 判断是否是空文件夹
        /// </summary>
        /// <param name="DirPath"></param>
        /// <returns></returns>
        public static bool IsNullDirectory(string DirPath)
        {
            DirectoryInfo finfo = new DirectoryInfo(DirPath);
            // Counts files and subfolders alike, so a folder that holds only an empty subfolder is
            // not empty; throws if DirPath does not exist.
            return finfo.GetFileSystemInfos().Length == 0;
        }


        public static bool EqualPatchVersions(string oldV,string newV)
        {
            bool isOk = false;
            if (!string.IsNullOrEmpty(oldV) && !string.IsNullOrEmpty(newV))
            {
                Version oldversion = new Version(oldV);
                Version newversion = new Version(newV);
                var oldVersion = oldversion.ToString(3);
                var newVersion = newversion.ToString(3);
                int result = string.Compare(oldVersion, newVersion);
                if (result == 0)
                {
                    isOk = true;
                }
                else
                {
                    isOk = false;
                }
            }
            return isOk;
        }
        public static bool EqualPatchLogVersions(string oldV, string newV)
        {
            // Starts as true, so a null or empty argument counts as newer. Otherwise the result is
            // true only when newV is strictly greater: "2.8.1" against "2.8.2" gives true, and
            // equal versions give false.
            bool isOk = true;
            if (!string.IsNullOrEmpty(oldV) && !string.IsNullOrEmpty(newV))
            {
                Version oldversion = new Version(oldV);
                Version newversion = new Version(newV);
                if (oldversion < newversion)
                {
                    isOk = true;
                }
                else
                {
                    isOk = false;
                }
            }
            return isOk;
        }
        /// <summary>
        /// Returns false as soon as a backed-up file's MD5 differs from its recorded
        /// OriginalFileMd5; records without a stored hash skip that check. A missing backup entry
        /// that is not a folder queues the matching path under ApplicationRootDirectory into
        /// CheckFileNo. The result is true otherwise, also when the record list is empty or
        /// unreadable.
        /// </summary>
        public static bool CheckBackupFileIntegrity(string backupDicPath)
        {
            var   flag = true;
            CheckFileNo.Clear();
            var recordList = PatchUpdateHelper.DeserializationRecordInfo();
            if (recordList != null && recordList.Count > 0)
            {
                foreach (var record in recordList)
                {
                    //检查backup目录中的文件是否存在
                    var originalFileName = Path.Combine(backupDicPath, record.UpdateFileName);
                    //检查还原目录文件是否存在
                    var updateFileName= Path.Combine(PatchUpdateHelper.ApplicationRootDirectory, record.UpdateFileName);
                    if (File.Exists(originalFileName))
                    {
                        var md5 = PatchUpdateHelper.GetMD5(originalFileName);
                        if(record.OriginalFileMd5!=null&& record.OriginalFileMd5!= md5)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!Directory.Exists(originalFileName))
                        {
                            // Dictionary.Add throws on a repeated key, so this guard covers
                            // records that share an UpdateFileName.
                            if(!CheckFileNo.ContainsKey(updateFileName))
                            CheckFileNo.Add(updateFileName, "File");
                        }                      
                    }
                }
            }
            return flag;
        }
        public static void DeleteDicDecompression(string decPath)
        {
            try
            {
                // The catch makes one more attempt outside any handler, so a second failure
                // reaches the caller.
                if(Directory.Exists(decPath))
                Directory.Delete(decPath, true);
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("DeleteDicDecompression Exception===>" + ex.Message);
                if (Directory.Exists(decPath))
                    Directory.Delete(decPath, true);
            }
        }

        /// <summary>
        /// 检查网络是否可用
        /// </summary>
        /// <returns></returns>
        public static bool IsiNetworkAvailable()
        {
            var isConn = false;
            try
            {
                // The probe to a fixed host on port 80 runs only when the OS reports no usable
                // interface; otherwise the method returns true without any connection.
                isConn = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
                if (!isConn)
                {

                    using (var conn = new System.Net.Sockets.TcpClient("www.baidu.com", 80))
                    {
                        isConn = true;
                    }
                }
            }
            catch
            {
                isConn = false;
            }
            return isConn;
        }

        /// <summary>
        /// 写入状态到json
        /// </summary>
        /// <param name="isBackup"></param>
        public static void IsBackupRecodeJson(bool isBackup)
        {
            // Replaces IsBackupJson.json in the data folder with {"IsBackuping":true} or false;
            // with no catch here, I/O errors reach the caller.
            var iniPath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "IsBackupJson.json");
            var cache = new FSBackupingCache()
            {
                IsBackuping = isBackup
            };
            File.WriteAllText(iniPath, JsonConvert.SerializeObject(cache));
        }

        /// <summary>
        /// 记录日志到C:\ProgramData\Torvoto\FStudio-Development2\logService.txt
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteLog(string msg)
        {
            try
            {
                string logMsg = string.Format("{0} :日志信息:{1}", DateTime.Now, msg) + Environment.NewLine;
                // If the data folder is missing or not writable, AppendAllText throws, and the
                // message with the exception text appended goes to WriteLogEx.
                File.AppendAllText(Path.Combine(PatchUpdateHelper.GetRomingPath(), "logService.txt"), logMsg);
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLogEx(msg + ex.Message);
            }
        }
        /// <summary>
        /// 记录日志到C:\windows\logService.txt
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteLogEx(string msg)
        {
            try
            {
                string logMsg = string.Format("{0} :日志记录异常信息:{1}", DateTime.Now, msg) + Environment.NewLine;
                // Errors here are swallowed, so a message can be lost without a trace.
                File.AppendAllText(Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "logService.txt"), logMsg);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the text of FSUpdateInfo.txt, or an empty string when it is absent or
        /// unreadable, so an empty result does not tell these cases apart.
        /// </summary>
        public static string GetFsIsUpdateInfo()
        {
            try
            {
                var filePath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "FSUpdateInfo.txt");
                if (File.Exists(filePath))
                {
                    return File.ReadAllText(filePath);
                }
                return string.Empty;
            }
            catch(Exception ex)
            {
                PatchUpdateHelper.WriteLog("GetFsIsUpdateInfo===>"+ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads back what WriteFSUpdateBackupState last wrote and uses the same empty-string rule.
        /// </summary>
        public static string GetFsIsUpdateBackupInfo()
        {
            try
            {
                var filePath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "FSUpdateBackupInfo.txt");
                if (File.Exists(filePath))
                {
                    return File.ReadAllText(filePath);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("GetFsIsUpdateInfo===>" + ex.Message);
                return string.Empty;
            }
        }

        public static void WriteFSUpdateBackupState(string message)
        {
            try
            {
                // Replaces the whole file; a failed write is only logged, so
                // GetFsIsUpdateBackupInfo keeps returning the earlier state.
                File.WriteAllText(Path.Combine(PatchUpdateHelper.GetRomingPath(), "FSUpdateBackupInfo.txt"), message);
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("GetFsIsUpdateInfo===>" + ex.Message);
            }
        }

    }
}
