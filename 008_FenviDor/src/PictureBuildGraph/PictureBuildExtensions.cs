/*
 * Turns static picture component models into build-graph records for the picture and gallery
 * graphics. BuildPictureGraph and BuildGalleryGraph cast their untyped model and build context to
 * concrete types. They fill a nested record (outer picture or gallery record, then TCloseGraph,
 * then TCmpGraph) with offset bounds, rotation, an optional visibility condition and an optional
 * dynamic control, which come from the two private helpers, and then add an id and a shadow.
 * Failures inside their try blocks are rethrown as LocatedBuildException pointing at the
 * component's normal-settings tab. The remaining helpers build gallery items and picture parameter
 * records, map image types to names, and parse the transparent color that both build paths share.
 */
using System;
using App.Visibility;
using BuildContexts;
using BuildErrors;
using BuildIds;
using BuildResolvers;
using DeviceHosting;
using DynamicGraphBuild;
using RectHelpers;
using RotateBits;
using RotateConversion;
using ShadowConversion;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal;
using Color = System.Windows.Media.Color;

namespace PictureBuildGraph
{
    /// <summary>
    /// Every method takes object parameters and casts them to concrete model types, so passing the
    /// wrong kind of model fails with an InvalidCastException at the first cast.
    /// </summary>
    internal static class PictureBuildExtensions
    {
        /// <summary>
        /// 创建图片图素。
        /// </summary>
        /// <param name="picAccess"></param>
        /// <param name="buildContext"></param>
        /// <param name="worldSize"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TCmpPic BuildPictureGraph(this object picAccess, object buildContext, System.Windows.Size worldSize, System.Windows.Vector offset = new System.Windows.Vector()) {
            // This check runs before any cast. Without it, a null context would reach
            // context.Services outside the try and fail with a NullReferenceException that carries
            // no component location.
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }

            var context = (BuildContext) buildContext;
            var services = (StudioServiceContainer) context.Services;
            // The device lookup sits outside the try, so a failure here is not turned into a
            // located build exception. The device is needed only for the ColorBits passed to the
            // shadow conversion.
            ILocalDevice hmiDeUnit =
                (ILocalDevice) ((IReadonlyDeviceService) services.GetHmiProjectBuilder()).GetLocalDevice();

            try {
                // From here on, any cast or converter failure is logged and replaced by a
                // LocatedBuildException.
                var normalInfo = (StaticPictureNormalModel) ((StaticPictureModel) picAccess).NormalInfo;
                // The display condition and the dynamic control are built while the record is
                // initialized, and either one may be null.
                TCmpPic pic = new TCmpPic() {
                    _graph = new TCloseGraph() {
                        _graph = new TCmpGraph() {
                            _rt = (FenviDor.Build.Common.Structs.Rect) LayoutExtensions.GetBoundsWithOffset(normalInfo.Position, offset),
                            _rot = (FenviDor.Build.Common.Structs.TRotate) RotateConverter.ToRotate(normalInfo.Rotate),
                            _dsp = CreateDisplayCondCtrl(picAccess, buildContext),
                            _dyna = CreateDynaCtrl(picAccess, buildContext),
                        }
                    }
                };

                // 图片数据。
                if (normalInfo.ImageData == null) {
                    // Without image data, the record keeps its bounds, rotation, condition and
                    // dynamic control, but it gets no _id and no shadow, and no rotate position is
                    // written.
                    return pic;
                }

                // The transparent color is null unless a specific color is enabled. World size,
                // image type and the PNG alpha flag travel with the bytes, and the id is requested
                // for this whole bundle.
                var pictureInfo = new GraphicImages.PictureInfo(
                    (byte[]) normalInfo.ImageData,
                    GetModelAlphaColor(picAccess),
                    worldSize.Width,
                    worldSize.Height,
                    ((PictureMetadata) normalInfo.GetPictureMetadata()).ImageType,
                    ((StaticPictureAlphaColorModel) normalInfo.AlphaColor).IsUsePngAlphaChannel);

                // 改由独立的对象生成编码。
                pic._id = ((BuildIdProvider) services.GetSessionState()).GetBuildId(pictureInfo);

                // 阴影创建。
                if (((GraphicsShadowModel) normalInfo.Shadow).UseShadow) {
                    // The device color depth and the BGR setting of the current model decide how
                    // the shadow color is encoded.
                    pic._graph._shd = (TShadow) ShadowConverter.ToShadow(normalInfo.Shadow, hmiDeUnit.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                }

                // The rotate position is stored in the dynamic control's flag field. It can be
                // written only when CreateDynaCtrl returned a control, which happens only when
                // DynamicGraphInfo is set.
                if (pic._graph._graph._dyna != null) {
                    RotatePositionWriter.WriteRotatePosition(((GraphicsRotateModel) normalInfo.Rotate).RotatePosition, ref pic._graph._graph._dyna._flag);
                }

                return pic;
            }
            catch (Exception ex) {
                // The original exception is logged here because the thrown exception carries only
                // location data: the component's frame and the static picture normal tab.
                context.GetLogger().Error(ex.Message, ex);
                LocatedBuildException newEx = new LocatedBuildException();
                newEx.SetLocationFrame(((ComponentBaseModel) picAccess).GetLocationFrame());
                newEx.SetTabItemLocation(StaticPictureLocationTable.StaticPictureNormal);
                throw newEx;
            }
        }

        /// <summary>
        /// Returns null when the model has no dynamic graph info. Otherwise it hands that info,
        /// together with the temp store, project builder, address label service, command source and
        /// tag library updater from the context's service container, to DynamicGraphBuilder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DynaGraphCtrl CreateDynaCtrl(
            object picAccess,
            object buildContext) {
            var cmpDynaParam =
                ((StaticPictureModel) (picAccess)).DynamicGraphInfo;
            if (cmpDynaParam == null) {
                return null;
            }

            var services = (StudioServiceContainer) ((BuildContext) buildContext).Services;
            return (DynaGraphCtrl) DynamicGraphBuilder.BuildDynamicGraph(cmpDynaParam, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetCommandSource(), services.GetTagLibraryUpdater());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static CondCtrl CreateDisplayCondCtrl(
            object picAccess,
            object buildContext) {
            var displaySetting = ((StaticPictureModel) (picAccess)).DisplaySetting;
            if (displaySetting != null) {
                // A condition is built only for a non-default VisibilityType. For example, a
                // setting that is present but has the default type yields null, the same as a
                // missing setting, so _dsp stays null.
                if (((DisplaySettingModel) displaySetting).VisibilityType != default(VisibilityType)) {
                    var services = (StudioServiceContainer) ((BuildContext) buildContext).Services;
                    return (CondCtrl) ConditionBuilder.BuildVisibilityCondition(((DisplaySettingModel) displaySetting).VisibilityInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetCommandSource(), services.GetTagLibraryUpdater());
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// 创建画廊图素。
        /// </summary>
        /// <param name="pcitureAccess"></param>
        /// <param name="buildContext"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TCmpGallery BuildGalleryGraph(this object pcitureAccess,
            object buildContext,
            System.Windows.Vector offset = new System.Windows.Vector()) {
            // Same precondition as in BuildPictureGraph. Here, though, the device lookup is inside
            // the try, and a caught exception is rethrown with its location but is not logged.
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            try
            {
                var services = (StudioServiceContainer) ((BuildContext) buildContext).Services;
                var localDevice =
                    (ILocalDevice) ((IReadonlyDeviceService) services.GetHmiProjectBuilder()).GetLocalDevice();
                var normalInfo = (StaticPictureNormalModel) ((StaticPictureModel) pcitureAccess).NormalInfo;
                // _iState starts as the model's StatusIndex and may be adjusted below.
                var result = new TCmpGallery() {
                    _graph = new TCloseGraph() {
                        _graph = new TCmpGraph() {
                            _rt = (FenviDor.Build.Common.Structs.Rect)
                                LayoutExtensions.GetBoundsWithOffset(normalInfo.Position, offset),
                            _rot = (FenviDor.Build.Common.Structs.TRotate)
                                RotateConverter.ToRotate(normalInfo.Rotate),
                            _dsp = CreateDisplayCondCtrl(pcitureAccess, buildContext),
                            _dyna = CreateDynaCtrl(pcitureAccess, buildContext),
                        }
                    },
                    _iState = normalInfo.StatusIndex,
                };
                // The gallery id comes from the settings service, keyed by the graph id and the
                // size taken from the position. This differs from the picture path, which keys the
                // id on the image bundle.
                result._id = ((GraphIdResolver) services.GetHmiSettingsService()).GetBuildId(normalInfo.GraphId, GraphicsPositionExtensions.GetSize((IReadonlyGraphicPosition) normalInfo.Position), null);
                if (((GraphicsShadowModel) normalInfo.Shadow).UseShadow)
                {
                    result._graph._shd = (TShadow) ShadowConverter.ToShadow(normalInfo.Shadow, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                }

                // A file-origin picture with index -1 is moved to index 0. For example,
                // StatusIndex -1 with origin File gives _iState 0, while any other origin keeps
                // -1.
                if (normalInfo.PictureOrigin == PictureOriginType.File && result._iState == -1)
                {
                    result._iState = 0;
                }

                return result;
            }
            catch (Exception)
            {
                LocatedBuildException newEx = new LocatedBuildException();
                newEx.SetLocationFrame(((ComponentBaseModel) pcitureAccess).GetLocationFrame());
                newEx.SetTabItemLocation(StaticPictureLocationTable.StaticPictureNormal);
                throw newEx;
            }
        }

        /// <summary>
        /// Reads a StaticPictureInfo, not a StaticPictureModel. It pairs GraphicsType.Picture with
        /// a PictureGraphItem whose draw parameters carry only the shadow and rotation. The item
        /// also gets the offset Win32 rectangle, the raw image data, the PNG alpha flag and the
        /// transparent color converted through MediaHelper.
        /// </summary>
        public static Tuple<GraphicsType, IGraphParamGenerator> CreateGalleryItem(this object item, System.Windows.Vector offset) {

            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Picture, new PictureGraphItem(
                                                                            GalleryService.CreateDrawPrm(
                                                                                null,
                                                                                null,
                                                                                ((StaticPictureInfo) (item)).NormalInfo.Shadow,
                                                                                null,
                                                                                ((StaticPictureInfo) (item)).NormalInfo.Rotate,
                                                                                null,
                                                                                null,
                                                                                false,
                                                                                false),
                                                                    LayoutExtensions.GetWin32RectWithOffset(((StaticPictureInfo) (item)).NormalInfo.Position, offset),
                                                                    ((StaticPictureInfo) (item)).NormalInfo.ImageData,
                                                                    ((StaticPictureInfo) (item)).NormalInfo.AlphaColor
                                                                        .IsUsePngAlphaChannel,
                                                                    MediaHelper.ConvertTo(GetInfoAlphaColor(item))
                ));
        }

        /// <summary>
        /// _flag starts at 1, and bit 2 is added only when a transparent color is supplied, so the
        /// result is 1 or 3. data must be a string, and its ASCII bytes become Data. Encoding.ASCII
        /// replaces any non-ASCII character with a question mark.
        /// </summary>
        public static PicPrm CreatePictureParams(
            object data,
            ImageType iType,
            Color? sclr,
            int nClrs, bool pngIsTransparent
            ) {
            var pic = new PicPrm();
            pic._flag = 1u;
            // An unsupported image type throws here, before any data is stored.
            pic.Mark = ToImageFormatName(iType);

            var raw = System.Text.Encoding.ASCII.GetBytes((string)data);
            pic.Data = raw;

            if ((sclr != null)) {
                pic._flag = ((uint)((pic._flag | 2u)));
                // The color is passed on as its "#AARRGGBB" text form, together with the color
                // count and the PNG transparency flag.
                pic._tc = ColorHelper.ToColor(sclr.Value.ToString(), nClrs, pngIsTransparent);
            }

            return pic;
        }

        /// <summary>
        /// Maps the four supported image types to the mark strings written into picture parameters.
        /// Any other value throws InvalidOperationException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ToImageFormatName(ImageType type) {
            switch (type) {
                case ImageType.Jpeg:
                    return "JPG";
                case ImageType.Bitmap:
                    return "BM";
                case ImageType.Gif:
                    return "GIF";
                case ImageType.Png:
                    return "PNG";
                default:
                    throw new InvalidOperationException("目前只支持：Jpeg、Bmp、Gif、Png格式的图片。");
            }
        }

        /// <summary>
        /// Maps the same four types to file extensions. Keep it in step with ToImageFormatName when
        /// a format is added, since both reject every other value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ToFileExtension(ImageType type) {
            switch (type) {
            case ImageType.Jpeg: return ".jpg";
            case ImageType.Bitmap: return ".bmp";
            case ImageType.Gif: return ".gif";
            case ImageType.Png: return ".png";
                default:
                    throw new InvalidOperationException("目前只支持：Jpeg、Bmp、Gif、Png格式的图片。");
            }
        }

        /// <summary>
        /// 提取透明颜色。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static Color? GetModelAlphaColor(this object model) {
            // This is the StaticPictureModel variant, used by BuildPictureGraph. It returns null
            // when no specific color is enabled.
            return ParseAlphaColor(((StaticPictureModel) (model)).NormalInfo.AlphaColor.IsUseSpecifyColor, ((StaticPictureModel) (model)).NormalInfo.AlphaColor.SpecifyColor);
        }

        /// <summary>
        /// 提取透明颜色。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static Color? GetInfoAlphaColor(
            this object model) {
            // This is the StaticPictureInfo variant, used by CreateGalleryItem. It shares the same
            // parsing rule.
            return ParseAlphaColor(((StaticPictureInfo) (model)).NormalInfo.AlphaColor.IsUseSpecifyColor,
                                   ((StaticPictureInfo) (model)).NormalInfo.AlphaColor.SpecifyColor);
        }

        /// <summary>
        /// Returns null whenever isUseSpecifyColor is false, whatever specifyColor holds. Otherwise
        /// specifyColor must be a string that WPF's ColorConverter accepts, such as "#FF00FF00" or
        /// a named color like "Red". A non-string value throws InvalidCastException, and an
        /// unparsable string makes the converter throw.
        /// </summary>
        public static Color? ParseAlphaColor(
            bool isUseSpecifyColor,
            object specifyColor
            ) {
            return (isUseSpecifyColor
                        ? (Color?) System.Windows.Media.ColorConverter.ConvertFromString((string) (specifyColor))
                        : default(Color?));
        }
    }
}
