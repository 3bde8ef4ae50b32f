namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Locating;

    /// <summary>
    /// StaticPictureへ設定されるアルファチャンネルを表現するクラスです。
    /// </summary>
    [Serializable]
    public class StaticPictureAlphaColorModel : ModelBaseModel
    {

        #region プロパティ

        /// <summary>
        /// <see cref="bool"/> の値。 PngAlphaChannel を使用するかどうかを示します。
        /// </summary>
        public bool IsUsePngAlphaChannel { get; set; }

        /// <summary>
        /// <see cref="bool"/> の値。 指定カラーを使用するかどうかを示します。
        /// </summary>
        public bool IsUseSpecifyColor { get; set; }

        /// <summary>
        /// <see cref="string"/> の値。 指定カラー文字列を取得または格納します。
        /// </summary>
        public string SpecifyColor { get; set; }
        #endregion

        #region <<<<<<<<<<<<<<< インスタンスメソッド >>>>>>>>>>>>>>>>

        #region Load, Save 関連
        #region Load

        /// <summary>
        /// <see cref="StaticPictureAlphaColorInfoDto"/> から、
        /// <see cref="StaticPictureAlphaColorModel"/> を復元します。
        /// </summary>
        /// <param name="staticPictureAlphaColorInfoDto">復元する <see cref="StaticPictureAlphaColorInfoDto"/></param>
        /// <returns>
        /// 復元された <see cref="StaticPictureAlphaColorModel"/>。
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// 引数 <paramref name="staticPictureAlphaColorInfoDto"/> が null。
        /// </exception>
        [NotNull]
        public static StaticPictureAlphaColorModel Load(StaticPictureAlphaColorInfoDto staticPictureAlphaColorInfoDto)
        {
            // 存在検査
            if (staticPictureAlphaColorInfoDto == null)
            {
                throw new ArgumentNullException(nameof(staticPictureAlphaColorInfoDto));
            }

            StaticPictureAlphaColorModel result = new StaticPictureAlphaColorModel();
            // Fields are copied one-to-one; SpecifyColor may be null and is kept as is.
            result.LoadCore(staticPictureAlphaColorInfoDto);

            return result;
        }

        /// <summary>
        /// <see cref="StaticPictureAlphaColorInfoDto"/> から、
        /// <see cref="StaticPictureAlphaColorModel"/> を復元する実装を担います。
        /// </summary>
        /// <param name="staticPictureAlphaColorInfoDto">復元する <see cref="StaticPictureAlphaColorInfoDto"/></param>
        private void LoadCore(StaticPictureAlphaColorInfoDto staticPictureAlphaColorInfoDto)
        {
            this.IsUsePngAlphaChannel = staticPictureAlphaColorInfoDto.IsUsePngAlphaChannel;
            this.IsUseSpecifyColor = staticPictureAlphaColorInfoDto.IsUseSpecifyColor;
            this.SpecifyColor = staticPictureAlphaColorInfoDto.SpecifyColor;
        }
        #endregion

        #region Save

        /// <summary>
        /// 指定の <see cref="StaticPictureAlphaColorInfoDto"/> へ、
        /// このオブジェクトをシリアライズし保存します。
        /// </summary>
        /// <param name="staticPictureAlphaColorInfoDto">保存先の <see cref="StaticPictureAlphaColorInfoDto"/>。</param>
        /// <exception cref="ArgumentNullException">
        /// 引数 <paramref name="staticPictureAlphaColorInfoDto"/> が null。
        /// </exception>
        public void Save(StaticPictureAlphaColorInfoDto staticPictureAlphaColorInfoDto)
        {
            // 存在検査
            if (staticPictureAlphaColorInfoDto == null)
            {
                throw new ArgumentNullException(nameof(staticPictureAlphaColorInfoDto));
            }

            // 設定
            staticPictureAlphaColorInfoDto.IsUsePngAlphaChannel = this.IsUsePngAlphaChannel;
            staticPictureAlphaColorInfoDto.IsUseSpecifyColor = this.IsUseSpecifyColor;
            staticPictureAlphaColorInfoDto.SpecifyColor = this.SpecifyColor;
        }
        #endregion
        #endregion
        #endregion
    }
}
