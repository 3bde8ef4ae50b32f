using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart {
	/// <summary>
	///     ストリーミングメディアフォーマット
	/// </summary>
	public enum StreamingMediaFormat {
		/// <summary>
		///     MJPEG
		/// </summary>
		MJPEG
	}

	/// <summary>
	///     ストリーミングメディア登録先保存先
	/// </summary>
	public enum VideoSaveAreaType {
		/// <summary>
		///     SDカード
		/// </summary>
		SD,

		/// <summary>
		///     ＵＳＢ１
		/// </summary>
		USB1,

		/// <summary>
		///     ＵＳＢ２
		/// </summary>
		USB2,

		/// <summary>
		///     ＵＳＢ３
		/// </summary>
		USB3,

		/// <summary>
		///     ＵＳＢ４
		/// </summary>
		USB4
	}

	/// <summary>
	///     ストリーミングメディアフィル時の処理
	/// </summary>
	public enum VideoStorageFullType {
		/// <summary>
		///     動画消去記録を続行
		/// </summary>
		Remove,

		/// <summary>
		///     動画記録停止
		/// </summary>
		Stop
	}

	/// <summary>
	///     ビデオ圧縮レートの設定
	/// </summary>
	public enum VideoCompressionRatioType {
		/// <summary>
		///     高画質
		/// </summary>
		High,

		/// <summary>
		///     低画質
		/// </summary>
		Low
	}

	/// <summary>
	///     NTSC/PAL
	/// </summary>
	public enum CameraMonitoringSystemType {
		/// <summary>
		///     PAL
		/// </summary>
		PAL,

		/// <summary>
		///     NTSC
		/// </summary>
		NTSC
	}

	/// <summary>
	///     使用する情報
	/// </summary>
	public enum StringInfoType {
		/// <summary>
		///     レジスタ設定
		/// </summary>
		RegisterSetup,

		/// <summary>
		///     固定
		/// </summary>
		Fixed
	}

	/// <summary>
	///     左上の時間表示
	/// </summary>
	public enum DisplayTimeMode {
		/// <summary>
		///     経過時間
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.VideoMediaPart.DisplayTimeMode.ElapsedTime" )]
		ElapsedTime,

		/// <summary>
		///     残り時間
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.VideoMediaPart.DisplayTimeMode.RemainingTime" )]
		RemainingTime
	}

	/// <summary>
	///     繰り返し再生モード
	/// </summary>
	public enum MediaPlayerRepeatMode {
		/// <summary>
		///     無限に繰り返し再生
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.VideoMediaPart.MediaPlayerRepeatMode.RepeatForever" )]
		RepeatForever,

		/// <summary>
		///     シャッフル再生
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.VideoMediaPart.MediaPlayerRepeatMode.Shuffle" )]
		Shuffle
	}

	/// <summary>
	///     取得タイプ
	/// </summary>
	public enum MediaSource {
		/// <summary>
		/// The resource keys spell the part name as "VedioMediaPart"; they must be kept as written
		/// to resolve.
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.VedioMediaPart.StreamingMediaNormal.MediaSource.URL" )] URL,

		/// <summary>
		/// Resource key for the IP address source.
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.VedioMediaPart.StreamingMediaNormal.MediaSource.IPAddress" )] IPAddress
		,

		/// <summary>
		/// Resource key for the service number source.
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.VedioMediaPart.StreamingMediaNormal.MediaSource.FlexServiceNumber" )] FlexServiceNumber
	}
}
