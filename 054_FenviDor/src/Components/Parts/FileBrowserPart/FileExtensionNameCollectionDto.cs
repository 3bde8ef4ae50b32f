using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// 文件扩展名集合
    /// </summary>
    [DataContract(Name = "FileExtensionNameCollectionDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class FileExtensionNameCollectionDto
    {
    }
}
