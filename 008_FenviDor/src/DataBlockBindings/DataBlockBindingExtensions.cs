/*
 * Extension methods that turn a data block model's cursor, zoom, stop and clear settings into
 * runtime structures for the build. Each enabled feature has its register setting resolved into a
 * Var by RegisterAddressBuilder.BuildServices, using the same six services taken from the build
 * context. A feature whose enable flag is off yields null instead of an object, so callers must
 * accept null for each result. The methods are independent and need no call order.
 */
using BuildContexts;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using VariableFactories;

namespace DataBlockBindings
{
    /// <summary>
    /// 数据块扩展
    /// </summary>
    internal static class DataBlockBindingExtensions
    {
        /// <summary>
        /// 构建竖线控制
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static VernierInf BuildVernierInfo(this FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal.DataBlockNormalModel normal, BuildContext context)
        {
            // Stays null when the cursor is disabled, and null is what gets returned.
            VernierInf vernierInf = null;
            if (normal.IsUseCursor)
            {
                // Fetched once because only the device's ColorBits is needed, for converting the
                // cursor colour below.
                ILocalDevice localDevice = context.Services.GetHmiProjectBuilder().GetLocalDevice();
                vernierInf = new VernierInf();

                // The visibility register goes to _dspCtrl and the data area register to _output;
                // each result is cast to Var, so a different return type would throw
                // InvalidCastException here.
                vernierInf._dspCtrl = (Var)RegisterAddressBuilder.BuildServices(
                    normal.CursorVisibility,
                    context.Services.GetTempStore(),
                    context.Services.GetHmiProjectBuilder(),
                    context.Services.GetAddressLabelService(),
                    context.Services.GetLanguageRes(),
                    context.Services.GetTagLibraryUpdater()
                    );
                vernierInf._output = (Var)RegisterAddressBuilder.BuildServices(
                    normal.CursorDataArea,
                    context.Services.GetTempStore(),
                    context.Services.GetHmiProjectBuilder(),
                    context.Services.GetAddressLabelService(),
                    context.Services.GetLanguageRes(),
                    context.Services.GetTagLibraryUpdater()
                    );

                // Colour byte order depends on the current model and is passed with the device
                // colour depth, so the same CursorColor can encode differently per device.
                bool useBgr = BuildService.Instance.UseBgrForCurrentModel();
                // Pen flag and width are fixed at 1; only the colour comes from the model.
                vernierInf._pen = new TPen
                {
                    _c = ColorHelper.ToColor(normal.CursorColor, localDevice.ColorBits, useBgr),
                    _flag = 1,
                    _width = 1
                };
            }

            return vernierInf;
        }

        /// <summary>
        /// 构建缩放控制
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static ZoomCtrl BuildZoomControl(this FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal.DataBlockNormalModel normal, BuildContext context)
        {
            // Null when zoom is disabled; no flags or register are built then.
            ZoomCtrl zoomCtrl = null;
            if (normal.IsUseZoom)
            {
                zoomCtrl = new ZoomCtrl();

                // Options combine as bits: two-touch sets 0x01 and register control sets 0x02, so
                // enabling both gives _flag 0x03.
                if (normal.IsTwoTouchZoom)
                {
                    zoomCtrl._flag |= 0x01;
                }

                if (normal.IsRegisterControlZoom)
                {
                    zoomCtrl._flag |= 0x02;

                    // _zoomVal is only resolved when register control is chosen; with two-touch
                    // alone it keeps its default value.
                    zoomCtrl._zoomVal = (Var)RegisterAddressBuilder.BuildServices(
                        normal.RegisterControlZoom,
                        context.Services.GetTempStore(),
                        context.Services.GetHmiProjectBuilder(),
                        context.Services.GetAddressLabelService(),
                        context.Services.GetLanguageRes(),
                        context.Services.GetTagLibraryUpdater()
                        );
                }
            }

            return zoomCtrl;
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static Var GetStopControlVar(this FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal.DataBlockNormalModel normal, BuildContext context)
        {
            // Resolves the stop register only when stop control is enabled; otherwise the method
            // falls through to null.
            if (normal.IsStopControl)
                return (Var)RegisterAddressBuilder.BuildServices(
                    normal.StopControl,
                    context.Services.GetTempStore(),
                    context.Services.GetHmiProjectBuilder(),
                    context.Services.GetAddressLabelService(),
                    context.Services.GetLanguageRes(),
                    context.Services.GetTagLibraryUpdater()
                    );

            return null;
        }

        /// <summary>
        /// 清除控制
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static Var GetClearControlVar(this FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal.DataBlockNormalModel normal, BuildContext context)
        {
            // Same pattern as the stop control: the clear register is resolved only when clear
            // control is enabled, else null.
            if (normal.IsClearControl)
                return (Var)RegisterAddressBuilder.BuildServices(
                    normal.ClearControl,
                    context.Services.GetTempStore(),
                    context.Services.GetHmiProjectBuilder(),
                    context.Services.GetAddressLabelService(),
                    context.Services.GetLanguageRes(),
                    context.Services.GetTagLibraryUpdater()
                    );

            return null;
        }
    }
}
