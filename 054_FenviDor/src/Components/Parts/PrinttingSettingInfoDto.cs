using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;



namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 印刷設定情報
    /// </summary>
	[DataContract(Name = "PrinttingSettingInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class PrinttingSettingInfoDto
	{
	

        /// <summary>
        /// 印刷有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UsePrintting")]
		public bool UsePrintting { get; set; }
		
		    /// <summary>
        /// 印刷トリガーアドレス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TriggerAddress")]
		public AddressInfoDto TriggerAddress { get; set; }
        
        
        /// <summary>
        /// ヘッダー印刷有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsPrintHeader")]
		public bool IsPrintHeader { get; set; }
		
        /// <summary>
        /// ヘッダー印刷ウィンドウID
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "HeaderWindow")]
		public Guid HeaderWindow { get; set; }
        
        
        /// <summary>
        /// フッター印刷有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsPrintFooter")]
		public bool IsPrintFooter { get; set; }
		
        /// <summary>
        /// フッター印刷ウィンドウID
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "FooterWindow")]
		public Guid FooterWindow { get; set; }


        /// <summary>
        /// 最大印刷
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsPrinMax")]
		public bool IsPrinMax { get; set; }


        /// <summary>
        /// 最小印刷
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsPrinMin")]
		public bool IsPrinMin { get; set; }

		
		/// <summary>
        /// 平均印刷
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsPrinAvg")]
		public bool IsPrinAvg { get; set; }
		
		
	}
}
