/*
 * Extension methods that turn a data block model's cursor, zoom, stop and clear settings into
 * build structures. Each method first checks the model's switch for its feature and returns null
 * when that feature is off, so callers must handle null. Address-bound settings are resolved by
 * RegisterCompiler.BuildAddressValue with the same five services taken from the build context. The
 * methods share no state and can be called in any order.
 */
using AddressCompiler;
using BuildContexts;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;

namespace CursorZoomHelpers
{
    /// <summary>
    /// データブロック拡張
    /// </summary>
    internal static class CursorZoomMapper
    {
        /// <summary>
        /// カーソル情報取得
        /// </summary>
        /// <param name="model">データブロックモデル</param>
        /// <param name="context">ビルドコンテキスト</param>
        /// <returns>カーソル情報</returns>
        public static VernierInf BuildVernierInfo(this DataBlockNormalModel model, IBuildContext context)
        {
            // Stays null when the cursor is unused, so the caller gets null rather than an empty
            // cursor structure.
            VernierInf vernier = null;

            if (model.IsUseCursor)
            {
                var services = context.Services;
                // The local device is read once because its ColorBits drives the colour conversion
                // of the pen below.
                var localDevice = services.HmiProjectService().GetLocalDevice();

                vernier = new VernierInf();
                // The visibility setting and the data area are each resolved to an address value
                // through the same services.
                vernier._dspCtrl = RegisterCompiler.BuildAddressValue(model.CursorVisibility, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                vernier._output = RegisterCompiler.BuildAddressValue(model.CursorDataArea, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                // Only the pen colour comes from the model; it is converted to the device's colour
                // depth, in BGR order when the current model uses it.
                vernier._pen = new TPen
                {
                    _c = ColorHelper.ToColor(model.CursorColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _flag = 1, // - 線（スタイル）固定
                    _width = 1, // - 太さ
                };
            }

            return vernier;
        }

        /// <summary>
        /// ズーム情報取得
        /// </summary>
        /// <param name="model">データブロックモデル</param>
        /// <param name="context">ビルドコンテキスト</param>
        /// <returns>ズーム情報</returns>
        public static ZoomCtrl BuildZoomControl(this DataBlockNormalModel model, IBuildContext context)
        {
            // Stays null unless zoom is enabled on the model.
            ZoomCtrl zoom = null;

            if (model.IsUseZoom)
            {
                zoom = new ZoomCtrl();

                // Options are ORed into one flag word, so both can be set together: two-touch plus
                // register control gives 1 | 2 = 3.
                if (model.IsTwoTouchZoom)
                {
                    zoom._flag |= 1u;
                }

                if (model.IsRegisterControlZoom)
                {
                    zoom._flag |= 2u;

                    // The zoom register is resolved only for register-controlled zoom; otherwise
                    // _zoomVal keeps the value it has on a new ZoomCtrl.
                    var services = context.Services;
                    zoom._zoomVal = RegisterCompiler.BuildAddressValue(model.RegisterControlZoom, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }
            }
            else
            {
                return null;
            }

            return zoom;
        }

        /// <summary>
        /// ストップの変数シンボル作成
        /// </summary>
        /// <param name="model">データブロックモデル</param>
        /// <param name="context">ビルドコンテキスト</param>
        /// <returns>変数シンボル</returns>
        public static Var BuildStopControl(this DataBlockNormalModel model, IBuildContext context)
        {
            // The stop address is resolved only when stop control is enabled; otherwise the caller
            // gets null.
            if (model.IsStopControl)
            {
                var services = context.Services;
                return RegisterCompiler.BuildAddressValue(model.StopControl, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }
            return null;
        }

        /// <summary>
        /// クリアの変数シンボル作成
        /// </summary>
        /// <param name="model">データブロックモデル</param>
        /// <param name="context">ビルドコンテキスト</param>
        /// <returns>変数シンボル</returns>
        public static Var BuildClearControl(this DataBlockNormalModel model, IBuildContext context)
        {
            // The clear address is resolved only when clear control is enabled; otherwise null is
            // returned.
            if (model.IsClearControl)
            {
                var services = context.Services;
                return RegisterCompiler.BuildAddressValue(model.ClearControl, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }
            return null;
        }
    }
}
