/*
 * Turns a graphics fill model into a TBrush made of three packed values: two colour values and a
 * flag word. CreateBrush passes through CreateBrushInternal to CreateBrushWithState, which calls
 * BuildFillState and copies its three fields into the brush. BuildFillState reads every fill
 * property through small casting accessors. The properties come from the model itself, or from the
 * state model's Fill when both the model and the state model allow fill changes. It then encodes
 * fill kind and gradient direction into the flag word and turns the colour strings into numbers
 * with ColorHelper.ToColor. ColorBitsSource is a replaceable delegate behind GetColorBits that
 * supplies the project's colour depth.
 */
using System;

using Csla;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using Torvoto.Core;
using Torvoto.Presentation;
using FenviDor.HMIWizard;

using GraphicsLib = FenviDor.GraphicsDesigner.Presentation.Win32;

namespace FillBrushes {
	/// <summary>
	/// Graphics設定値取得ユーティリティ
	/// </summary>
	static class FillBrushHelper {

        /// <summary>
        /// Public and writable, so assigning another delegate changes what GetColorBits returns for
        /// every caller. The default asks AppService for the current HMI project info and returns
        /// its ColorBits.
        /// </summary>
        public static Func<int> ColorBitsSource = () => {
            // Fallback depth, returned unchanged when AppService gives back no project info.
            int colorBits = 16;
            HMIProjectInfo info = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");
            if (info != null) {
                colorBits = info.ColorBits;
            }
            return colorBits;
        };

        /// <summary>
        /// Passes a null state model, so the state-model cast in CreateBrushWithState is harmless
        /// and BuildFillState reads every property from the model alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static GraphicsLib.TBrush CreateBrush(this object model, int colorBits) {
            return CreateBrushInternal(model, colorBits, null);
        }

        /// <summary>
        /// The state model is cast to IGraphStateModel, so a non-null object of another type throws
        /// InvalidCastException. fsHmi is always false on this path. The brush takes PQ6OWNmTRO as
        /// _bk, v6sOJ49h0F as _pat and WKuObcDCyf as _flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static GraphicsLib.TBrush CreateBrushWithState(this object model, int colorBits, object stateModel) {
            BrushFillState state = model.BuildFillState(colorBits, false, (IGraphStateModel)stateModel);
            return new GraphicsLib.TBrush() { _bk = state.PQ6OWNmTRO, _pat = state.v6sOJ49h0F, _flag = state.WKuObcDCyf };
        }

        /// <summary>
        /// Runs the delegate on every call, so nothing is cached and a replaced delegate takes
        /// effect at once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static int GetColorBits() {
            return ColorBitsSource();
        }

        /// <summary>
        /// model must implement IGraphicsFillModel, and when the state side is used, the state
        /// model's Fill must implement it too. Otherwise the accessor casts throw
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static BrushFillState BuildFillState(this object model, int colorBits, bool fsHmi, IGraphStateModel stateModel = null) {
            BrushFillState state = new BrushFillState();
            // Short-circuit order matters: ReadCanChangeFill is reached only after stateModel is
            // known to be non-null. One flag picks a single source, so all six fill properties
            // come from the same object.
            bool useState = ReadFillCanChanged(model) && stateModel != null && ReadCanChangeFill(stateModel);

            BackgroundFillType fillType;
            if (!(useState)) {
                fillType = ReadFillType(model);
            } else {
                fillType = ReadFillType(ReadFill(stateModel));
            }
            GradientOrientationType orientation;
            if (!(useState)) {
                orientation = ReadGradientOrientation(model);
            } else {
                orientation = ReadGradientOrientation(ReadFill(stateModel));
            }
            GradientType gradientType;
            if (!(useState)) {
                gradientType = ReadGradientType(model);
            } else {
                gradientType = ReadGradientType(ReadFill(stateModel));
            }

            // Center orientation is remapped to the *Center gradient types so the Center branch of
            // the later switch can match them. For example, Vertical with Center becomes
            // VerticalCenter and ends as flag 2 | 2304 = 2306. Any other gradient type is left as
            // it is.
            if (orientation == GradientOrientationType.Center) {
                switch (gradientType) {
                case GradientType.Vertical:
                    gradientType = GradientType.VerticalCenter;
                    break;
                case GradientType.Horizontal:
                    gradientType = GradientType.HorizontalCenter;
                    break;
                case GradientType.HorizontalReverse:
                    gradientType = GradientType.HorizontalReverseCenter;
                    break;
                case GradientType.VerticalReverse:
                    gradientType = GradientType.VerticalReverseCenter;
                    break;
                }
            }

            object textureValue;
            if (!(useState)) {
                textureValue = ReadTextureUri(model);
            } else {
                textureValue = ReadTextureUri(ReadFill(stateModel));
            }
            // A non-string property value throws InvalidCastException here, while null passes
            // through as a null string.
            string textureUri = (String)textureValue;
            object backgroundValue;
            if (!(useState)) {
                backgroundValue = ReadBackgroundFillColor(model);
            } else {
                backgroundValue = ReadBackgroundFillColor(ReadFill(stateModel));
            }
            string backgroundColor = (String)backgroundValue;
            object foregroundValue;
            if (!(useState)) {
                foregroundValue = ReadForegroundFillColor(model);
            } else {
                foregroundValue = ReadForegroundFillColor(ReadFill(stateModel));
            }
            string foregroundColor = (String)foregroundValue;

            // UseFill is always read from the model, never from the state model. Because it is
            // checked after all the reads above, those casts still run even when fill is off; the
            // result is then a fresh BrushFillState with nothing set by this method.
            if (!ReadUseFill(model)) {
                return new BrushFillState();
            }

            // The low byte of WKuObcDCyf holds the fill kind: 1 for solid colour or texture, 2 for
            // gradient and 3 for pattern. The bits from 8 upward carry a texture number or a
            // gradient code. A fill type outside these four cases leaves the flag untouched.
            switch (fillType) {
            case BackgroundFillType.SolidColor:
                state.WKuObcDCyf = 1;
                break;
            case BackgroundFillType.Texture:
                state.WKuObcDCyf = 1;
                // The texture index is stored plus one, starting at bit 8. Index 4 gives 5 << 8 =
                // 1280, so the flag is 1281. An index of -1 leaves the upper bits at 0, and any
                // index below -1 makes Convert.ToUInt32 throw OverflowException.
                state.WKuObcDCyf |= ToUnsigned(ResolveTextureIndex(textureUri) + 1) << 8;
                break;
            case BackgroundFillType.Pattern:
                state.WKuObcDCyf = 3;
                break;
            case BackgroundFillType.Gradient:
                state.WKuObcDCyf = 2;
                // Every gradient code is a multiple of 256, so code = value / 256 sits above the
                // low byte. Here Horizontal gives 0, Vertical 1, HorizontalReverse 2 and
                // VerticalReverse 3. Horizontal adds nothing, so the flag stays 2.
                switch (orientation) {
                case GradientOrientationType.Horizontal:
                    switch (gradientType) {
                    case GradientType.Vertical:
                        state.WKuObcDCyf |= 256;
                        break;
                    case GradientType.HorizontalReverse:
                        state.WKuObcDCyf |= 512;
                        break;
                    case GradientType.VerticalReverse:
                        state.WKuObcDCyf |= 768;
                        break;
                    }
                    break;
                // Vertical orientation uses codes 4 to 7 in the order Horizontal, Vertical,
                // HorizontalReverse, VerticalReverse. For example, Vertical type gives 2 | 1280 =
                // 1282.
                case GradientOrientationType.Vertical:
                    switch (gradientType) {
                    case GradientType.Vertical:
                        state.WKuObcDCyf |= 1280;
                        break;
                    case GradientType.Horizontal:
                        state.WKuObcDCyf |= 1024;
                        break;
                    case GradientType.HorizontalReverse:
                        state.WKuObcDCyf |= 1536;
                        break;
                    case GradientType.VerticalReverse:
                        state.WKuObcDCyf |= 1792;
                        break;
                    }
                    break;
                // ClockWise uses codes 12 to 15, with VerticalReverse at 14 and HorizontalReverse
                // at 15, which is not the order used for Vertical orientation.
                case GradientOrientationType.ClockWise:
                    switch (gradientType) {
                    case GradientType.Vertical:
                        state.WKuObcDCyf |= 3328;
                        break;
                    case GradientType.Horizontal:
                        state.WKuObcDCyf |= 3072;
                        break;
                    case GradientType.HorizontalReverse:
                        state.WKuObcDCyf |= 3840;
                        break;
                    case GradientType.VerticalReverse:
                        state.WKuObcDCyf |= 3584;
                        break;
                    }
                    break;
                // Counter uses codes 16 to 19: Vertical 16, Horizontal 17, VerticalReverse 18,
                // HorizontalReverse 19.
                case GradientOrientationType.Counter:
                    switch (gradientType) {
                    case GradientType.Vertical:
                        state.WKuObcDCyf |= 4096;
                        break;
                    case GradientType.Horizontal:
                        state.WKuObcDCyf |= 4352;
                        break;
                    case GradientType.HorizontalReverse:
                        state.WKuObcDCyf |= 4864;
                        break;
                    case GradientType.VerticalReverse:
                        state.WKuObcDCyf |= 4608;
                        break;
                    }
                    break;
                // Only the *Center types produced by the remap above match here, with codes 8 to
                // 11 starting at VerticalReverseCenter.
                case GradientOrientationType.Center:
                    switch (gradientType) {
                    case GradientType.VerticalCenter:
                        state.WKuObcDCyf |= 2304;
                        break;
                    case GradientType.HorizontalCenter:
                        state.WKuObcDCyf |= 2560;
                        break;
                    case GradientType.HorizontalReverseCenter:
                        state.WKuObcDCyf |= 2816;
                        break;
                    case GradientType.VerticalReverseCenter:
                        state.WKuObcDCyf |= 2048;
                        break;
                    }
                    break;
                // Radial encodes only Horizontal (20) and Vertical (21). Reverse types leave the
                // flag at plain 2.
                case GradientOrientationType.Radial:
                    if (gradientType == GradientType.Vertical) {
                        state.WKuObcDCyf |= 5376;
                    } else if (gradientType == GradientType.Horizontal) {
                        state.WKuObcDCyf |= 5120;
                    }
                    break;
                }
                break;
            }

            // For solid and texture fills, v6sOJ49h0F gets the background colour and PQ6OWNmTRO
            // the foreground colour. Pattern and gradient fills get the reverse pairing, as does
            // any other fill type, whose colours are still converted.
            bool swapColors = fillType == BackgroundFillType.SolidColor || fillType == BackgroundFillType.Texture;
            state.v6sOJ49h0F = ToColorValue(swapColors ? backgroundColor : foregroundColor, colorBits, fsHmi);
            state.PQ6OWNmTRO = ToColorValue(swapColors ? foregroundColor : backgroundColor, colorBits, fsHmi);
            return state;
        }

        /// <summary>
        /// Each accessor casts its argument to one interface, so a model without IGraphicsFillModel
        /// fails here with InvalidCastException before any state-model check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean ReadFillCanChanged(Object a) { return ((IGraphicsFillModel)a).FillCanChanged; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean ReadCanChangeFill(Object a) { return ((IGraphStateModel)a).CanChangeFill; }

        /// <summary>
        /// IGraphicsFillModel.FillTypeを取得するメソッド
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static BackgroundFillType ReadFillType(Object a) { return ((IGraphicsFillModel)a).FillType; }

        /// <summary>
        /// IGraphStateModelへのキャストを間に挟むメソッド
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object ReadFill(Object a) { return ((IGraphStateModel)a).Fill; }

        /// <summary>
        /// IGraphicsFillModel.GradientOrientationを取得するメソッド
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static GradientOrientationType ReadGradientOrientation(Object a) { return ((IGraphicsFillModel)a).GradientOrientation; }

        /// <summary>
        /// IGraphicsFillModel.GradientTypeを取得するメソッド
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static GradientType ReadGradientType(Object a) { return ((IGraphicsFillModel)a).GradientType; }

        /// <summary>
        /// IGraphicsFillModel.TextureUriを取得するメソッド
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object ReadTextureUri(Object a) { return ((IGraphicsFillModel)a).TextureUri; }

        /// <summary>
        /// IGraphicsFillModel.BackgroundFillColorを取得するメソッド
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object ReadBackgroundFillColor(Object a) { return ((IGraphicsFillModel)a).BackgroundFillColor; }

        /// <summary>
        /// IGraphicsFillModel.ForegroundFillColorを取得するメソッド
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object ReadForegroundFillColor(Object a) { return ((IGraphicsFillModel)a).ForegroundFillColor; }

        /// <summary>
        /// IGraphicsFillModel.UseFillを取得するメソッド
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean ReadUseFill(Object a) { return ((IGraphicsFillModel)a).UseFill; }

        /// <summary>
        /// 画像ファイル名から画像ファイルのインデックスを取得するメソッド
        /// </summary>
        /// <param name="a">画像ファイル名</param>
        /// <returns>画像のインデックス</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ResolveTextureIndex(Object a) { return TextureCollection.GetTextureIndex((String)a); }

        /// <summary>
        /// int値をuint値に変換するメソッド
        /// </summary>
        /// <param name="a">変換する値</param>
        /// <returns>変換後の値</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUnsigned(int a) { return Convert.ToUInt32(a); }

        /// <summary>
        /// Casts to string and passes the colour depth and fsHMI flag straight to
        /// ColorHelper.ToColor. BuildFillState calls it once for each of its two colour values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(Object a, int colorBits, Boolean fsHMI) {
            return ColorHelper.ToColor((String)a, colorBits, fsHMI);
        }

        /// <summary>
        /// Middle step of CreateBrush: forwards unchanged to CreateBrushWithState, which receives
        /// the state model argument as given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static GraphicsLib.TBrush CreateBrushInternal(Object model, int colorBits, Object stateModel) { return CreateBrushWithState(model, colorBits, stateModel); }
    }
}
