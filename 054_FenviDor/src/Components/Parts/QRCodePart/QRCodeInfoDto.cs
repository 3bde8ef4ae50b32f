using FenviDor.Components.Graphicses;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.QRCodePart
{
    /// <summary>
    /// QRCodeInfoDto
    /// </summary>
    [DataContract(Name = "QRCodeInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class QRCodeInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 通常情報
        /// </summary>
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public QRCodeNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// 表示設定情報
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// QRコード制御情報
        /// </summary>
        [DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false, Order = 1)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }
    }

    /// <summary>
    /// QRコード通常設定情報
    /// </summary>
    [DataContract(Name = "QRCodeNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class QRCodeNormalInfoDto
    {
        /// <summary>
        /// トリガーアドレス
        /// </summary>
        [DataMember(Name = "TriggerAddress", EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto TriggerAddress { get; set; }

        /// <summary>
        /// トリガー指定
        /// </summary>
        [DataMember(Name = "TriggerMode", EmitDefaultValue = false)]
        public Parts.TimerPart.TriggerModeDto TriggerMode { get; set; }

        /// <summary>
        /// 自動戻り
        /// </summary>
        [DataMember(Name = "IsAutoReset", EmitDefaultValue = false)]
        public bool IsAutoReset { get; set; }

        /// <summary>
        /// QRコードアドレス
        /// </summary>
        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto Address { get; set; }

        /// <summary>
        /// 文字数
        /// </summary>
        [DataMember(Name = "CharacterCount", EmitDefaultValue = false)]
        public int CharacterCount { get; set; }

        /// <summary>
        /// Unicode使用
        /// </summary>
        [DataMember(Name = "UseUnicode", EmitDefaultValue = false)]
        public bool UseUnicode { get; set; }

        /// <summary>
        /// 上下バイト交換
        /// </summary>
        [DataMember(Name = "UseByteExchange", EmitDefaultValue = false)]
        public bool UseByteExchange { get; set; }

        /// <summary>
        /// GB仕様上下バイト交換
        /// </summary>
        [DataMember(Name = "UseGbByteExchanged", EmitDefaultValue = false, Order = 2)]
        public bool UseGbByteExchanged { get; set; }

        /// <summary>
        /// コード種別
        /// </summary>
        [DataMember(Name = "CodeType", EmitDefaultValue = false, Order = 1)]
        public CodeTypeDto CodeType { get; set; }
        /// <summary>
        /// 数据版本
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
