using System.Windows;
using System.Windows.Media;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Text
{
	/// <summary>
	/// テキスト操作インターフェイスです。
	/// </summary>
	public interface IHandleTextOperation
	{
		/// <summary>
		/// The item being edited, never null after Initialize.
		/// </summary>
		[NotNull]
		DesignItem DesignItem { get; }

		/// <summary>
		/// テキスト操作を初期化します。
		/// </summary>
		/// <param name="designItem">デザインアイテム</param>
		/// <param name="languageConfigurationService">言語コンフィグサービス</param>
		/// <param name="languageId">言語ID</param>
		/// <param name="statusId">ステータスID</param>
		void Initialize([NotNull]DesignItem designItem, [NotNull]ILanguageConfigurationService languageConfigurationService, int languageId, int statusId);

		/// <summary>
		/// フォントサイズを設定します。
		/// </summary>
		/// <param name="fontSize">フォントサイズ</param>
		void SetFontSize(double fontSize);

		/// <summary>
		/// フォントサイズをプレビューします。
		/// </summary>
		/// <param name="fontSize">フォントサイズ</param>
		void PreviewFontSize(double fontSize);

		/// <summary>
		/// フォント名を設定します。
		/// </summary>
		/// <param name="fontFamily">フォント名</param>
		void SetFontName(FontFamily fontFamily);

		/// <summary>
		/// フォント名をプレビューします。
		/// </summary>
		/// <param name="fontFamily">フォント名</param>
		void PreviewFontName(FontFamily fontFamily);

		/// <summary>
		/// フォント色を設定します。
		/// </summary>
		/// <param name="color">フォント色</param>
		void SetFontColor(Color color);

		/// <summary>
		/// フォント色をプレビューします。
		/// </summary>
		/// <param name="color">フォント色</param>
		void PreviewFontColor(Color color);

		/// <summary>
		/// 太字の設定をします。
		/// </summary>
		/// <param name="isBold">太字</param>
		void SetFontBold(bool isBold);

		/// <summary>
		/// 斜字の設定をします。
		/// </summary>
		/// <param name="isItalic">斜字</param>
		void SetFontItalic(bool isItalic);

		/// <summary>
		/// 下線の設定をします。
		/// </summary>
		/// <param name="isUnderline">下線</param>
		void SetFontUnderline(bool isUnderline);

		/// <summary>
		/// テキストの配置を設定します。
		/// </summary>
		/// <param name="alignment">テキスト配置</param>
		void SetTextAlignment(TextAlignment alignment);

		/// <summary>
		/// フォントを設定します。
		/// </summary>
		/// <param name="fontFamily">フォント名</param>
		/// <param name="fontSize">フォントサイズ</param>
		/// <param name="color">フォント色</param>
		/// <param name="isBold">太字</param>
		/// <param name="isItalic">斜字</param>
		/// <param name="isUnderline">下線</param>
		/// <param name="alignment">テキスト配置</param>
		void SetFont(FontFamily fontFamily, double fontSize, Color color, bool isBold, bool isItalic, bool isUnderline, TextAlignment alignment);

		/// <summary>
		/// 下揃えにします。
		/// </summary>
		void AlignBottom();

		/// <summary>
		/// 水平方向中央揃えにします。
		/// </summary>
		void AlignHorizontalCenter();

		/// <summary>
		/// 左揃にします。
		/// </summary>
		void AlignLeft();

		/// <summary>
		/// 右揃にします。
		/// </summary>
		void AlignRight();

		/// <summary>
		/// 上揃にします。
		/// </summary>
		void AlignTop();

		/// <summary>
		/// 垂直方向中央揃にします。
		/// </summary>
		void AlignVerticalCenter();

		/// <summary>
		/// 中央にします。
		/// </summary>
		void MoveCenter();

		/// <summary>
		/// 下に移動します。
		/// </summary>
		void MoveDown();

		/// <summary>
		/// 上に移動します。
		/// </summary>
		void MoveUp();

		/// <summary>
		/// 左に移動します。
		/// </summary>
		void MoveLeft();

		/// <summary>
		/// 右に移動します。
		/// </summary>
		void MoveRight();

		/// <summary>
		/// ステータスIDチェック
		/// </summary>
		bool CheckStatusId();

		/// <summary>
		/// スタイルを使用するかどうか
		/// </summary>
		bool UseFontStyle();
	}
}
