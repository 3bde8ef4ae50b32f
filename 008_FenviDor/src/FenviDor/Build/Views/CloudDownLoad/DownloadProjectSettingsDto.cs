/*
 * Plain data types for downloading a project: a settings object serialized through data contracts,
 * plus folder and file descriptors that pair names with MD5 strings. The settings hold a storage
 * choice, several clear flags, a build revision and an auto-close flag. Folder descriptors nest
 * through their subfolder list, and their constructor creates neither list, so both start as null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// The contract name and namespace fix the root element, so changing either stops previously
    /// written settings from being read back.
    /// </summary>
    [DataContract(Name = "DownloadSettings", Namespace = "http://schemas.example/fs/Settings/DownloadSettings")]
    public class DownloadProjectSettingsDto
    {
        /// <summary>
        /// EmitDefaultValue false leaves out any member at its default (false, 0, the enum's zero
        /// value) when writing; a missing member reads back as that same default.
        /// </summary>
        [DataMember(Name = "Strage", EmitDefaultValue = false)]
        public DownloadStrageType Strage { get; set; }

        [DataMember(Name = "ClearRw", EmitDefaultValue = false)]
        public bool ClearRw { get; set; }

        [DataMember(Name = "ClearRecipe", EmitDefaultValue = false)]
        public bool ClearRecipe { get; set; }

        [DataMember(Name = "ClearSamplingAndAlarming", EmitDefaultValue = false)]
        public bool ClearSamplingAndAlarming { get; set; }

        [DataMember(Name = "ClearDataStore", EmitDefaultValue = false)]
        public bool ClearDataStore { get; set; }

        [DataMember(Name = "ClearUser", EmitDefaultValue = false)]
        public bool ClearUser { get; set; }
        
        /// <summary>
        /// A revision of 0 is left out of the output just like the false flags.
        /// </summary>
        [DataMember(Name = "BuildRevision", EmitDefaultValue = false)]
        public int BuildRevision { get; set; }
        
        [DataMember(Name = "IsAutoClose", EmitDefaultValue = false)]
        public bool IsAutoClose { get; set; }

        public DownloadProjectSettingsDto()
        {
        }
    }

    /// <summary>
    /// 文件描述模型
    /// </summary>
    public class FileDescriptorModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Md5校验
        /// </summary>
        public string Md5 { get; set; }

        /// <summary>
        /// Leaves Name and Md5 null until they are set.
        /// </summary>
        public FileDescriptorModel()
        {
        }
    }

    /// <summary>
    /// 文件夹描述模型
    /// </summary>
    public class FolderDescriptorModel
    {
        #region 属性
        /// <summary>
        /// 文件夹名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 子文件夹
        /// </summary>
        public List<FolderDescriptorModel> SubFoders { get; set; }
        /// <summary>
        /// 文件
        /// </summary>
        public List<FileDescriptorModel> FileDescriptors { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// 文件夹描述模型构造函数
        /// </summary>
        public FolderDescriptorModel()
        {
           
        }
        #endregion
    }
}
