using System.Collections.Generic;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// 文件描述
    /// </summary>
    public class FileDescriptorModel
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 文件的Md5
        /// </summary>
        public string Md5 { get; set; }
    }

    /// <summary>
    /// 文件夹描述
    /// </summary>
    public class FolderDescriptorModel
    {
        /// <summary>
        /// 文件夹名称 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 子文件夹描述
        /// </summary>
        public List<FolderDescriptorModel> SubFoders { get; set; }
        /// <summary>
        /// 文件描述
        /// </summary>
        public List<FileDescriptorModel> FileDescriptors { get; set; }
    }
}
