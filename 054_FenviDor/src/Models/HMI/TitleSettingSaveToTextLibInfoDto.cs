using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// TitleSettingSaveToTextLibInfoDto
    /// </summary>
    [DataContract(Name = "TitleSettingSaveToTextLibInfo", Namespace = DataContractConstants.Namespace)]
    public class TitleSettingSaveToTextLibInfoDto
    {
        #region Public 属性

        /// <summary>
        /// 文字库名字（唯一）
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Name")]
        public string Name { get; set; }

        #endregion
    }
}
