/*
 * Prepares the cloud download screen's data: the supported product ID and package rule, the list
 * of selected modules, password verification requests for optional boxes, and an MD5-tagged tree
 * of a folder's files. InitState sets SupportPID and PackageRule from fpgInfo, and
 * ClearMismatchedSelection and MatchesCurrentPid then compare boxes and XML entries against that
 * ID. BuildFolderTree fills the shared boxNameMap as it walks the disk, mapping file content
 * hashes to full paths. The static helpers near the end take and return object and cast inside, so
 * a wrong argument type throws InvalidCastException at the call.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows;
using System.Xml.Linq;
using Caliburn.Micro;
using Torvoto.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

#endregion

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Caliburn.Micro.Screen
    {

        /// <summary>
        /// Runs once per type before first use, resetting the cached config and building the
        /// default config path as the base directory joined with the name 7za.exe.
        /// </summary>
        static CloudDownloadViewModel()
        {
            cachedConfig = null;
            defaultConfigName = Path.Combine((string)(Torvoto.PathName)GetBaseDirectory(), "7za.exe");
            isInitialized = true;
        }

        private void InitState()
        {
            // A cancelled state ignores fpgInfo and falls back to the default PID and the
            // same-model rule.
            if (isCancelled)
            {
                SupportPID = defaultSupportPid;
                PackageRule = PackageRule.OnlySameModel;
            }
            else
            {
                // Without fpgInfo the PID becomes 0, which ClearMismatchedSelection treats as no
                // PID filter.
                SupportPID = fpgInfo != null ? GetFpgPid(fpgInfo) : 0;
                PackageRule = fpgInfo != null ? (PackageRule)(int)GetFpgPackageRule(fpgInfo) : PackageRule.OnlySameModel;
            }
            // Runs only after both SupportPID and PackageRule have been assigned.
            ResetBoxes();
        }

        private void PopulateModules(FenviDor.HMIWizard.Configurations.HMIConfig configXml)
        {
            string oemName = (string)GetOemName(GetProductInformation());

            // OEM names 305 and 306 get only the bare AppType and, through the early return below,
            // no sub-CPU entries.
            if (oemName == "305" || oemName == "306")
            {
                SearchModel.Modules.Add(new SelectedModule { Content = configXml.AppType });
            }
            else
            {
                string subType = (string)GetHmiConfigSubType(configXml);
                // AppType "A" with sub-type "B" gives "A/B"; an empty or null sub-type gives just
                // "A".
                SearchModel.Modules.Add(new SelectedModule { Content = configXml.AppType + (string.IsNullOrEmpty(subType) ? "" : "/" + subType) });
            }

            if (oemName == "305" || oemName == "306")
            {
                return;
            }

            // Adds one module per sub-CPU, in collection order; an unresolved sub-CPU still adds
            // an entry with empty content.
            if (configXml.SubCPUs != null && configXml.SubCPUs.Count() > 0)
            {
                foreach (var subCpu in configXml.SubCPUs)
                {
                    SearchModel.Modules.Add(new SelectedModule { Content = ResolveSubCpuHwid(subCpu.SubID) });
                }
            }
        }

        private string ResolveSubCpuHwid(int subCpuId)
        {
            string hwid = string.Empty;
            if (configDocument == null)
            {
                return hwid;
            }
            // Takes the first HWID element whose ID attribute equals the sub-CPU ID; int.Parse
            // throws if any element checked before a match has a non-numeric ID, and a missing ID
            // attribute makes .Value throw.
            XElement element = configDocument.Elements("HWID").Where(x => int.Parse(x.Attribute("ID").Value) == subCpuId).FirstOrDefault();
            if (element != null)
            {
                hwid = (string)GetHwIndexName(LoadHwIndexConfig(element));
            }
            return hwid;
        }

        private void ClearMismatchedSelection(OptionalBoxInfo box)
        {
            // Only ever deselects a box, and only when a PID filter is active (non-zero) and the
            // box's product ID differs from it.
            if (SupportPID != 0 && IsOptionalBoxSelected(box) && GetBoxHmiProductId(GetOptionalBox(box)) != SupportPID)
            {
                SetOptionalBoxSelected(box, false);
            }
        }

        private ServerPasswordVerifyDto CreateVerifyDto(OptionalBoxInfo box)
        {
            ServerPasswordVerifyDto dto = new ServerPasswordVerifyDto();
            // The password is sent as an uppercase MD5 hex digest rather than as plain text.
            dto.Password = ToHexString((string)GetOptionalBoxPassword(box));
            SetVerifySerialNumber(dto, GetFboxSerialNumber(GetOptionalBox(box)));
            return dto;
        }

        private bool MatchesCurrentPid(XElement element)
        {
            // Matches either on the element's own ID or on the SubID of its first SubCpu entry;
            // the && binds tighter than ||, so the SubCpus check only guards the second test.
            return int.Parse(element.Attribute("ID").Value) == GetFpgPid(fpgInfo)
                || element.Element("SubCpus") != null && int.Parse(element.Element("SubCpus").Element("SubCpu").Attribute("SubID").Value) == GetFpgPid(fpgInfo);
        }

        private string ToHexString(string Text)
        {
            // Empty or null text yields an empty string instead of the digest of empty input.
            if (string.IsNullOrEmpty(Text))
            {
                return string.Empty;
            }
            string source = string.Empty;
            // Each byte becomes two uppercase hex digits, so a byte 0x0a gives "0A" and the full
            // digest is 32 characters.
            source = MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(Text)).Aggregate(source, (string current, byte b) => current + Convert.ToString(b, 16).PadLeft(2, "0"[0]).ToUpper());
            return source;
        }

        #region 处理文件夹包数据

        /// <summary>
        /// 递归方式扫描Bin文件夹，并输出相关信息（包含子目录）
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private FolderDescriptorModel BuildFolderTree(string folderName, string path)
        {
            FolderDescriptorModel model;

            model = new FolderDescriptorModel();
            model.Name = folderName;
            model.FileDescriptors = new List<FileDescriptorModel>();
            model.SubFoders = new List<FolderDescriptorModel>();

            FileInfo[] Files = (new DirectoryInfo(path)).GetFiles();
            for (int i = 0; i < Files.Length; i++)
            {
                FileInfo item = Files[i];
                // Every file is hashed before its descriptor is added, so a hashing failure aborts
                // the whole walk.
                string md5 = this.ComputeFileMd5(item.FullName);
                {
                    FileDescriptorModel content = new FileDescriptorModel();
                    content.Name = item.Name;
                    content.Md5 = md5;
                    model.FileDescriptors.Add(content);
                }
                // Files with identical content share one key; the first path found keeps the
                // entry, while every file still gets its own descriptor.
                if (this.boxNameMap.ContainsKey(md5))
                {
                    continue;
                }
                this.boxNameMap.Add(md5, item.FullName);
            }
            DirectoryInfo[] DirectoriesInfo = (new DirectoryInfo(path)).GetDirectories("*", SearchOption.TopDirectoryOnly);
            for (int j = 0; j < DirectoriesInfo.Length; j++)
            {
                DirectoryInfo directory = DirectoriesInfo[j];
                // Recurses depth-first, so a deep folder structure gives a matching call depth.
                model.SubFoders.Add(this.BuildFolderTree(directory.Name, directory.FullName));
            }
            // The rename happens after the children are built and only changes this node's name,
            // so the tree reports a backup folder as Bin.
            if (model.Name == "Bin_Backup")
            {
                model.Name = "Bin";
            }
            return model;
        }

        private string ComputeFileMd5(string filePath)
        {
            try
            {
                // Reads through a 100000-byte buffer instead of loading the file at once.
                using (Stream fileStream = new BufferedStream(File.OpenRead(filePath), 100000))
                {

                    // Yields the digest as 32 uppercase hex characters with the dashes of
                    // BitConverter removed.
                    return BitConverter.ToString(new MD5CryptoServiceProvider().ComputeHash(fileStream)).Replace("-", string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing or locked file, is rethrown as a plain
                // Exception carrying only the original message.
                throw new Exception("GetMD5HashFromFile() fail,error:"+ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Both casts compare string values, not references; two nulls are equal and a non-string
        /// argument throws.
        /// </summary>
        internal static bool StringEquals2(object left, object right)
        {
            return (string)left == (string)right;
        }

        /// <summary>
        /// Gives the same result as StringEquals2 through string.Equals.
        /// </summary>
        internal static bool StringsEqual(object left, object right)
        {
            return string.Equals((string)left, (string)right);
        }

        internal static object GetStringParser()
        {
            return FenviDor.Fs.StringParser;
        }

        internal static object ParseString(object parser, object text)
        {
            return ((IStringParser)parser).Parse((string)text);
        }

        internal static object GetProjectService()
        {
            return HmiServices.ProjectService;
        }

        internal static object GetCurrentProject(object projectService)
        {
            return ((IHmiProjectService)projectService).CurrentProject;
        }

        internal static void SetDisplayName(object screen, object displayName)
        {
            ((Caliburn.Micro.Screen)screen).DisplayName = (string)displayName;
        }

        internal static object GetProjectInformation(object project)
        {
            return ((IHmiProject)project).ProjectInformation;
        }

        internal static object GetProjectName(object projectInformation)
        {
            return ((IHmiProjectInformation)projectInformation).Name;
        }

        /// <summary>
        /// Returns local time, not UTC.
        /// </summary>
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal static object GetResourceAssembly()
        {
            return System.Windows.Application.ResourceAssembly;
        }

        internal static object GetAssemblyName(object assembly)
        {
            return ((Assembly)assembly).GetName();
        }

        internal static object GetAssemblyVersion(object assemblyName)
        {
            return ((AssemblyName)assemblyName).Version;
        }

        internal static object GetProjectDirectory(object projectInformation)
        {
            return ((IHmiProjectInformation)projectInformation).ProjectDirectory;
        }

        /// <summary>
        /// Uses PathName's explicit conversion to string.
        /// </summary>
        internal static object GetPathString(object pathName)
        {
            return (string)(Torvoto.PathName)pathName;
        }

        internal static object CombinePaths(object path1, object path2)
        {
            return Path.Combine((string)path1, (string)path2);
        }

        internal static object GetCurrentAppDomain()
        {
            return AppDomain.CurrentDomain;
        }

        internal static object GetBaseDirectory(object appDomain)
        {
            return ((AppDomain)appDomain).BaseDirectory;
        }

        internal static object LoadXElement(object path)
        {
            // Reads and parses the whole XML file at the given path at once, so a missing file or
            // malformed XML throws here.
            return XElement.Load((string)path);
        }

        internal static object GetHmiConfigInstance()
        {
            return FenviDor.HMIWizard.Configurations.HMIConfigCollection.Instance;
        }

        internal static void SetModuleContent(object module, object content)
        {
            ((SelectedModule)module).Content = (string)content;
        }

        internal static object GetServices(object project)
        {
            return ((IHmiProject)project).Services;
        }

        internal static object GetDeviceService(object services)
        {
            return ((FsServiceContainer)services).DeviceService;
        }

        internal static object GetLocalDevice3(object deviceService)
        {
            // Takes the local device from the device service reached through GetServices and
            // GetDeviceService.
            return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
        }
    }


}
