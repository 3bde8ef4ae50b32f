/*
 * Turns the line settings of graphic models into pen records. Each builder casts an untyped model
 * to a dash-style model and returns an empty pen when the line is off; otherwise it fills the dash
 * code, width and color, with the color going through ColorHelper. BuildBorderPen alone lets a
 * graph state override the color, and ConvertPen reuses it, with the color flag forced to false,
 * to fill a Win32 pen. CreatePenFromStyle builds the same record from raw values without any
 * model.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using Win32Pen = FenviDor.GraphicsDesigner.Presentation.Win32.TPen;

namespace PenStyleConversion
{
    /// <summary>
    /// Converts element line settings into TPen records; dash codes are 1 Solid, 2 Dash, 3 Dot, 4
    /// DashDot, 5 DashDotDot, and any other style leaves the code as the default of a new TPen.
    /// </summary>
    static class PenExtensions
    {
        /// <summary>
        /// Casts model to IGraphicDashStyleModel, so any other type throws InvalidCastException.
        /// State may be omitted, and then the model's own line color is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen BuildBorderPen(this object model, int colorMode, bool colorFlag, IGraphStateModel state = default(IGraphStateModel))
        {
            var pen = new TPen();

            // When the line is unused the pen returns here with no width or color set, so callers
            // receive the bare defaults of a new TPen.
            if (!((IGraphicDashStyleModel)model).IsLineUsed)
            {
                return pen;
            }
            else
            {
                var dashStyle = ((IGraphicDashStyleModel)model).LineDashStyle;

                switch (dashStyle)
                {
                    case DashStyleType.Solid:

                        pen._flag = 1;

                        break;

                    case DashStyleType.Dot:

                        pen._flag = 3;

                        break;

                    case DashStyleType.Dash:

                        pen._flag = 2;

                        break;

                    case DashStyleType.DashDot:

                        pen._flag = 4;

                        break;

                    case DashStyleType.DashDotDot:

                        pen._flag = 5;

                        break;
                }
            }

            // Convert.ToUInt16 throws OverflowException for a width below 0 or above 65535, after
            // the dash code has already been chosen.
            pen._width = Convert.ToUInt16(((IGraphicDashStyleModel)model).LineWidth);

            // The state color wins only when all three conditions hold: the model allows the line
            // to change, a state was passed, and that state permits border changes. For example,
            // LineCanChanged true with a null state still uses LineColor.
            pen._c = ((IGraphicDashStyleModel)model).LineCanChanged && state != default(IGraphStateModel) && state.CanChangeBorder ? ColorHelper.ToColor(state.BorderColor, colorMode, colorFlag) : ColorHelper.ToColor(((IGraphicDashStyleModel)model).LineColor, colorMode, colorFlag);

            return pen;
        }

        /// <summary>
        /// Follows the same steps as BuildBorderPen but casts to the GraphicsDashStyleBaseModel
        /// class and takes no state, so the color always comes from LineColor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen BuildLinePen(this object model, int colorMode, bool colorFlag)
        {
            var pen = new TPen();

            if (!((GraphicsDashStyleBaseModel)model).IsLineUsed)
            {
                return pen;
            }
            else
            {
                DashStyleType dashStyle = ((GraphicsDashStyleBaseModel)model).LineDashStyle;

                switch (dashStyle)
                {
                    case DashStyleType.Solid:

                        pen._flag = 1;

                        break;

                    case DashStyleType.Dot:

                        pen._flag = 3;

                        break;

                    case DashStyleType.Dash:

                        pen._flag = 2;

                        break;

                    case DashStyleType.DashDot:

                        pen._flag = 4;

                        break;

                    case DashStyleType.DashDotDot:

                        pen._flag = 5;

                        break;
                }
            }

            pen._width = Convert.ToUInt16(((GraphicsDashStyleBaseModel)model).LineWidth);

            pen._c = ColorHelper.ToColor(((GraphicsDashStyleBaseModel)model).LineColor, colorMode, colorFlag);

            return pen;
        }

        /// <summary>
        /// The body matches BuildLinePen step for step. Because no builder calls a shared helper, a
        /// change to the dash mapping must be made in each one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen BuildStyledPen(this object model, int colorMode, bool colorFlag)
        {
            var pen = new TPen();

            if (!((GraphicsDashStyleBaseModel)model).IsLineUsed)
            {
                return pen;
            }
            else
            {
                DashStyleType dashStyle = ((GraphicsDashStyleBaseModel)model).LineDashStyle;

                switch (dashStyle)
                {
                    case DashStyleType.Solid:

                        pen._flag = 1;

                        break;

                    case DashStyleType.Dot:

                        pen._flag = 3;

                        break;

                    case DashStyleType.Dash:

                        pen._flag = 2;

                        break;

                    case DashStyleType.DashDot:

                        pen._flag = 4;

                        break;

                    case DashStyleType.DashDotDot:

                        pen._flag = 5;

                        break;
                }
            }

            pen._width = Convert.ToUInt16(((GraphicsDashStyleBaseModel)model).LineWidth);

            pen._c = ColorHelper.ToColor(((GraphicsDashStyleBaseModel)model).LineColor, colorMode, colorFlag);

            return pen;
        }

        /// <summary>
        /// Builds a pen from raw values with no IsLineUsed check, so width and color are set even
        /// when the style matches no case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen CreatePenFromStyle(DashStyleType dashStyle, ushort width, uint color)
        {
            var pen = new TPen();

            switch (dashStyle)
            {
                case DashStyleType.Solid:

                    // The code is ORed into the _flag of the fresh pen rather than assigned as in
                    // the builders above.
                    pen._flag |= 1;

                    break;

                case DashStyleType.Dot:

                    pen._flag |= 3;

                    break;

                case DashStyleType.Dash:

                    pen._flag |= 2;

                    break;

                case DashStyleType.DashDot:

                    pen._flag |= 4;

                    break;

                case DashStyleType.DashDotDot:

                    pen._flag |= 5;

                    break;
            }

            pen._width = width;
            pen._c = color;

            return pen;
        }

        /// <summary>
        /// Passes a null state, so the Win32 pen always takes the model's LineColor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Win32Pen GetWin32Pen(this object model, int colorMode)
        {
            return model.ConvertPen(colorMode, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Win32Pen ConvertPen(this object model, int colorMode, object state)
        {
            // A non-null state that is not an IGraphStateModel throws InvalidCastException here.
            // The color flag is fixed to false for every Win32 pen built this way.
            var borderPen = model.BuildBorderPen(colorMode, false, (IGraphStateModel)state);

            // The three fields are copied one by one from the built TPen into the Win32 pen, so an
            // unused line carries the empty TPen's flag, width and color across unchanged.
            var pen = new Win32Pen();

            pen._flag = borderPen._flag;

            pen._width = borderPen._width;

            pen._c = borderPen._c;

            return pen;
        }
    }
}
