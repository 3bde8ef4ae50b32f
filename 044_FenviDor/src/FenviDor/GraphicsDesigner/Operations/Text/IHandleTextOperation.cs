using System.Windows;
using System.Windows.Media;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Text
{
    /// <summary>
    /// プロパティのテキストへの設定処理インターフェイス。
    /// </summary>
    public interface IHandleTextOperation
    {
        #region プロパティ

        /// <summary>
        /// 設定対象となるデザインアイテムを取得する。
        /// </summary>
        [NotNull]
        DesignItem DesignItem { get; }

        #endregion

        #region メソッド

        /// <summary>
        /// 初期化を実行する。
        /// </summary>
        /// <param name="designItem">デザインアイテム。</param>
        /// <param name="languageConfigurationService">言語設定情報を取得するサービス。</param>
        /// <param name="languageId">指定言語の情報。</param>
        /// <param name="statusId">指定状態の情報。</param>
        /// <remarks>最初に必ず呼び出さないといけない。</remarks>
        void Initialize(
            [NotNull] DesignItem designItem,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            int languageId,
            int statusId
        );

        /// <summary>
        /// 文字サイズを設定する。
        /// </summary>
        /// <param name="fontSize">文字サイズ。</param>
        void SetFontSize(double fontSize);

        /// <summary>
        /// 文字サイズをプレビューする。
        /// </summary>
        /// <param name="fontSize">文字サイズ。</param>
        void PreviewFontSize(double fontSize);

        /// <summary>
        /// フォントを設定する。
        /// </summary>
        /// <param name="fontFamily">フォント。</param>
        void SetFontName(FontFamily fontFamily);

        /// <summary>
        /// フォントをプレビューする。
        /// </summary>
        /// <param name="fontFamily">フォント。</param>
        void PreviewFontName(FontFamily fontFamily);

        /// <summary>
        /// 文字色を設定する。
        /// </summary>
        /// <param name="color">文字色。</param>
        void SetFontColor(Color color);

        /// <summary>
        /// 文字色をプレビューする。
        /// </summary>
        /// <param name="color">文字色。</param>
        void PreviewFontColor(Color color);

        /// <summary>
        /// 太字を設定する。
        /// </summary>
        /// <param name="isBold">太字かどうか。</param>
        void SetFontBold(bool isBold);

        /// <summary>
        /// 斜体を設定する。
        /// </summary>
        /// <param name="isItalic">斜体かどうか。</param>
        void SetFontItalic(bool isItalic);

        /// <summary>
        /// 下線を設定する。
        /// </summary>
        /// <param name="isUnderline">下線を付けるかどうか。</param>
        void SetFontUnderline(bool isUnderline);

        /// <summary>
        /// 文字の配置を設定する。
        /// </summary>
        /// <param name="alignment">文字の配置。</param>
        void SetTextAlignment(TextAlignment alignment);

        /// <summary>
        /// 文字の書式をまとめて設定する。
        /// </summary>
        /// <param name="fontFamily">フォント。</param>
        /// <param name="fontSize">文字サイズ。</param>
        /// <param name="color">文字色。</param>
        /// <param name="isBold">太字かどうか。</param>
        /// <param name="isItalic">斜体かどうか。</param>
        /// <param name="isUnderline">下線を付けるかどうか。</param>
        /// <param name="alignment">文字の配置。</param>
        void SetFont(FontFamily fontFamily, double fontSize, Color color, bool isBold, bool isItalic, bool isUnderline, TextAlignment alignment);

        /// <summary>
        /// 下揃えにする。
        /// </summary>
        void AlignBottom();

        /// <summary>
        /// 左右中央揃えにする。
        /// </summary>
        void AlignHorizontalCenter();

        /// <summary>
        /// 左揃えにする。
        /// </summary>
        void AlignLeft();

        /// <summary>
        /// 右揃えにする。
        /// </summary>
        void AlignRight();

        /// <summary>
        /// 上揃えにする。
        /// </summary>
        void AlignTop();

        /// <summary>
        /// 上下中央揃えにする。
        /// </summary>
        void AlignVerticalCenter();

        /// <summary>
        /// 中央へ移動する。
        /// </summary>
        void MoveCenter();

        /// <summary>
        /// 下へ移動する。
        /// </summary>
        void MoveDown();

        /// <summary>
        /// 上へ移動する。
        /// </summary>
        void MoveUp();

        /// <summary>
        /// 左へ移動する。
        /// </summary>
        void MoveLeft();

        /// <summary>
        /// 右へ移動する。
        /// </summary>
        void MoveRight();

        /// <summary>
        /// 指定状態を確認する。
        /// </summary>
        /// <returns>確認の結果。</returns>
        bool CheckStatusId();

        /// <summary>
        /// 文字のスタイルを使用するかどうかを取得する。
        /// </summary>
        /// <returns>使用する場合は<c>true</c>。</returns>
        bool UseFontStyle();

        #endregion
    }
}
