/*
 * Converts line-style model objects, passed in as plain object, into pen structs. Each builder
 * maps the DashStyleType to a flag code, rounds the double width to a ushort and turns the color
 * string into a uint with ColorHelper.ToColor, using the dpi and alpha arguments. The border path
 * can swap in a state model's border color. The Win32 TPenEx entry points run ToPen through
 * ForwardToPen to ConvertToPen, which builds a border pen without alpha and copies its fields.
 * Every property read goes through a small casting helper, so passing the wrong model type fails
 * at the first read.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components;
using TPen = FenviDor.Build.Common.Structs.TPen;
using TPenEx = FenviDor.GraphicsDesigner.Presentation.Win32.TPen;

namespace PenServices
{
    internal static class GraphicPenExtensions
    {
        /// <summary>
        /// Flag codes written into _flag, one per DashStyleType handled in the switches below; a
        /// style not listed in a switch leaves _flag as the new pen had it.
        /// </summary>
        private const int PenSolid = 1;
        private const int PenDash = 2;
        private const int PenDot = 3;
        private const int PenDashDot = 4;
        private const int PenDashDotDot = 5;

        /// <summary>
        /// 把类型转化为TPen（重构自定义控件）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen BuildBorderPen(this object obj, int dpiX, bool isAlpha, IGraphStateModel graphStateModel = null)
        {
            // When the line is unused, the freshly constructed pen is returned with no flag, width
            // or color set, so callers get whatever defaults TPen carries.
            TPen pen = new TPen();
            if (!ReadIsLineUsed(obj))
            {
                return pen;
            }

            // A DashStyleType value outside these five cases falls through with _flag untouched,
            // while width and color are still filled in below.
            switch (ReadLineDashStyle(obj))
            {
                case DashStyleType.Solid:
                    pen._flag = PenSolid;
                    break;
                case DashStyleType.Dash:
                    pen._flag = PenDash;
                    break;
                case DashStyleType.Dot:
                    pen._flag = PenDot;
                    break;
                case DashStyleType.DashDot:
                    pen._flag = PenDashDot;
                    break;
                case DashStyleType.DashDotDot:
                    pen._flag = PenDashDotDot;
                    break;
            }

            // Width is rounded, not truncated: 1.4 becomes 1 and 2.5 becomes 2 under banker's
            // rounding, while a width above 65535.5 or below -0.5 throws OverflowException.
            pen._width = ToUInt16Width(ReadLineWidth(obj));
            // The state model's border color replaces the line color only when all three hold: the
            // line allows changes, a state model was passed, and it reports CanChangeBorder.
            // Because && short-circuits, ReadCanChangeBorder is never called with null. For
            // example, LineCanChanged true with no state model still uses LineColor.
            pen._c = ReadLineCanChanged(obj) && graphStateModel != null && ReadCanChangeBorder(graphStateModel)
                ? ToColorValue(ReadBorderColor(graphStateModel), dpiX, isAlpha)
                : ToColorValue(ReadLineColor(obj), dpiX, isAlpha);
            return pen;
        }

        /// <summary>
        /// GraphicsDashStyleBaseModel类型的Line转化为TPen
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen BuildDashPen(this object obj, int dpiX, bool isAlpha)
        {
            // Same flow as BuildBorderPen, but it reads the GraphicsDashStyleBaseModel properties
            // and has no border-color override.
            TPen pen = new TPen();
            if (!ReadBaseIsLineUsed(obj))
            {
                return pen;
            }

            switch (ReadBaseLineDashStyle(obj))
            {
                case DashStyleType.Solid:
                    pen._flag = PenSolid;
                    break;
                case DashStyleType.Dash:
                    pen._flag = PenDash;
                    break;
                case DashStyleType.Dot:
                    pen._flag = PenDot;
                    break;
                case DashStyleType.DashDot:
                    pen._flag = PenDashDot;
                    break;
                case DashStyleType.DashDotDot:
                    pen._flag = PenDashDotDot;
                    break;
            }

            pen._width = ToUInt16Width(ReadBaseLineWidth(obj));
            pen._c = ToColorValue(ReadBaseLineColor(obj), dpiX, isAlpha);
            return pen;
        }

        /// <summary>
        /// 控件使用的Line的TPen（GraphicsDashStyleBaseModel）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen BuildStrokePen(this object obj, int dpiX, bool isAlpha)
        {
            // Builds its pen by the same steps and property reads as BuildDashPen.
            TPen pen = new TPen();
            if (!ReadBaseIsLineUsed(obj))
            {
                return pen;
            }

            switch (ReadBaseLineDashStyle(obj))
            {
                case DashStyleType.Solid:
                    pen._flag = PenSolid;
                    break;
                case DashStyleType.Dash:
                    pen._flag = PenDash;
                    break;
                case DashStyleType.Dot:
                    pen._flag = PenDot;
                    break;
                case DashStyleType.DashDot:
                    pen._flag = PenDashDot;
                    break;
                case DashStyleType.DashDotDot:
                    pen._flag = PenDashDotDot;
                    break;
            }

            pen._width = ToUInt16Width(ReadBaseLineWidth(obj));
            pen._c = ToColorValue(ReadBaseLineColor(obj), dpiX, isAlpha);
            return pen;
        }

        /// <summary>
        /// 由线型、线宽和颜色生成TPen
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen CreatePenFromDashStyle(DashStyleType dashStyle, ushort lineWidth, uint lineColor)
        {
            // The dash code is ORed into _flag rather than assigned, so the result matches the
            // other builders only while a new TPen starts with a zero flag.
            TPen pen = new TPen();
            switch (dashStyle)
            {
                case DashStyleType.Solid:
                    pen._flag |= PenSolid;
                    break;
                case DashStyleType.Dash:
                    pen._flag |= PenDash;
                    break;
                case DashStyleType.Dot:
                    pen._flag |= PenDot;
                    break;
                case DashStyleType.DashDot:
                    pen._flag |= PenDashDot;
                    break;
                case DashStyleType.DashDotDot:
                    pen._flag |= PenDashDotDot;
                    break;
            }

            // Width and color are stored as given, with no rounding, dpi handling or color
            // conversion.
            pen._width = lineWidth;
            pen._c = lineColor;
            return pen;
        }

        /// <summary>
        /// Line的以TPenEx(Win32的pen)返回
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPenEx ToPen(this object obj, int dpiX)
        {
            // Passes a null state model, so the border-color override in BuildBorderPen can never
            // apply on this path.
            return ForwardToPen(obj, dpiX, null);
        }

        /// <summary>
        /// Line的以TPenEx(Win32的pen)返回
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPenEx ConvertToPen(this object obj, int dpiX, object graphStateModel)
        {
            // Alpha is always off here. A graphStateModel that does not implement IGraphStateModel
            // throws InvalidCastException on this cast, while null passes through and simply
            // disables the override.
            TPen pen = BuildBorderPen(obj, dpiX, false, (IGraphStateModel)graphStateModel);
            // Copies only the three fields the two pen structs share; any other TPenEx field keeps
            // its default value.
            TPenEx tPenEx = default(TPenEx);
            tPenEx._c = pen._c;
            tPenEx._flag = pen._flag;
            tPenEx._width = pen._width;
            return tPenEx;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsLineUsed(object obj)
        {
            // Each reader casts the raw object. A null obj throws NullReferenceException, and an
            // object of another type throws InvalidCastException.
            return ((IGraphicDashStyleModel)obj).IsLineUsed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DashStyleType ReadLineDashStyle(object obj)
        {
            return ((IGraphicDashStyleModel)obj).LineDashStyle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ReadLineWidth(object obj)
        {
            return ((IGraphicDashStyleModel)obj).LineWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16Width(double width)
        {
            // Convert.ToUInt16 rounds half to even and throws OverflowException outside the ushort
            // range.
            return Convert.ToUInt16(width);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadLineCanChanged(object obj)
        {
            return ((IGraphicDashStyleModel)obj).LineCanChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadCanChangeBorder(object graphStateModel)
        {
            return ((IGraphStateModel)graphStateModel).CanChangeBorder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadLineColor(object obj)
        {
            return ((IGraphicDashStyleModel)obj).LineColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object color, int dpiX, bool isAlpha)
        {
            // The color must be a string or null; any other object throws InvalidCastException
            // before ColorHelper.ToColor runs.
            return ColorHelper.ToColor((string)color, dpiX, isAlpha);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadBorderColor(object graphStateModel)
        {
            return ((IGraphStateModel)graphStateModel).BorderColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadBaseIsLineUsed(object obj)
        {
            // These readers require GraphicsDashStyleBaseModel, a different type from the
            // IGraphicDashStyleModel readers above. As a result, BuildBorderPen and the two
            // base-model builders each accept only their own model kind.
            return ((GraphicsDashStyleBaseModel)obj).IsLineUsed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DashStyleType ReadBaseLineDashStyle(object obj)
        {
            return ((GraphicsDashStyleBaseModel)obj).LineDashStyle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ReadBaseLineWidth(object obj)
        {
            return ((GraphicsDashStyleBaseModel)obj).LineWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadBaseLineColor(object obj)
        {
            return ((GraphicsDashStyleBaseModel)obj).LineColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TPenEx ForwardToPen(object obj, int dpiX, object graphStateModel)
        {
            // Only ToPen reaches this method, and it forwards its arguments unchanged to
            // ConvertToPen.
            return ConvertToPen(obj, dpiX, graphStateModel);
        }
    }
}
