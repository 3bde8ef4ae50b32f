using System.Runtime.Serialization;


using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    ///<summary>
    /// 语言相关
    /// </summary>
    [DataContract(Name = "LanguageInfo", Namespace = DataContractConstants.Namespace)]
    public class LanguageInfoDto
    {   
        /// <summary>
        /// 编号
        /// </summary>
        [DataMember(Name = "SN", EmitDefaultValue = false)]
        public int SN { get; set; }

        /// <summary>
        /// 地区信息代码（LCID）
        /// </summary>
        [DataMember(Name = "Lcid", EmitDefaultValue = false)]
        public int Lcid { get; set; }

        /// <summary>
        /// 字体信息
        /// </summary>
        [DataMember(Name = "FontInfo", EmitDefaultValue = false)]
        public FontInfoDto FontInfo { get; set; }
    }
}
