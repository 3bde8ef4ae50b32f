using System.Runtime.Serialization;
using FenviDor.Models.HMI;



namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 文字設定情報
    /// </summary>
	[DataContract(Name = "FontSettingInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class FontSettingInfoDto
	{
	
        /// <summary>
        /// 文字情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "FontInfo")]
		public FontInfoDto FontInfo { get; set; }
		
	}
}
