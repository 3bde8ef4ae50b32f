using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.PieChartPart
{
    /// <summary>
    /// 背景と枠
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "PieChartBackgroundAndBorderData", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class PieChartBackgroundAndBorderDto
    {
        /// <summary>
        /// 背景塗りつぶし方
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BackgroundFillMode", EmitDefaultValue = false)]
        public FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType BackgroundFillMode { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BackgroundColor", EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// テクスチャ名称
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Texture", EmitDefaultValue = false)]
        public string Texture { get; set; }

        /// <summary>
        /// イメージ
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Image", EmitDefaultValue = false)]
        public byte[] Image { get; set; }
        /// <summary>
        /// イメージソース種別
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ImageSourceType", EmitDefaultValue = false)]
        public HMI.Window.ImageSourceTypeDto ImageSourceType { get; set; }

        /// <summary>
        /// 対象ステータス識別エンティティ
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "StatusId", EmitDefaultValue = false)]
        public int StatusId { get; set; }

        /// <summary>
        /// 前景色
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ForegroundColor", EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }

        /// <summary>
        /// 画像の説明
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ImageDescription", EmitDefaultValue = false)]
        public string ImageDescription { get; set; }

        /// <summary>
        /// 画像ID
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ImageId", EmitDefaultValue = false)]
        public System.Guid ImageId { get; set; }

        /// <summary>
        /// グラデーション向き
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "GradientOrientation", EmitDefaultValue = false)]
        public FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType GradientOrientation { get; set; }

        /// <summary>
        /// 枠線色
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BorderColor", EmitDefaultValue = false)]
        public string BorderColor { get; set; }

        /// <summary>
        /// 枠線太さ
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BorderThickness", EmitDefaultValue = false)]
        public int BorderThickness { get; set; }

        /// <summary>
        /// グラデーション方法
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "GradientMode", EmitDefaultValue = false)]
        public FenviDor.GraphicsDesigner.Presentation.Media.GradientType GradientMode { get; set; }
    }

    /// <summary>
    /// パイチャンネル明細
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "PieChartChannelItem", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class PieChartChannelItemDto
    {
        /// <summary>
        /// チャンネルＩＤ
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ChannelId", EmitDefaultValue = false)]
        public int ChannelId { get; set; }
        /// <summary>
        /// チャンネル表示テキスト（表示言語ごと）
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ChannelText", EmitDefaultValue = false)]
        public System.Collections.Generic.Dictionary<int, string> ChannelText { get; set; }
    }

    /// <summary>
    /// パイチャート情報
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "PieChart", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class PieChartDto : ComponentBaseDto
    {
        /// <summary>
        /// 通常設定情報
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "NormalSettings", EmitDefaultValue = false)]
        public PieChartNormalDto NormalSettings { get; set; }

        /// <summary>
        /// 背景と枠線設定情報
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BackgroundAndBorder", EmitDefaultValue = false)]
        public PieChartBackgroundAndBorderDto BackgroundAndBorder { get; set; }

        /// <summary>
        /// グラフ設定情報
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "GraphProperty", EmitDefaultValue = false)]
        public PieChartGraphPropertyDto GraphProperty { get; set; }

        /// <summary>
        /// パイチャート制御情報
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        /// <summary>
        /// 表示設定情報
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }
    }
}
