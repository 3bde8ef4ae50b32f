/*
 * Names the location frames that address parts of a trend chart. Tab frames select a settings tab,
 * and TrendChartLocationManager compares them to pick a sub-model. Identity frames name single
 * properties or addresses, and GetIndexLocationFrame addresses an element by position. Most
 * members are expression-bodied properties, so every read builds a new frame with a fixed name.
 * BrowserAddress and HistoryFileAddress are instead static fields, created once and reassignable.
 * Comparisons between frames therefore cannot rely on reference identity for most members.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart
{
    /// <summary>
    /// TrendChartModelのロケーションテーブルを定義したクラスです。
    /// </summary>
    public static class TrendChartLocationTable
    {
        /// <summary>
        /// 通常情報タブを取得します。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NormalInfo => new TabItemLocationFrame("NormalInfo");

        /// <summary>
        /// サンプリングチャネル情報タブを取得します。
        /// </summary>
        public static TabItemLocationFrame ChannelInfo => new TabItemLocationFrame("ChannelInfo");

        /// <summary>
        /// 検索とエクスポート情報タブを取得します。
        /// </summary>
        public static TabItemLocationFrame SearchAndExportInfo => new TabItemLocationFrame("SearchAndExportInfo");

        /// <summary>
        /// 尺度情報タブを取得します。
        /// </summary>
        public static TabItemLocationFrame ScaleInfo => new TabItemLocationFrame("ScaleInfo");

        /// <summary>
        /// 表示設定情報タブを取得します。
        /// </summary>
        public static TabItemLocationFrame DisplaySettingsInfo => new TabItemLocationFrame("DisplaySettingsInfo");

        /// <summary>
        /// カーソルタブを取得します。
        /// </summary>
        public static TabItemLocationFrame TrendChartCursorWindowModel =>
            new TabItemLocationFrame("TrendChartCursorWindowModel");

        /// <summary>
        /// グリッドプロパティ情報を取得します。
        /// </summary>
        public static IdentityLocationFrame GridSettings => new IdentityLocationFrame("GridSettings");

        /// <summary>
        /// カーソル表示／非表示アドレス
        /// </summary>
        public static IdentityLocationFrame CursorVisibility => new IdentityLocationFrame("CursorVisibility");

        /// <summary>
        /// カーソル制御アドレス
        /// </summary>
        public static IdentityLocationFrame CursorDataArea => new IdentityLocationFrame("CursorDataArea");

        /// <summary>
        /// ポーズアドレスを取得します。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame PauseAddress => new IdentityLocationFrame("PauseAddress");

        /// <summary>
        /// カーソル表示／非表示アドレスを取得します。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame CursorVisibilityAddress => new IdentityLocationFrame("CursorVisibilityAddress");

        /// <summary>
        /// カーソル制御アドレスを取得します。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame CursorDataAreaAddress => new IdentityLocationFrame("CursorDataAreaAddress");

        /// <summary>
        /// ズームコントロールアドレスを取得します。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ControlZoomAddress => new IdentityLocationFrame("ControlZoomAddress");

        /// <summary>
        /// ユーザーが指定した最小値を取得します。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame CustomMinimum => new IdentityLocationFrame("CustomMinimum");

        /// <summary>
        /// ユーザーが指定した最大値を取得します。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame CustomMaximum => new IdentityLocationFrame("CustomMaximum");

        /// <summary>
        /// チャネル値アドレスのロケーションフレームを返します。
        /// </summary>
        public static IdentityLocationFrame ChannelValue => new IdentityLocationFrame("ChannelValue");

        /// <summary>
        /// データソースIDのロケーションフレームを返します。
        /// </summary>
        public static IdentityLocationFrame DataSourceIdProperty => new IdentityLocationFrame("DataSourceIdProperty");

        /// <summary>
        /// チャネル非表示判定アドレスのロケーションフレームを返します。
        /// </summary>
        public static IdentityLocationFrame ChannelHiddenAddress => new IdentityLocationFrame("ChannelHiddenAddress");

        /// <summary>
        /// 最小値アドレスのロケーションフレームを返します。
        /// </summary>
        public static IdentityLocationFrame MinValueAddress => new IdentityLocationFrame("MinValueAddress");

        /// <summary>
        /// 最大値アドレスのロケーションフレームを返します。
        /// </summary>
        public static IdentityLocationFrame MaxValueAddress => new IdentityLocationFrame("MaxValueAddress");

        /// <summary>
        /// This builds an identity frame named ChannelSettingsInfo, a new instance on every read
        /// like its neighbours. Unlike most members here, it carries no NotNull annotation.
        /// </summary>
        public static IdentityLocationFrame ChannelSettingsInfo => new IdentityLocationFrame("ChannelSettingsInfo");

        /// <summary>
        /// 指定した番号のロケーションフレームを返します。
        /// </summary>
        /// <param name="index">番号。</param>
        /// <returns>ロケーションフレーム。</returns>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            // The index is passed on unchanged. Nothing here checks it for range or sign, so
            // negative or oversized values reach IndexLocationFrame as given.
            return new IndexLocationFrame(index);
        }

        /// <summary>
        /// 最大値指定ラインフレームを取得します
        /// </summary>
        public static IdentityLocationFrame ChannelMaxmum => new IdentityLocationFrame("ChannelMaxmum");

        /// <summary>
        /// 最小値指定ラインフレームを取得します
        /// </summary>
        public static IdentityLocationFrame ChannelMinmum => new IdentityLocationFrame("ChannelMinmum");

        /// <summary>
        /// 最大最小値指定ラインフレームを取得します
        /// </summary>
        public static IdentityLocationFrame ChannelMinMax => new IdentityLocationFrame("ChannelMinMax");

        /// <summary>
        /// 取得時間間隔
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame TimeSpanAddress => new IdentityLocationFrame("TimeSpanAddress");

        /// <summary>
        /// ブラウザの位置のロケーションフレームを返します。
        /// </summary>
        public static IdentityLocationFrame BrowserAddress = new IdentityLocationFrame("BrowserAddress");

        /// <summary>
        /// 履歴ファイル名アドレスのロケーションフレームを返します。
        /// </summary>
        public static IdentityLocationFrame HistoryFileAddress = new IdentityLocationFrame("HistoryFileAddress");

        /// <summary>
        /// 動的ラインの色追加
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame DynamicLineColorAddress => new IdentityLocationFrame("DynamicLineColorAddress");
    }
}
