using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 静态テキストのデザイン情報
    /// Appearance info about static text.
    /// </summary>
    [DataContract(Name = "StaticTextAppearanceInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticTextAppearanceInfoDto
    {
        /// <summary>
        /// 外観利用フラグ
        /// Use appearance info flag.
        /// </summary>
        [DataMember(Name = "IsEnableAppearance", EmitDefaultValue = false)]
        public bool IsEnableAppearance { get; set; }

        /// <summary>
        /// テキスト画像利用フラグ
        /// Use text image flag.
        /// </summary>
        [DataMember(Name = "IsEnableTextImage", EmitDefaultValue = false)]
        public bool IsEnableTextImage { get; set; }

        /// <summary>
        /// 線のスタイル
        /// Border style.
        /// </summary>
        [DataMember(Name = "BorderStyle", EmitDefaultValue = false)]
        public GraphicsDashStyleDto BorderStyle { get; set; }

        /// <summary>
        /// 描画モード
        /// Fill info.
        /// </summary>
        [DataMember(Name = "Fill", EmitDefaultValue = false)]
        public GraphicsFillDto Fill { get; set; }

        /// <summary>
        /// 影付き
        /// Shadow info.
        /// </summary>
        [DataMember(Name = "Shadow", EmitDefaultValue = false)]
        public GraphicsShadowDto Shadow { get; set; }

        /// <summary>
        /// テキスト画像データ
        /// Image data.
        /// </summary>
        [DataMember(Name = "ImageData", EmitDefaultValue = false)]
        public byte[] ImageData { get; set; }

        /// <summary>
        /// プロジェクト図形読み込み場所
        /// Image import path.
        /// </summary>
        [DataMember(Name = "ImageImportPath", EmitDefaultValue = false)]
        public string ImageImportPath { get; set; }

        /// <summary>
        /// 図形リソースID
        /// Graph resource id.
        /// </summary>
        [DataMember(Name = "GraphId", EmitDefaultValue = false)]
        public System.Guid GraphId { get; set; }

        /// <summary>
        /// 状態コード
        /// Image status index.
        /// </summary>
        [DataMember(Name = "StatusIndex", EmitDefaultValue = false)]
        public int StatusIndex { get; set; }

        #region Version 19 Extension

        /// <summary>
        /// ピクチャー信息起源
        /// PictureOrigin
        /// </summary>
        [DataMember(Name = "PictureOrigin", EmitDefaultValue = false)]
        public PictureOriginTypeDto PictureOrigin { get; set; }

        /// <summary>
        /// プレビュー画像ファイルパス
        /// Preview image file path
        /// </summary>
        [DataMember(Name = "PreviewImagePath", EmitDefaultValue = false)]
        public string PreviewImagePath { get; set; }
        #endregion

        #region Version 21 Extension

        /// <summary>
        /// 図形.pngファイル
        /// Normal png file;
        /// </summary>
        [DataMember(Name = "IsPngFile", EmitDefaultValue = false)]
        public bool IsPngFile { get; set; }
        #endregion

        #region Version 23 Extension

        /// <summary>
        /// バージョン
        /// Version
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
        #endregion
    }
}
