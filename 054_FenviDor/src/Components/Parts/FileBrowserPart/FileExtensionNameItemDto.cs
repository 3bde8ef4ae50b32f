using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// 文件扩展名
    /// </summary>
    [DataContract(Name = "FileExtensionNameItemDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class FileExtensionNameItemDto
    {
        /// <summary>
        /// 扩展名
        /// </summary>
        [DataMember(Name = "ExtensionName", EmitDefaultValue = false)]
        public string ExtensionName { get; set; }

    }
}
