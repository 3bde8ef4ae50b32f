/*
 * Converts the cursor and zoom settings of a standard trend chart model into render-side
 * structures. BuildCursorInfo returns null when the cursor is off. Otherwise it resolves the
 * visibility and data-area addresses through ValueFactory and builds the cursor colour from the
 * local device's colour depth and reverse setting. BuildCursorAppearance always returns a new
 * object and fills in zoom flag bits, plus a zoom address when zoom is register-controlled.
 */
using AddressRanges;
using EmptyAddresses;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using ServiceHosting;

namespace TrendCursorBinding
{
    /// <summary>
    /// 標準トレンドチャートコンポーネントモデル拡張クラス
    /// </summary>
	internal static class TrendCursorBuilder
	{
        /// <summary>
        /// カーソルデータ変換
        /// </summary>
        /// <param name="source">カーソルデータ情報</param>
        /// <param name="host">参照サービス</param>
        /// <returns>変換したカーソルデータ変換情報（カーソル未使用時は null）</returns>
	    public static CursorRenderInfo BuildCursorInfo(this TrendChartNormalModel source, ServiceHost host)
        {
            // Returning early means the host and its services are not touched when the cursor is
            // unused. Callers must handle the null result.
            if (!source.IsUseCursor)
            {
                return null;
            }

            var services = host.Services;
            // The cast throws InvalidCastException if the device service returns something that is
            // not an ILocalDevice.
            var localDevice = (ILocalDevice)services.DeviceService.GetLocalDevice();

            // Kind and Count are fixed at 1 here rather than taken from the model.
            return new CursorRenderInfo()
            {
                Visible = ValueFactory.ToAddress(source.CursorVisibility, services.DataModel, services.DeviceService, services.IndexService, services.ClassifyService),
                Address = ValueFactory.ToAddress(source.CursorDataArea, services.DataModel, services.DeviceService, services.IndexService, services.ClassifyService),
                Color = new CursorColorSpec()
                {
                    Value = Torvoto.Presentation.ColorHelper.ToColor(source.CursorColor, localDevice.ColorBits, localDevice.ReverseColor),
                    Kind = 1,
                    Count = 1,
                },
            };
        }

        /// <summary>
        /// ズーム情報変換
        /// </summary>
        /// <param name="source">ズーム情報</param>
        /// <param name="host">参照サービス</param>
        /// <returns>変換したズーム情報</returns>
	    public static CursorAppearance BuildCursorAppearance(this TrendChartNormalModel source, ServiceHost host)
        {
            // Without zoom, the result keeps its default Flag and ZoomTouch.
            var result = new CursorAppearance();

            if (source.IsUseZoom)
            {
                // The two zoom modes are independent bits. Enabling both gives 0x00000001 |
                // 0x00000002 = 0x00000003.
                if (source.IsTwoTouchZoom)
                {
                    result.Flag |= 0x00000001;
                }

                if (source.IsRegisterControlZoom)
                {
                    result.Flag |= 0x00000002;

                    // The host is only dereferenced on this branch, so plain or touch-only zoom
                    // never reads its services.
                    var services = host.Services;
                    result.ZoomTouch = ValueFactory.ToAddress(source.RegisterControlZoom, services.DataModel, services.DeviceService, services.IndexService, services.ClassifyService);
                }
            }

            return result;
        }
	}
}
