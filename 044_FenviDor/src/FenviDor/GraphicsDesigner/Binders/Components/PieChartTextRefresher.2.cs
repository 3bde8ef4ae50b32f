/*
 * Limits a pie chart text refresher so that text library configuration changes reach the base
 * refresher only while the chart's channel text comes from the text library. Initialize checks and
 * stores the chart's property info, then passes the other arguments to the base three-argument
 * Initialize. The override reads the stored info each time the event is handled, not once at
 * initialization.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses.Shapes;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using TextGraphicsModel = FenviDor.Components.Graphicses.Shapes.TextGraphicsModel;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	/// <summary>
	/// 円グラフテキスト情報のテキストを更新する機能を実装したクラスです。
	/// </summary>
	public class PieChartTextRefresher : TextRefresher
	{
		/// <summary>
		/// Null until Initialize runs, and the handler dereferences it, so the event must not be
		/// handled before then.
		/// </summary>
		private PieChartGraphPropertyInfo _pieChartGraphPropertyInfo;

		/// <summary>
		/// テキストリフレッシャクラスを初期化します。
		/// </summary>
		/// <param name="textRefreshable">リフレッシュ対象</param>
		/// <param name="pieChartGraphPropertyInfo">円グラフ情報</param>
		/// <param name="languageConfigurationService">言語設定情報</param>
		/// <param name="textLibraryService">テキストライブラリ</param>
		public void Initialize([NotNull]ITextRefreshable textRefreshable, [NotNull] PieChartGraphPropertyInfo pieChartGraphPropertyInfo, [NotNull] ILanguageConfigurationService languageConfigurationService, [NotNull]ITextLibraryService textLibraryService)
		{
			if (pieChartGraphPropertyInfo == null)
				throw new ArgumentNullException("pieChartGraphPropertyInfo");

			_pieChartGraphPropertyInfo = pieChartGraphPropertyInfo;

			Initialize(textRefreshable, languageConfigurationService, textLibraryService);
		}

		protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
		{
			if (_pieChartGraphPropertyInfo.ChannelTextUsingType != TextUsingType.TextLibrary)
				return;

			base.TextLibraryServiceConfigurationsChanged(sender, e);
		}
	}
}
