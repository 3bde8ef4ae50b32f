using System.Runtime.Serialization;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.FileBrowserPart
{
    /// <summary>
    ///  文件浏览器组件信息
    /// </summary>
    [DataContract(Name = "FileBrowserInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class FileBrowserInfoDto : ComponentBaseDto
    {
        #region Property

        /// <summary>
        /// 通用信息
        /// </summary>
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public FileBrowserNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// 显示设定信息
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        #endregion Property
    }
}
