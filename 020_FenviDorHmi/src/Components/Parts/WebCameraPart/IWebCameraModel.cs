/*
 * Web camera component contract: the component adds a normal-settings model and a graphic position
 * to the shared component, graphic and comment interfaces. The normal model carries credentials,
 * IP and port, RTSP choices, and addresses for recording state, screenshots, save location and
 * control. Most of these addresses sit beside a bool flag with a matching name.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;

namespace FenviDor.Hmi.Components.Parts.WebCameraPart
{
using System.Net;

	public interface IWebCameraModel : IComponentModel, IGraphicModel, IHasComment
	{
        //WebCameraNormal
        IWebCameraNormalModel WebCameraNormalModel { get; }
        IGraphicPosition GraphicPosition { get; }
    }

    /// <summary>
    /// Port is a plain int and Ip an IPAddress, so nothing here limits the port to a valid range.
    /// </summary>
    public interface IWebCameraNormalModel
    {
        //デフォルト設定使用
        bool UseDefaultConfig { get; }

        //ユーザー名
        string UserName { get; }
        //パスワード
        string UserPwd { get; }

        //デバイスの通信情報（アドレッシング種別、IPアドレス指定）
        IPAddress Ip { get; }

        //ポート番号（固定値・レジスタ設定値）
        int Port { get; }

        //接続URL（RTSP）
        //RTSP設定値
        bool UseRegisterSetParameter { get; }
        /// <summary>
        /// Flags and addresses are paired only by name; the interface ties no flag to its address.
        /// </summary>
        IWritableAddress RegisterAddress { get; }

        //使用するIP：デバイスの通信情報、入力欄のIPアドレス
        //使用するポート番号：通信先指定（RTSP）、入力欄のポート番号
        //設定Url使用
        bool UseRtspConfig { get; }

        //Url
        string RtspAddress { get; }

        //動的変更
        bool UseDynamicRtspSet { get; }

        //Rtsp:
        IWritableAddress DynamicRtspAddress { get; }

        //収集継続使用
        bool UseState { get; }
        //記録開始/停止
        IWritableAddress StateAddress { get; }

        //画像記録ボタン使用
        bool UseScreenshotFunction { get; }
        //画像記録
        IWritableAddress ScreenshotFunctionAddress { get; }

        ////履歴データ登録情報
        ////履歴データ登録情報を使用する
        bool SaveSetLocation { get; }

        HistoryDataSaveTarget SaveTarget { get; }

        //レジスタ設定値
        bool UseRegisterSetLocation { get; }
        IWritableAddress RegisterSetLocationAddress { get; }
        //オーバーフロー時に動作開始
        bool UseControl { get; }
        IWritableAddress ControlAddress { get; }
        //フレームドロップを使用する
        bool UseFrameDrop { get; }
    }
}
