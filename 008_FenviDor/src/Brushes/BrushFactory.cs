/*
 * Converts a fill model into packed brush records made of a flag word and two colors.
 * CreateFillBrush decides whether the fill comes from the model or from a state model. It then
 * encodes the fill type in the low bits of _flag and the texture or gradient style from bit 8 up,
 * and converts the two color strings with ColorHelper. BuildWin32Brush and CreateWin32Brush run
 * the same conversion and copy the three fields into the Win32 TBrush type. ColorBitsSource is a
 * replaceable static delegate that supplies the color depth on demand.
 */
using System;
using Torvoto.Core;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.HMIWizard;

namespace BrushFactories
{
    /// <summary>
    /// 填充画刷转换
    /// </summary>
    internal static class BrushFactory
    {
        /// <summary>
        /// 获取当前工程的颜色位数，无工程时为16
        /// </summary>
        public static Func<int> ColorBitsSource = () => {
            // Called fresh on every invocation, so the result follows whichever project is current
            // at that moment; with no project info it falls back to 16.
            HMIProjectInfo info = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");
            return info == null ? 16 : info.ColorBits;
        };

        /// <summary>
        /// 返回当前工程的颜色位数
        /// </summary>
        public static int InvokeColorBits() {
            // Calls whatever delegate ColorBitsSource currently holds, so a caller that reassigned
            // it changes the result here; a null delegate throws NullReferenceException.
            return ColorBitsSource();
        }

        /// <summary>
        /// 将模型转为TBrush对象
        /// </summary>
        /// <param name="fillModel">填充的数据模型</param>
        /// <param name="colorBits">颜色位数</param>
        /// <param name="isColorReal">是否使用真实颜色</param>
        /// <param name="stateModel">作为参照的状态模型，允许改变填充时使用其填充</param>
        public static TBrush CreateFillBrush(this object fillModel, int colorBits, bool isColorReal, IGraphStateModel stateModel = null) {
            // Starts empty; fields are set below only for the fill types the switch recognises.
            TBrush tBrush = new TBrush();
            // The state fill is used only when all three hold: the model allows its fill to
            // change, a state model is given, and that state allows fill changes; otherwise the
            // model's own fill is read. fillModel must implement IGraphicsFillModel or the cast
            // throws InvalidCastException.
            bool useStateFill = ((IGraphicsFillModel)fillModel).FillCanChanged && stateModel != null && stateModel.CanChangeFill;
            IGraphicsFillModel fill = useStateFill ? (IGraphicsFillModel)stateModel.Fill : (IGraphicsFillModel)fillModel;
            BackgroundFillType fillType = fill.FillType;
            GradientOrientationType gradientOrientation = fill.GradientOrientation;
            GradientType gradientType = fill.GradientType;
            // Center orientation is encoded with the Center* gradient types, so the plain types
            // are remapped first; without this the CenterGradient branch below would match none of
            // its cases and leave only the base flag 2.
            if (gradientOrientation == GradientOrientationType.CenterGradient) {
                switch (gradientType) {
                    case GradientType.LinearGradient:
                        gradientType = GradientType.CenterLinearGradient;
                        break;
                    case GradientType.RoundGradient:
                        gradientType = GradientType.CenterRoundGradient;
                        break;
                    case GradientType.DiagonalGradient:
                        gradientType = GradientType.CenterDiagonalGradient;
                        break;
                    case GradientType.ColorInterpolation:
                        gradientType = GradientType.CenterColorInterpolation;
                        break;
                }
            }
            string textureUri = fill.TextureUri;
            string backgroundColor = fill.BackgroundFillColor;
            string foregroundColor = fill.ForegroundFillColor;
            // UseFill is read from fillModel itself, even when the colors come from the state
            // fill; when it is false, an unset TBrush is returned and no colors are converted.
            if (!((IGraphicsFillModel)fillModel).UseFill) {
                return new TBrush();
            }
            switch (fillType) {
                case BackgroundFillType.SolidColor:
                    tBrush._flag = 1u;
                    break;
                case BackgroundFillType.Texture:
                    tBrush._flag = 1u;
                    // Texture index plus one is stored from bit 8 upward. For example, index 4
                    // gives 5 << 8 = 0x500, so _flag becomes 0x501. An index below -1 would make
                    // Convert.ToUInt32 throw OverflowException.
                    tBrush._flag |= Convert.ToUInt32(TextureCollection.GetTextureIndex(textureUri) + 1) << 8;
                    break;
                case BackgroundFillType.None:
                    // With None, only the flag is set here; the color fields are still filled
                    // below using the non-solid ordering.
                    tBrush._flag = 3u;
                    break;
                case BackgroundFillType.Gradient:
                    // Gradient style goes into the bits from 8 up, chosen by orientation and then
                    // by gradient type. For example, vertical with diagonal gives 2 | 0x0600 =
                    // 0x602. A horizontal round gradient adds 0, so it stays 0x002.
                    tBrush._flag = 2u;
                    // An orientation or type pairing with no case here leaves _flag at 2, with no
                    // style bits.
                    switch (gradientOrientation) {
                        case GradientOrientationType.HorizontalGradient:
                            switch (gradientType) {
                                case GradientType.LinearGradient:
                                    tBrush._flag |= 0x0100u;
                                    break;
                                case GradientType.RoundGradient:
                                    tBrush._flag |= 0x0000u;
                                    break;
                                case GradientType.DiagonalGradient:
                                    tBrush._flag |= 0x0200u;
                                    break;
                                case GradientType.ColorInterpolation:
                                    tBrush._flag |= 0x0300u;
                                    break;
                            }
                            break;
                        case GradientOrientationType.VerticalGradient:
                            switch (gradientType) {
                                case GradientType.LinearGradient:
                                    tBrush._flag |= 0x0500u;
                                    break;
                                case GradientType.RoundGradient:
                                    tBrush._flag |= 0x0400u;
                                    break;
                                case GradientType.DiagonalGradient:
                                    tBrush._flag |= 0x0600u;
                                    break;
                                case GradientType.ColorInterpolation:
                                    tBrush._flag |= 0x0700u;
                                    break;
                            }
                            break;
                        case GradientOrientationType.ForwardDiagonalGradient:
                            switch (gradientType) {
                                case GradientType.LinearGradient:
                                    tBrush._flag |= 0x0D00u;
                                    break;
                                case GradientType.RoundGradient:
                                    tBrush._flag |= 0x0C00u;
                                    break;
                                case GradientType.DiagonalGradient:
                                    tBrush._flag |= 0x0F00u;
                                    break;
                                case GradientType.ColorInterpolation:
                                    tBrush._flag |= 0x0E00u;
                                    break;
                            }
                            break;
                        case GradientOrientationType.BackwardDiagonalGradient:
                            switch (gradientType) {
                                case GradientType.LinearGradient:
                                    tBrush._flag |= 0x1000u;
                                    break;
                                case GradientType.RoundGradient:
                                    tBrush._flag |= 0x1100u;
                                    break;
                                case GradientType.DiagonalGradient:
                                    tBrush._flag |= 0x1300u;
                                    break;
                                case GradientType.ColorInterpolation:
                                    tBrush._flag |= 0x1200u;
                                    break;
                            }
                            break;
                        // Only the Center* types can reach this point, because the remapping above
                        // already converted the plain types for this orientation.
                        case GradientOrientationType.CenterGradient:
                            switch (gradientType) {
                                case GradientType.CenterLinearGradient:
                                    tBrush._flag |= 0x0900u;
                                    break;
                                case GradientType.CenterRoundGradient:
                                    tBrush._flag |= 0x0A00u;
                                    break;
                                case GradientType.CenterDiagonalGradient:
                                    tBrush._flag |= 0x0B00u;
                                    break;
                                case GradientType.CenterColorInterpolation:
                                    tBrush._flag |= 0x0800u;
                                    break;
                            }
                            break;
                        // Only linear and round gradients have codes for corner orientation;
                        // diagonal and interpolation leave the flag at 2.
                        case GradientOrientationType.CornerGradient:
                            if (gradientType == GradientType.LinearGradient) {
                                tBrush._flag |= 0x1500u;
                            }
                            else if (gradientType == GradientType.RoundGradient) {
                                tBrush._flag |= 0x1400u;
                            }
                            break;
                    }
                    break;
            }
            // For solid and texture fills, _pat takes the background color and _bk the foreground.
            // For gradients and None, the two are swapped, so _pat takes the foreground color.
            tBrush._pat = ColorHelper.ToColor((fillType == BackgroundFillType.SolidColor || fillType == BackgroundFillType.Texture) ? backgroundColor : foregroundColor, colorBits, isColorReal);
            // Mirror of the previous line, so _pat and _bk always receive opposite colors from the
            // same pair.
            tBrush._bk = ColorHelper.ToColor((fillType == BackgroundFillType.SolidColor || fillType == BackgroundFillType.Texture) ? foregroundColor : backgroundColor, colorBits, isColorReal);
            return tBrush;
        }

        /// <summary>
        /// 将模型转为TBrush对象
        /// </summary>
        /// <param name="fillModel">填充的数据模型</param>
        /// <param name="colorBits">颜色位数</param>
        public static FenviDor.GraphicsDesigner.Presentation.Win32.TBrush CreateWin32Brush(this object fillModel, int colorBits) {
            // Passes no state model, so the fill always comes from fillModel itself.
            return BuildWin32Brush(fillModel, colorBits, null);
        }

        /// <summary>
        /// 将模型转为TBrush对象
        /// </summary>
        /// <param name="fillModel">填充的数据模型</param>
        /// <param name="colorBits">颜色位数</param>
        /// <param name="stateModel">作为参照的状态模型，允许改变填充时使用其填充</param>
        public static FenviDor.GraphicsDesigner.Presentation.Win32.TBrush BuildWin32Brush(this object fillModel, int colorBits, object stateModel) {
            // Color conversion always runs with isColorReal false. A non-null stateModel that is
            // not an IGraphStateModel throws InvalidCastException here, while null passes through
            // and disables the state fill.
            FenviDor.Build.Common.Structs.TBrush target = fillModel.CreateFillBrush(colorBits, false, (IGraphStateModel)stateModel);
            // Copies the packed flag and the two colors unchanged into the Win32 brush type, so
            // both brush forms carry the same values for one model.
            return new FenviDor.GraphicsDesigner.Presentation.Win32.TBrush() {
                _flag = target._flag,
                _pat = target._pat,
                _bk = target._bk
            };
        }
    }
}
