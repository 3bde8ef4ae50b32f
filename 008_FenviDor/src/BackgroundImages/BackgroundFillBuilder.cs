/*
 * Turns a window background model into build output: BuildFillBrush copies its colours, fill mode,
 * gradient and texture into a default fill model and converts that into a brush, while
 * BuildImageInfo makes an image record only when the fill mode is Image. Both take the background
 * model as `that` and an IBuildContext as Services, and they fetch device, picture and graph
 * services from the HmiServiceContainer it holds. Each helper below casts its object argument to
 * the type it expects and reads or writes one member, so a wrong type throws InvalidCastException
 * and a null model throws on member access.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.GraphicsDesigner.Presentation.Media;
using BuildContexts;
using BuildServices;
using GraphicImages;
using PictureInfos;
using App.GraphLibrary.Contracts;
using GraphicsFillBrushes;
using Size = System.Windows.Size;

namespace BackgroundImages
{
    static class BackgroundFillBuilder
    {
        /// <summary>
        /// Fills the model step by step and converts it last, so every Set call must come before
        /// CreateBuildBrush, which reads the finished model. UseFill is forced to true whatever the
        /// background's fill mode, and the mode itself is copied separately into FillType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TBrush BuildFillBrush(this object that, object Services) {
            // Starts from GraphicsFillModel.Default(), so any field not set below keeps its
            // default value.
            object info = CreateFillModel();
            SetUseFill(info, true);
            // The colours and texture pass through as object and are cast to String in the
            // setters, so a value of another type throws there, while null passes through as null.
            SetBackgroundFillColor(info, GetBackgroundColor(that));
            SetFillType(info, GetBackgroundFillMode(that));
            SetForegroundFillColor(info, GetForegroundColor(that));
            // The window dialog's orientation and tile, as the brush's group and style (see ToBrushOrientation).
            SetGradientOrientation(info, ToBrushOrientation(GetGradientOrientation(that)));
            // Unlike the orientation, the gradient mode is not mapped in this class but by
            // PieChartBuild.GraphTextFactory.ToBrushGradientStyle.
            SetGradientType(info, PieChartBuild.GraphTextFactory.ToBrushGradientStyle(GetGradientMode(that)));
            SetTextureUri(info, GetTexture(that));
            // The local device is resolved through the project service of the build context, and
            // the cast to ILocalDevice here happens before GetColorBits casts it again.
            ILocalDevice localDevice = (ILocalDevice)ResolveLocalDevice(GetDeviceStore(GetDeviceServices(Services)));
            // The local device's colour depth and the BGR flag of the BuildService singleton are
            // the two conversion settings, and the last argument is passed as null.
            return BrushConverter.CreateBuildBrush(info, GetColorBits(localDevice), IsBuildReady(GetBuildService()), null);
        }

        /// <summary>
        /// Returns null for every fill mode except Image, so callers must check the result before
        /// they use it. Size goes unchanged to whichever picture service handles the source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ImgInf BuildImageInfo(this object that, object Services, Size Size) {
            ImgInf info;
            PictureInfo data;
            ImageSourceType sourceType;
            if (GetBackgroundFillMode(that) != BackgroundFillType.Image)
            {
                return null;
            }
            info = new ImgInf();
            // Bit 0 of _flag marks auto-fit, and the source field set below starts at bit 4, so
            // the two never overlap.
            if (IsAutoFit(that))
            {
                info._flag |= 1u;
            }
            sourceType = GetImageSourceType(that);
            // The image source kind goes into the 3-bit field at bit 4. It is 0 for File and 1
            // for GraphLib, so with auto-fit on the flag becomes 0x01 for File and 0x11 for GraphLib.
            if (sourceType == ImageSourceType.File)
            {
                Torvoto.BitHelper.SetBits(ref info._flag, 4, 3, 0);
                // File images are built from the raw bytes stored in the model, using the
                // requested size and the image type from the picture metadata.
                data = new PictureInfo(((Byte[])GetImage(that)), null, Size.Width, Size.Height, GetImageType(GetImageMetadata(that)), false);
                // The build id comes from the service returned by LogService(), cast to
                // IPictureInfoService.
                info._id = ((IPictureInfoService)GetPictureBuilder(GetDeviceServices(Services))).GetBuildId(data);
            } else
            if (sourceType == ImageSourceType.GraphLib)
            {
                Torvoto.BitHelper.SetBits(ref info._flag, 4, 3, 1);
                // GraphLib images are looked up by the image Guid at the requested size. The status
                // id is stored with them, and only in this branch, so File images keep the
                // default _iState.
                info._id = ((IUsedGraphService)GetImageBuilder(GetDeviceServices(Services))).GetBuildId(GetImageId(that), Size, null);
                info._iState = GetStatusId(that);
            } else
            {
                // Any other source kind is rejected. The message is a fixed prefix followed by the
                // enum name, or by its number when the value is undefined.
                throw new InvalidOperationException((string)ConcatMessages("图像来源类型异常", GetImageSourceType(that).ToString()));
            }
            return info;
        }
        
        /// <summary>
        /// The window dialog's orientations as the brush's group with as many tiles: DiagonalUp and DiagonalDown
        /// as Forward and Backward, CenterRadiation as Scross, CornerRadiation's two as None's; others as they are.
        /// </summary>
        internal static GradientOrientationType ToBrushOrientation(GradientOrientationType orientation) {
            // For example, DiagonalUp comes back as Forward, while Forward itself is unlisted and
            // so is returned unchanged.
            switch (orientation)
            {
                case GradientOrientationType.DiagonalUp: return GradientOrientationType.Forward;
                case GradientOrientationType.DiagonalDown: return GradientOrientationType.Backward;
                case GradientOrientationType.CenterRadiation: return GradientOrientationType.Scross;
                case GradientOrientationType.CornerRadiation: return GradientOrientationType.None;
                default: return orientation;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateFillModel() {
            return GraphicsFillModel.Default();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseFill(object that, bool useFill) {
            ((GraphicsFillModel)that).UseFill = useFill;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBackgroundColor(object that) {
            return ((HMIWindowBackgroundModel)that).BackgroundColor;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBackgroundFillColor(object that, object backgroundFillColor) {
            ((GraphicsFillModel)that).BackgroundFillColor = (String)backgroundFillColor;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BackgroundFillType GetBackgroundFillMode(object that) {
            return ((HMIWindowBackgroundModel)that).BackgroundFillMode;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFillType(object that, BackgroundFillType fillType) {
            ((GraphicsFillModel)that).FillType = fillType;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetForegroundColor(object that) {
            return ((HMIWindowBackgroundModel)that).ForegroundColor;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetForegroundFillColor(object that, object foregroundFillColor) {
            ((GraphicsFillModel)that).ForegroundFillColor = (String)foregroundFillColor;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static GradientOrientationType GetGradientOrientation(object that) {
            return ((HMIWindowBackgroundModel)that).GradientOrientation;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGradientOrientation(object that, GradientOrientationType gradientOrientation) {
            ((GraphicsFillModel)that).GradientOrientation = gradientOrientation;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static GradientType GetGradientMode(object that) {
            return ((HMIWindowBackgroundModel)that).GradientMode;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGradientType(object that, GradientType gradientType) {
            ((GraphicsFillModel)that).GradientType = gradientType;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTexture(object that) {
            return ((HMIWindowBackgroundModel)that).Texture;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextureUri(object that, object textureUri) {
            ((GraphicsFillModel)that).TextureUri = (String)textureUri;
        }
        
        /// <summary>
        /// Both builders reach their services through this, where `that` is the IBuildContext
        /// passed in as Services, not the background model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceServices(object that) {
            return ((IBuildContext)that).Services;
        }
        
        /// <summary>
        /// Returns HmiProjectService(), which ResolveLocalDevice then casts to
        /// IReadonlyDeviceService.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceStore(object that) {
            return ((HmiServiceContainer)that).HmiProjectService();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object that) {
            return ((IReadonlyDeviceService)that).GetLocalDevice();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object that) {
            return ((ILocalDevice)that).ColorBits;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBuildService() {
            return BuildService.Instance;
        }
        
        /// <summary>
        /// Gives the result of UseBgrForCurrentModel on the BuildService instance, which
        /// BuildFillBrush passes to the converter as its third argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsBuildReady(object that) {
            return ((BuildService)that).UseBgrForCurrentModel();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsAutoFit(object that) {
            return ((HMIWindowBackgroundModel)that).IsAutoFit;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ImageSourceType GetImageSourceType(object that) {
            return ((HMIWindowBackgroundModel)that).ImageSourceType;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetImage(object that) {
            return ((HMIWindowBackgroundModel)that).Image;
        }
        
        /// <summary>
        /// Metadata comes from a method call on the model, made once per File build and used only
        /// for its ImageType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetImageMetadata(object that) {
            return ((HMIWindowBackgroundModel)that).GetPictureMetadata();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ImageType GetImageType(object that) {
            return ((PictureMetadata)that).ImageType;
        }
        
        /// <summary>
        /// Returns LogService(), which BuildImageInfo casts to IPictureInfoService for File images.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPictureBuilder(object that) {
            return ((HmiServiceContainer)that).LogService();
        }
        
        /// <summary>
        /// Returns MacroManager(), which BuildImageInfo casts to IUsedGraphService for GraphLib
        /// images.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetImageBuilder(object that) {
            return ((HmiServiceContainer)that).MacroManager();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetImageId(object that) {
            return ((HMIWindowBackgroundModel)that).ImageId;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStatusId(object that) {
            return ((HMIWindowBackgroundModel)that).StatusId;
        }
        
        /// <summary>
        /// Builds the exception text, and both arguments must be strings or null because they are
        /// cast before concatenation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatMessages(object a, object b) {
            return string.Concat((string)a, (string)b);
        }
    }
}
