/*
 * Builds the cloud-download screen's data: it checks a server snapshot against its MD5s and CRCs
 * before returning the files, and hashes passwords and local files with MD5. It walks folders
 * recursively into descriptor trees, recording each file's hash and path in the shared
 * downloadMap. It also sets the package PID and rule from the project's FPG info, lists the
 * modules and sub-CPU HWIDs to show, and deselects option boxes whose product ID differs from the
 * supported PID. The small static helpers at the end wrap casts, services and framework calls so
 * other members can chain them on untyped objects.
 */
using Caliburn.Micro;
using Torvoto;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        static CloudDownloadViewModel()
        {
            // The archiver path is resolved against the application base directory, so it does not
            // depend on the current working directory.
            defaultDownloadPath = (string)CombinePath((string)ToPathString(GetBaseDirectory()), "7za.exe");
            cachedConfigDocument = null;
            // The settings flag starts as true while the config document cache starts empty.
            hasLoadedSettings = true;
        }

        /// <summary>
        /// Returns an untyped result: the server's check result when no download should follow,
        /// otherwise a ServerSnapshotDto built from the returned download data.
        /// </summary>
        private async Task<object> DownloadSnapshotAsync(ServerDownloadSnapshotDto downloadSnapshot)
        {
            var dto = downloadSnapshot;
            AuthHelper helper = new AuthHelper();
            // The server compares these hashes with its own, together with the box data, to decide
            // whether a fresh download is needed.
            var check_result = await helper.DownFileAuthCheck(new DownSnapshotByMd5Dto<ServerSnapshotMd5ModelDto>()
            {
                Md5s = new ServerSnapshotMd5ModelDto()
                {
                    DownWizardMd5 = dto.md5.DownSettingMd5,
                    DownLoadTreeMd5 = dto.md5.DownLoadTreeMd5,
                    BinCRC = dto.md5.BinCRC,
                    MacroCRC = dto.md5.MacroCRC,
                    WizardMD5 = dto.md5.WizardMD5,
                    SettingMD5 = dto.md5.SettingMD5,
                    DowntreeMd5 = dto.md5.DowntreeMd5,
                },
                BoxDataCheckDto = dto.BoxData
            });
            if (!check_result.NextDownLoad)
            {
                // The caller gets the check result itself here, so it must test the returned type.
                return check_result;
            }

            // This line is only reached when NextDownLoad is true, so the snapshot fields come
            // from the server's resultDownLoad and not from the input.
            dto = check_result.NextDownLoad == false ? dto : check_result.resultDownLoad;
            var snapshot = new ServerSnapshotDto()
            {
                BinFile = dto.BinFile,
                MacroFile = dto.MacroFile,
                Snap = dto.Snap,
                BoxData = dto.BoxData,
            };
            return snapshot;
        }

        private string ComputeStringHash(string text)
        {
            // Empty input gives an empty string rather than the hash of zero bytes.
            if (IsEmptyText(text))
            {
                return string.Empty;
            }
            string seed = string.Empty;
            // Hashes the UTF-8 bytes with MD5, then folds each byte into hex text starting from an
            // empty seed. The 16 hash bytes give 32 hex characters.
            return ((IEnumerable<byte>)ComputeHashOfBytes(CreateMd5Hasher(), EncodeTextToBytes(GetUtf8Encoding(), text))).Aggregate(seed, DelegateCache.Instance.AppendHexByte);
        }

        /// <summary>
        /// Recursive: one descriptor per directory, with file entries and one child descriptor per
        /// subdirectory. Every file hashed along the way is also recorded in downloadMap.
        /// </summary>
        private FolderDescriptorModel BuildFolderDescriptor(string foldername, string path)
        {
            FolderDescriptorModel Folder = new FolderDescriptorModel();
            Folder.FolderName = foldername;
            Folder.FileDescriptors = new List<FileDescriptorModel>();
            Folder.SubFoders = new List<FolderDescriptorModel>();
            FileInfo[] Filebj = (FileInfo[])ListFiles(new DirectoryInfo(path));
            for (int index = 0; index < Filebj.Length; index++)
            {
                FileInfo file = Filebj[index];
                string md5 = ComputeFileMd5((string)ReadFullPath(file));
                FileDescriptorModel tempModel = new FileDescriptorModel();
                WriteFileName(tempModel, ReadEntryName(file));
                WriteFileMd5(tempModel, md5);
                Folder.FileDescriptors.Add(tempModel);
                // The map is keyed by content hash, so when two files have the same contents, the
                // first path visited is kept and later ones are skipped.
                if (!downloadMap.ContainsKey(md5))
                {
                    downloadMap.Add(md5, (string)ReadFullPath(file));
                }
            }

            // Only direct children are listed here; deeper levels are reached through the
            // recursive call.
            DirectoryInfo[] SubDir = new DirectoryInfo(path).GetDirectories("*", SearchOption.TopDirectoryOnly);
            for (int index = 0; index < SubDir.Length; index++)
            {
                DirectoryInfo subDirectory = SubDir[index];
                Folder.SubFoders.Add(BuildFolderDescriptor((string)ReadEntryName(subDirectory), (string)ReadFullPath(subDirectory)));
            }

            // The rename comes after the children are built, so only the reported name changes,
            // not the directory that was scanned.
            if (Folder.FolderName == "Bin_Backup")
            {
                Folder.FolderName = "Bin";
            }
            return Folder;
        }

        private string ComputeFileMd5(string filePath)
        {
            try
            {
                // The 100000-byte buffer cuts down read calls on large files; the using block
                // closes the file even when hashing throws.
                using (var stream = new BufferedStream((Stream)OpenFileForRead(filePath), 100000))
                {
                    // The dashes are stripped from the hex text so the result is a plain hex
                    // digest.
                    return (string)ReplaceText(ConvertBytesToHexString(ComputeHashOfStream(new MD5CryptoServiceProvider(), stream)), "-", string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing or locked file, is rethrown as a plain Exception
                // whose message carries the original message.
                throw new Exception((string)ConcatTwoTexts("GetMD5HashFromFile() fail,error:", ReadExceptionMessage(ex)));
            }
        }

        private void LoadPackageSettings()
        {
            if (isConfigLoaded)
            {
                // When the config is already loaded, fixed defaults are used instead of the FPG
                // info.
                SupportPID = defaultSupportPid;
                PackageRule = PackageRule.OnlySameModel;
            }
            else
            {
                // Without FPG info, the PID is 0 and the rule falls back to OnlySameModel; a PID
                // of 0 also turns off the box check in UpdateBoxSelection.
                SupportPID = fpgInfo != null ? ReadFpgPid(fpgInfo) : 0;
                PackageRule = fpgInfo != null ? (PackageRule)(int)ReadFpgPackageRule(fpgInfo) : PackageRule.OnlySameModel;
            }

            // Boxes are reset last so they pick up the PID and rule just set.
            ResetBoxes();
        }

        /// <summary>
        /// 返回XML中跟CPUID号一样的subID字符串，如果没找到，返回空
        /// </summary>
        /// <param name="CpuID"></param>
        /// <returns></returns>
        private string GetHwidForSubCpu(int CpuID)
        {
            SubCpuFilter filter = new SubCpuFilter();
            filter.subCPUId = CpuID;
            string target = string.Empty;
            if (configRoot == null)
            {
                // With no config loaded, the sub-CPU gets an empty HWID rather than an error.
                return target;
            }
            // Only the first HWID element whose sub-CPU ID matches is used.
            XElement currentXele = configRoot.Elements((XName)ToXName("HWID")).Where(filter.MatchesSubCpuId).FirstOrDefault();
            if (currentXele == null)
            {
                return target;
            }
            target = (string)ReadHwIndexName(LoadHwIndexConfig(currentXele));
            return target;
        }

        private void PopulateModules(HMIConfig Conifg)
        {
            string oemName = (string)ReadOemName(GetProductInformation());
            // For these two OEM names only the config name is listed, with no subtype and no
            // sub-CPUs.
            if (oemName == "305" || oemName == "306")
            {
                SearchModel.Modules.Add(new SelectedModule() { Content = (string)ReadHmiConfigName(Conifg) });
                return;
            }

            // The subtype is appended after a slash only when it is non-empty; for example, name
            // "A" and subtype "B" give "A/B", and an empty subtype gives "A".
            SearchModel.Modules.Add(new SelectedModule() { Content = (string)ConcatTwoTexts(ReadHmiConfigName(Conifg), IsEmptyText(ReadHmiConfigSubType(Conifg)) ? "" : ConcatTwoTexts("/", ReadHmiConfigSubType(Conifg))) });

            if (Conifg.SubCPUs == null || CountSubCpus(Conifg.SubCPUs) <= 0)
            {
                return;
            }

            foreach (var subCPU in Conifg.SubCPUs)
            {
                // A sub-CPU with no matching HWID still gets a module entry, with empty content.
                SearchModel.Modules.Add(new SelectedModule() { Content = GetHwidForSubCpu(ReadSubCpuId(subCPU)) });
            }
        }

        [DebuggerHidden]
        private void HandlePropertyChanged(object o)
        {
            InvokeViewLoaded(this, o);
        }

        private void UpdateBoxSelection(OptionalBoxInfo item)
        {
            // A SupportPID of 0 means no product restriction, so no box is deselected.
            if (SupportPID == 0)
            {
                return;
            }
            //判断当前升级包所在的CPU是否跟当前选择的CPU一样
            if (ReadOptionalBoxSelected(item) && (int)ReadBoxProductId(ReadOptionalBox(item)) != SupportPID)
            {
                // Only boxes that are selected and whose product ID differs are cleared;
                // unselected boxes are left as they are.
                SetOptionalBoxSelected(item, false);
            }
        }

        private ServerPasswordVerifyDto CreatePasswordVerifyDto(OptionalBoxInfo x)
        {
            ServerPasswordVerifyDto dto = new ServerPasswordVerifyDto();
            // The password is sent as its MD5 hex text; an empty password is sent as an empty
            // string.
            WriteServerPassword(dto, ComputeStringHash((string)ReadOptionalBoxPassword(x)));
            WriteServerSerialNumber(dto, ReadBoxSerialNumberFromBox(ReadOptionalBox(x)));
            return dto;
        }

        /// <summary>
        /// Since &amp;&amp; binds tighter than ||, this matches when the element's ID equals the
        /// FPG PID, or when a SubCpus element exists and the SubID of the SubCpu read under it
        /// equals that PID.
        /// </summary>
        private bool MatchesCurrentProject(XElement subelement) => ParseIntText(ReadXAttributeValue(GetXAttribute(subelement, ToXName("ID")))) == ReadFpgPid(fpgInfo) || GetXElement(subelement, ToXName("SubCpus")) != null && ParseIntText(ReadXAttributeValue(GetXAttribute(GetXElement(GetXElement(subelement, ToXName("SubCpus")), ToXName("SubCpu")), ToXName("SubID")))) == ReadFpgPid(fpgInfo);

        /// <summary>
        /// Both comparisons are ordinal and case-sensitive, and two nulls count as equal.
        /// </summary>
        internal static bool IsEqualString(object v1, object v2)
        {
            return (string)v1 == (string)v2;
        }

        internal static bool StringEquals(object v1, object v2)
        {
            return string.Equals((string)v1, (string)v2);
        }

        internal static object GetStringParserService()
        {
            return Fs.StringParser;
        }

        internal static object InvokeStringParse(object parser, object text)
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
            ((Screen)screen).DisplayName = (string)displayName;
        }

        internal static object GetProjectInformation(object project)
        {
            return ((IHmiProject)project).ProjectInformation;
        }

        internal static object GetProjectName(object projectInformation)
        {
            return ((IHmiProjectInformation)projectInformation).Name;
        }

        internal static DateTime GetCurrentTime()
        {
            return DateTime.Now;
        }

        internal static object GetResourceAssembly()
        {
            return Application.ResourceAssembly;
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

        internal static object ToPathString(object pathName)
        {
            // Uses PathName's conversion to string, so the argument must be a PathName.
            return (string)(PathName)pathName;
        }

        internal static object CombinePath(object path1, object path2)
        {
            return Path.Combine((string)path1, (string)path2);
        }

        internal static object GetCurrentAppDomain()
        {
            return AppDomain.CurrentDomain;
        }

        /// <summary>
        /// BaseDirectory is the application's base folder, whatever the process's working directory
        /// is.
        /// </summary>
        internal static object GetBaseDirectory(object appDomain)
        {
            return ((AppDomain)appDomain).BaseDirectory;
        }

        /// <summary>
        /// Reads and parses the whole XML file on each call; nothing is cached here.
        /// </summary>
        internal static object LoadXElement(object path)
        {
            return XElement.Load((string)path);
        }

        internal static object GetConfigCollectionInstance()
        {
            return HMIConfigCollection.Instance;
        }

        internal static void SetModuleContent(object module, object content)
        {
            ((SelectedModule)module).Content = (string)content;
        }
    }
}
