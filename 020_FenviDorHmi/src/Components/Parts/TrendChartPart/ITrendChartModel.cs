using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SamplingChannel;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart {
	using Torvoto.Obdetor.Commons.Windows;
	using GraphicsDesigner.Presentation.Media;
	using FenviDor.Components.Parts.TrendChartPart;

	/// <summary>
	/// The trend chart splits into normal, channel, history query, scale, display condition,
	/// sampling and cursor settings.
	/// </summary>
	public interface ITrendChartModel : IComponentModel, IGraphicModel, IHasComment {
		ITrendChartNormalModel TrendChartNormalInfo { get; }
		ITrendChartChannelModel TrendChartChannelInfo { get; }
		IHistoryDataQueryModel HistoryDataQueryInfo { get; }
		ITrendChartScaleModel TrendChartScaleInfo { get; }
		IDisplaySettingsWithConditionModel DisplaySettings { get; }
		ISamplingChannel SamplingChannel { get; }
		ITrendChartCursorWindowModel TrendChartCursorWindowModel { get; }
	}

	/// <summary>
	///     X軸目盛値使用方式
	/// </summary>
	public enum TrendChartXScaleValueType {
		/// <summary>
		///     ポイント数指定
		/// </summary>
		UsePoint,

		/// <summary>
		///     収集時間指定
		/// </summary>
		UseTime,
	}

	/// <summary>
	/// Channel takes the Y scale from a channel's values; Custom uses a user-set range.
	/// </summary>
	public enum TrendChartYScaleValueType {
		/// <summary>
		///     CH値使用
		/// </summary>
		Channel,

		/// <summary>
		///     カスタム
		/// </summary>
		Custom,
	}

	/// <summary>
	/// Constant uses fixed values; Variables reads them from addresses.
	/// </summary>
	public enum TrendChartScaleCustomValueType {
		/// <summary>
		///     定数
		/// </summary>
		Constant,

		/// <summary>
		///     変数
		/// </summary>
		Variables
	}

	/// <summary>
	///     目盛り時間表示設定 ラジオボタン
	/// </summary>
	public enum TrendChartTimeFormat {
		/// <summary>
		///     hh:mm
		/// </summary>
		Hour_Min,

		/// <summary>
		///     hh:mm:ss
		/// </summary>
		Hour_Min_Sec,

		/// <summary>
		///     mm:ss
		/// </summary>
		Min_Sec,

		/// <summary>
		///     The first time format of 018's new trend chart scale (another version's name, no plain pairing).
		/// </summary>
		TimeSpan,
	}

	/// <summary>
	/// Direction in which the chart draws its data.
	/// </summary>
	public enum TrendChartDirectionType {
		// 左⇒右
		LeftToRight,

		// 右⇒左
		RightToLeft,

		// 上⇒下
		UpToDown,

		// 下⇒上
		DownToUp,
		Horizontal,
		Vertical,
		// Read by 018's trend chart (scroll-bar minimum size) and 027's scale page (axis limits); their meaning differs between those versions, so no plain pairing.
		Up,
		Down,
		Left,
		Right,
	}

	/// <summary>
	///     トレンドチャート表示種類
	/// </summary>
	public enum TrendChartDisplayType {
		/// <summary>
		///     ヒストリ
		/// </summary>
		History,

		/// <summary>
		///     リアルタイムトレンド
		/// </summary>
		Immediate,
	}

	/// <summary>
	///     ヒストリ検索方式
	/// </summary>
	public enum TrendChartQueryType {
		/// <summary>
		/// Search history by time.
		/// </summary>
		Time,

		/// <summary>
		/// Search history by record order.
		/// </summary>
		Order,

		/// <summary>
		/// Search history through control registers.
		/// </summary>
		RegisterControl,
	}
}
