/*
 * Builds a ListTableInf record for a table drawing from its model settings and the local device of
 * the build context. CreateTableInfo finds the device through the context's services. It then
 * reads each model property through a small non-inlined accessor and turns every color string into
 * a uint, using the device's ColorBits and the build service's BGR setting. Finally it fills the
 * flag bits, brushes and pens. It may write a default parity color back into the model.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using BuildServices;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts;
using PenStyleConversion;
namespace TableRendering
{
    internal static class TableDrawingConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ListTableInf CreateTableInfo(this object tableDrawing, object buildContext)
        {
            ILocalDevice localDevice;
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");
            // The lookup chain is context Services, then HmiProjectService, then GetLocalDevice.
            // The device's ColorBits is read again for each color conversion.
            localDevice = (ILocalDevice)ResolveLocalDevice(GetDeviceProvider(GetServices(buildContext)));
            var info = new ListTableInf();
            // Flag bits: 256 marks row split lines, 512 column split lines and 1024 parity rows.
            // With both split lines on and parity off, _flag ends as 768.
            if (ReadUseRowSplitLine(tableDrawing))
                info._flag |= 256u;
            if (ReadUseColumnSplitLine(tableDrawing))
                info._flag |= 512u;
            // Background and pattern are both set to the same converted color, with brush flag 1.
            // The title brush below is built the same way.
            info._gridBrh = new TBrush { _flag = 1, _bk = ConvertToColor(ReadTableBackgroundColor(tableDrawing), ReadColorBits(localDevice), IsBuildServiceActive(GetBuildService())), _pat = ConvertToColor(ReadTableBackgroundColor(tableDrawing), ReadColorBits(localDevice), IsBuildServiceActive(GetBuildService())) };
            info._titleBrh = new TBrush { _flag = 1, _bk = ConvertToColor(ReadTitleBackgroundColor(tableDrawing), ReadColorBits(localDevice), IsBuildServiceActive(GetBuildService())), _pat = ConvertToColor(ReadTitleBackgroundColor(tableDrawing), ReadColorBits(localDevice), IsBuildServiceActive(GetBuildService())) };
            // A disabled outline border gets width 0 whatever OutlineBorderSize holds. Otherwise
            // the double size is rounded by Convert.ToUInt16, so 1.6 gives 2.
            info._frmPen = (TPen)CreatePen(ReadOutlineBorderDashStyle(tableDrawing), ReadDisableOutlineBorder(tableDrawing) ? ConvertIntToUShort(0) : ConvertToUShort(ReadOutlineBorderSize(tableDrawing)), ConvertToColor(ReadOutlineBorderColor(tableDrawing), ReadColorBits(localDevice), IsBuildServiceActive(GetBuildService())));
            info._divPen = (TPen)CreatePen(ReadSplitlineDashStyle(tableDrawing), ConvertToUShort(ReadSplitlineSize(tableDrawing)), ConvertToColor(ReadSplitlineColor(tableDrawing), ReadColorBits(localDevice), IsBuildServiceActive(GetBuildService())));
            if (ReadUseParityColor(tableDrawing))
            {
                // This step changes the caller's model. A null or empty ParityColor is replaced by
                // "#FFEBEBEB" before the brush is built.
                if (IsEmptyString(ReadParityColor(tableDrawing)))
                    SetParityColor(tableDrawing, "#FFEBEBEB");
                // After that default is applied, this test passes unless the setter leaves the
                // value null or empty. When it passes, the parity bit and the interlace brush are
                // set.
                if (ReadParityColor(tableDrawing) != null && IsStringDifferent(ReadParityColor(tableDrawing), ""))
                {
                    info._flag |= 1024u;
                    info._interlaceBrh = new TBrush { _flag = 1, _bk = ConvertToColor(ReadParityColor(tableDrawing), ReadColorBits(localDevice), IsBuildServiceActive(GetBuildService())), _pat = ConvertToColor(ReadParityColor(tableDrawing), ReadColorBits(localDevice), IsBuildServiceActive(GetBuildService())) };
                }
            }
            // When UseParityColor is false, _interlaceBrh keeps the default that new
            // ListTableInf() gives it.
            return info;
        }
        /// <summary>
        /// Each accessor takes object and casts it, so an argument of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object GetServices(object a) { return ((IBuildContext)a).Services; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object GetDeviceProvider(object a) { return ((HmiServiceContainer)a).HmiProjectService(); }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object ResolveLocalDevice(object a) { return ((IReadonlyDeviceService)a).GetLocalDevice(); }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool ReadUseRowSplitLine(object a) { return ((TableDrawingModel)a).UseRowSplitLine; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool ReadUseColumnSplitLine(object a) { return ((TableDrawingModel)a).UseColumnSplitLine; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object ReadTableBackgroundColor(object a) { return ((TableDrawingModel)a).TableBackgroundColor; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static int ReadColorBits(object a) { return ((ILocalDevice)a).ColorBits; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object GetBuildService() { return BuildService.Instance; }
        /// <summary>
        /// The result is passed as the third argument of ColorHelper.ToColor, which selects the BGR
        /// handling for the current model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool IsBuildServiceActive(object a) { return ((BuildService)a).UseBgrForCurrentModel(); }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static uint ConvertToColor(object a, int b, bool c) { return ColorHelper.ToColor((string)a, b, c); }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object ReadTitleBackgroundColor(object a) { return ((TableDrawingModel)a).TitleBackgroundColor; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static DashStyleType ReadOutlineBorderDashStyle(object a) { return ((TableDrawingModel)a).OutlineBorderDashStyle; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool ReadDisableOutlineBorder(object a) { return ((TableDrawingModel)a).DisableOutlineBorder; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static double ReadOutlineBorderSize(object a) { return ((TableDrawingModel)a).OutlineBorderSize; }
        /// <summary>
        /// Convert.ToUInt16(double) rounds to the nearest even value on ties, so 2.5 gives 2.
        /// Values below 0 or above 65535 throw OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static ushort ConvertToUShort(double a) { return Convert.ToUInt16(a); }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static ushort ConvertIntToUShort(int a) { return Convert.ToUInt16(a); }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object ReadOutlineBorderColor(object a) { return ((TableDrawingModel)a).OutlineBorderColor; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object CreatePen(DashStyleType a, ushort b, uint c) { return PenExtensions.CreatePenFromStyle(a, b, c); }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static DashStyleType ReadSplitlineDashStyle(object a) { return ((TableDrawingModel)a).SplitlineDashStyle; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static double ReadSplitlineSize(object a) { return ((TableDrawingModel)a).SplitlineSize; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object ReadSplitlineColor(object a) { return ((TableDrawingModel)a).SplitlineColor; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool ReadUseParityColor(object a) { return ((TableDrawingModel)a).UseParityColor; }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object ReadParityColor(object a) { return ((TableDrawingModel)a).ParityColor; }
        /// <summary>
        /// Null counts as empty here, so a missing ParityColor also receives the default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool IsEmptyString(object a) { return String.IsNullOrEmpty((string)a); }
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void SetParityColor(object a, object b) { ((TableDrawingModel)a).ParityColor = (string)b; }
        /// <summary>
        /// This is an ordinal value comparison of strings, so null and "" count as different.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool IsStringDifferent(object a, object b) { return (string)a != (string)b; }
        }
}
