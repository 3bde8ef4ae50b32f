/*
 * Converts a graphics fill model into a packed brush record, made of a flag word and two colors,
 * for build output and for the Win32 drawing struct. CreateBuildBrush does the work. It picks the
 * fill source, which is the model itself or, when both the model and a state model allow it, the
 * state's fill. It then reads the fill type, gradient and colors through small casting helpers and
 * packs them. ToWin32Brush and CopyToWin32Brush route into it and copy the three fields into the
 * Win32 struct, while ColorBitsFunc is shared static state that supplies the project's color
 * depth.
 */
using Torvoto.Core;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components;
using FenviDor.HMIWizard;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Graphicses;
using System;
using System.Runtime.CompilerServices;
using Win32Brush = FenviDor.GraphicsDesigner.Presentation.Win32.TBrush;

namespace GraphicsFillBrushes
{
    /// <summary>
    /// The helpers are extension methods on object that cast to the fill or state interfaces, so a
    /// model of any other type fails with InvalidCastException at its first read.
    /// </summary>
    static class BrushConverter
    {
        /// <summary>
        /// A replaceable source of the color depth. It is read only through InvokeColorBits and
        /// holds the static constructor's default until it is reassigned.
        /// </summary>
        public static Func<int> ColorBitsFunc;

        /// <summary>
        /// Builds the brush in three steps: choose the source, translate orientation and style,
        /// then pack. The state model is consulted only when the model's FillCanChanged is true and
        /// a state model is given. The state's Fill then supplies every fill property. colorBits
        /// and option pass straight through to color parsing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TBrush CreateBuildBrush(this object model, int colorBits, bool option, IGraphStateModel stateModel = null)
        {
            TBrush brush = new TBrush();
            bool useState = false;
            if (IsFillChangeable(model) && stateModel != null)
            {
                useState = GetCanChangeFill(stateModel);
            }
            // stateModel.Fill must itself be an IGraphicsFillModel, since every getter that
            // follows casts source to that interface.
            object source = useState ? GetStateFill(stateModel) : model;
            BackgroundFillType fillType = GetFillType(source);
            // The fill dialog's orientations and tiles, as the brush's group and style (as a window background's).
            GradientOrientationType orientation = BackgroundImages.BackgroundFillBuilder.ToBrushOrientation(GetGradientOrientation(source));
            GradientType gradientType = PieChartBuild.GraphTextFactory.ToBrushGradientStyle(GetGradientType(source));
            // Cross orientation has its own diamond styles, so the four basic styles are remapped
            // here before packing. The Scross case below matches only those diamond names, so any
            // other style leaves the gradient without style bits.
            if (orientation == GradientOrientationType.Scross)
            {
                switch (gradientType)
                {
                    case GradientType.LinearGradient:
                        gradientType = GradientType.LongDiamondGradient;
                        break;
                    case GradientType.RadialGradient:
                        gradientType = GradientType.FlexDiamondGradient;
                        break;
                    case GradientType.AxialGradient:
                        gradientType = GradientType.AxialDiamondGradient;
                        break;
                    case GradientType.OctagonGradient:
                        gradientType = GradientType.DiamondGradient;
                        break;
                }
            }
            string textureUri = GetTextureUri(source);
            string backgroundColor = GetBackgroundFillColor(source);
            string foregroundColor = GetForegroundFillColor(source);
            // UseFill is read from model, not from source, so a model with fill turned off returns
            // a default TBrush even when a state fill would apply.
            if (!GetUseFill(model))
            {
                return new TBrush();
            }
            // The low byte of _flag holds the fill kind: 1 for None and Texture, 3 for solid color
            // and 2 for gradient. Bits 8 and up hold a texture number or a gradient style code. A
            // fill type outside these four leaves _flag at 0.
            switch (fillType)
            {
                case BackgroundFillType.None:
                    brush._flag = 1u;
                    break;
                case BackgroundFillType.Texture:
                    brush._flag = 1u;
                    // The texture number is the collection index plus one, shifted into bits 8 and
                    // up. For index 4, (4+1)<<8 = 1280, so _flag becomes 1281. Convert.ToUInt32
                    // throws OverflowException if index+1 is negative.
                    brush._flag |= ToUnsigned(GetTextureIndexOf(textureUri) + 1) << 8;
                    break;
                case BackgroundFillType.SolidColor:
                    brush._flag = 3u;
                    break;
                case BackgroundFillType.Gradient:
                    // Each constant below is a style code shifted left by 8 and ORed onto the
                    // gradient kind 2. For example, Backward Linear ORs 1280 = 5<<8, giving _flag
                    // 1282. An orientation or style that is not listed leaves _flag at 2.
                    brush._flag = 2u;
                    switch (orientation)
                    {
                        // Forward codes: Linear 1, Radial 0 (so Forward Radial is just 2), Axial
                        // 2, Octagon 3.
                        case GradientOrientationType.Forward:
                            switch (gradientType)
                            {
                                case GradientType.LinearGradient:
                                    brush._flag |= 256u;
                                    break;
                                case GradientType.RadialGradient:
                                    brush._flag |= 0u;
                                    break;
                                case GradientType.AxialGradient:
                                    brush._flag |= 512u;
                                    break;
                                case GradientType.OctagonGradient:
                                    brush._flag |= 768u;
                                    break;
                            }
                            break;
                        // Backward codes run from 4 to 7: Radial 4, Linear 5, Axial 6, Octagon 7.
                        case GradientOrientationType.Backward:
                            switch (gradientType)
                            {
                                case GradientType.LinearGradient:
                                    brush._flag |= 1280u;
                                    break;
                                case GradientType.RadialGradient:
                                    brush._flag |= 1024u;
                                    break;
                                case GradientType.AxialGradient:
                                    brush._flag |= 1536u;
                                    break;
                                case GradientType.OctagonGradient:
                                    brush._flag |= 1792u;
                                    break;
                            }
                            break;
                        // Horizontal codes run from 12 to 15: Radial 12, Linear 13, Octagon 14,
                        // Axial 15.
                        case GradientOrientationType.Horizontal:
                            switch (gradientType)
                            {
                                case GradientType.LinearGradient:
                                    brush._flag |= 3328u;
                                    break;
                                case GradientType.RadialGradient:
                                    brush._flag |= 3072u;
                                    break;
                                case GradientType.AxialGradient:
                                    brush._flag |= 3840u;
                                    break;
                                case GradientType.OctagonGradient:
                                    brush._flag |= 3584u;
                                    break;
                            }
                            break;
                        // Vertical codes run from 16 to 19: Linear 16, Radial 17, Octagon 18,
                        // Axial 19.
                        case GradientOrientationType.Vertical:
                            switch (gradientType)
                            {
                                case GradientType.LinearGradient:
                                    brush._flag |= 4096u;
                                    break;
                                case GradientType.RadialGradient:
                                    brush._flag |= 4352u;
                                    break;
                                case GradientType.AxialGradient:
                                    brush._flag |= 4864u;
                                    break;
                                case GradientType.OctagonGradient:
                                    brush._flag |= 4608u;
                                    break;
                            }
                            break;
                        // Cross codes run from 8 to 11 and are reachable only through the
                        // remapping above: Diamond 8, LongDiamond 9, FlexDiamond 10, AxialDiamond
                        // 11.
                        case GradientOrientationType.Scross:
                            switch (gradientType)
                            {
                                case GradientType.LongDiamondGradient:
                                    brush._flag |= 2304u;
                                    break;
                                case GradientType.FlexDiamondGradient:
                                    brush._flag |= 2560u;
                                    break;
                                case GradientType.AxialDiamondGradient:
                                    brush._flag |= 2816u;
                                    break;
                                case GradientType.DiamondGradient:
                                    brush._flag |= 2048u;
                                    break;
                            }
                            break;
                        // With no orientation, only Linear (21) and Radial (20) get a code; any
                        // other style leaves the style bits empty.
                        case GradientOrientationType.None:
                            switch (gradientType)
                            {
                                case GradientType.LinearGradient:
                                    brush._flag |= 5376u;
                                    break;
                                case GradientType.RadialGradient:
                                    brush._flag |= 5120u;
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // For None and Texture, _pat takes the background color and _bk the foreground color.
            // Every other fill type swaps the two, so for a solid fill _pat holds
            // ForegroundFillColor.
            bool colorFill = fillType == BackgroundFillType.None || fillType == BackgroundFillType.Texture;
            brush._pat = ParseColor(colorFill ? backgroundColor : foregroundColor, colorBits, option);
            brush._bk = ParseColor(colorFill ? foregroundColor : backgroundColor, colorBits, option);
            return brush;
        }

        /// <summary>
        /// Converts without a state model. It passes null as the state through ForwardToWin32Brush
        /// and CopyToWin32Brush, so the model's own fill is always used and option is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Win32Brush ToWin32Brush(this object model, int colorBits)
        {
            return ForwardToWin32Brush(model, colorBits, null);
        }

        /// <summary>
        /// state may be null or an IGraphStateModel; any other object throws InvalidCastException
        /// on the cast. The flag and both colors are copied field by field into a zeroed Win32
        /// struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Win32Brush CopyToWin32Brush(this object model, int colorBits, object state)
        {
            TBrush buildBrush = CreateBuildBrush(model, colorBits, false, (IGraphStateModel)state);
            Win32Brush brush = default(Win32Brush);
            brush._bk = buildBrush._bk;
            brush._flag = buildBrush._flag;
            brush._pat = buildBrush._pat;
            return brush;
        }

        /// <summary>
        /// True when the model's fill may be replaced by a state's fill. The model must implement
        /// IGraphicsFillModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsFillChangeable(this object a)
        {
            return ((IGraphicsFillModel)a).FillCanChanged;
        }

        /// <summary>
        /// Read from the state model; it decides whether the state's fill overrides the model's.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetCanChangeFill(this object a)
        {
            return ((IGraphStateModel)a).CanChangeFill;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BackgroundFillType GetFillType(this object a)
        {
            return ((IGraphicsFillModel)a).FillType;
        }

        /// <summary>
        /// Returns the state's fill as object so that the same IGraphicsFillModel getters can read
        /// it as the source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStateFill(this object a)
        {
            return ((IGraphStateModel)a).Fill;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static GradientOrientationType GetGradientOrientation(this object a)
        {
            return ((IGraphicsFillModel)a).GradientOrientation;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static GradientType GetGradientType(this object a)
        {
            return ((IGraphicsFillModel)a).GradientType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetTextureUri(this object a)
        {
            return ((IGraphicsFillModel)a).TextureUri;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetBackgroundFillColor(this object a)
        {
            return ((IGraphicsFillModel)a).BackgroundFillColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetForegroundFillColor(this object a)
        {
            return ((IGraphicsFillModel)a).ForegroundFillColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseFill(this object a)
        {
            return ((IGraphicsFillModel)a).UseFill;
        }

        /// <summary>
        /// Looks up a texture's position in TextureCollection by its URI. CreateBuildBrush adds one
        /// to it before packing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTextureIndexOf(this string a)
        {
            return TextureCollection.GetTextureIndex(a);
        }

        /// <summary>
        /// Checked conversion: Convert.ToUInt32 throws OverflowException for negative input instead
        /// of wrapping it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToUnsigned(this int a)
        {
            return Convert.ToUInt32(a);
        }

        /// <summary>
        /// Turns a color string into a packed uint via ColorHelper.ToColor, passing the color depth
        /// and option through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ParseColor(this string a, int b, bool c)
        {
            return ColorHelper.ToColor(a, b, c);
        }

        /// <summary>
        /// Passes its arguments on to CopyToWin32Brush unchanged; ToWin32Brush calls it with a null
        /// state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Win32Brush ForwardToWin32Brush(this object a, int b, object c)
        {
            return a.CopyToWin32Brush(b, c);
        }

        /// <summary>
        /// Returns the current color depth by calling whatever delegate ColorBitsFunc holds at the
        /// moment of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InvokeColorBits()
        {
            return ColorBitsFunc();
        }

        /// <summary>
        /// Installs the default ColorBitsFunc once, before the class is first used. The delegate
        /// asks AppService for the current project info on each call rather than once at setup, so
        /// a later change of project is picked up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static BrushConverter()
        {
            ColorBitsFunc = new Func<int>(() =>
            {
                HMIProjectInfo projectInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");
                // Without a current project, a depth of 16 is assumed.
                if (projectInfo == null)
                {
                    return 16;
                }
                return projectInfo.ColorBits;
            });
        }
    }
}
