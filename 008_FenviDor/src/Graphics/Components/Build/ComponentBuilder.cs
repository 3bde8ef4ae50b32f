/*
 * Turns static-text models into runtime component records: text components, static pictures,
 * multi-state pictures and rectangles. Each public builder is an extension on object that casts
 * its input to StaticTextModel. It takes services from the BuildContext's StudioServiceContainer
 * and fills a TCmpGraph record (wrapped in a TCloseGraph for pictures and rectangles) with bounds
 * shifted by a vector, a rotation and a visibility condition. Text components share a static cache
 * of size limits keyed by the model's UniqueId, which is used only while isCacheInitialized is
 * true. Failures inside each builder's try block are rethrown as a LocatedBuildException that
 * carries the model's location frame and the tab to point at.
 */
namespace Graphics.Components.Build
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Size = System.Windows.Size;

    using App.Visibility;
    using BrushFactories;
    using BuildContexts;
    using ConditionControlBuild;
    using DeviceHosting;
    using GraphicImages;
    using PenServices;
    using RectHelpers;
    using RotateConversion;
    using ShadowConversion;

    using Torvoto;
    using Torvoto.Services;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
    using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
    using FenviDor.Hmi.Models.Components.Graphicses.Line;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.TextLibrary;
    using FenviDor.Locating;

    using Rect = FenviDor.Build.Common.Structs.Rect;

    internal static class ComponentBuilder
    {
        /// <summary>
        /// Holds size limits computed by BuildGraph, keyed by the model's UniqueId string. Because
        /// it is static, it is shared by every build in the process, and this class never removes
        /// entries from it.
        /// </summary>
        public static Dictionary<string, IComponentSizeLimt> componentSizeLimits;
        /// <summary>
        /// Switches BuildGraph between caching and recomputing. While it is false, limits are
        /// recomputed on every call and nothing is stored in componentSizeLimits.
        /// </summary>
        public static bool isCacheInitialized;

        /// <summary>
        /// Starts with an empty cache and caching off, so size limits are computed fresh until
        /// isCacheInitialized is set to true.
        /// </summary>
        static ComponentBuilder()
        {
            componentSizeLimits = new Dictionary<string, IComponentSizeLimt>();
            isCacheInitialized = false;
        }
        #region 静态文本

        /// <summary>
        /// Builds a text component from a StaticTextModel: the shared graph part from BuildGraph,
        /// the text record from TagBuildState.BuildText tagged with the model's UniqueId, and the
        /// scroll settings. Any exception, including an InvalidCastException when staticText is not
        /// a StaticTextModel, is logged and replaced by a LocatedBuildException that points at the
        /// normal-settings frame.
        /// </summary>
        public static TCmpText BuildTextComponent(
            this object staticText, object buildContext, Vector vector = new Vector())
        {
            try
            {
                var textCompText = new TCmpText();
                textCompText = new TCmpText();

                // BuildGraph may raise the model's MinWidth and MinHeight in place, so building
                // also changes the model as a side effect.
                textCompText._graph = BuildGraph(staticText, buildContext, vector);

                textCompText._txt = (Text)TagBuildState.BuildText(
                    ((StaticTextModel)staticText).NormalInfo, staticText, buildContext,
                    ((GraphicBaseModel)staticText).UniqueId.ToString());

                // CreateScrollInfo returns null when neither scroll range nor animation is on, so
                // _scroll stays empty for plain text.
                textCompText._scroll =
                    CreateScrollInfo(((StaticTextModel)staticText).NormalInfo.Animation, ((StaticTextModel)staticText).NormalInfo.IsScrollRange);

                if (((StaticTextModel)staticText).NormalInfo.IsScrollRange)
                {
                    // Bit 13 of _txtFlg follows IsScrollRange only. It is set even when animation
                    // replaced the scroll-range defaults in CreateScrollInfo.
                    BitHelper.SetBitOn(ref textCompText._txtFlg, 13);
                }

                return textCompText;
            }
            catch (Exception e)
            {
                ((ILoggingService)((BuildContext)buildContext).GetLoggingService()).Error(e.Message, e);
                // The original exception only reaches the logging service. The thrown exception
                // carries the model's location frame and the normal-settings tab instead.
                var exception = new LocatedBuildException();
                exception.SetLocationFrame(((ComponentBaseModel)staticText).GetLocationFrame());
                exception.SetLocation((TabItemLocationFrame)StaticTextLocationTable.NormalFrame);
                throw exception;
            }
        }

        #endregion

        #region 共通方法

        /// <summary>
        /// Produces the common graph record for a static text in this order: get a size limit
        /// (cached or computed), patch minimum sizes into the model, compute constrained bounds,
        /// then add an empty pen, a rotation and a visibility condition. It assumes graph is a
        /// StaticTextModel; any other type throws InvalidCastException.
        /// </summary>
        private static TCmpGraph BuildGraph(
            object graph, object buildContext, Vector vector)
        {
            IComponentSizeLimt ret;

            if (isCacheInitialized)
            {
                // An empty Guid cannot tell models apart, so it is never looked up or stored, and
                // such models recompute their limits on every build.
                if (((GraphicBaseModel)graph).UniqueId != Guid.Empty
                    && componentSizeLimits.ContainsKey(((GraphicBaseModel)graph).UniqueId.ToString()) == true)
                {
                    ret = componentSizeLimits[((GraphicBaseModel)graph).UniqueId.ToString()];
                }
                else
                {
                    // On a cache miss, limits are computed from the normal info with the language
                    // and text-library services, then stored for the next build with the same
                    // UniqueId.
                    ret = (IComponentSizeLimt)ComponentSizeLimtFactory.CreateForStaticText(
                        (StaticTextNormalModel)(
                            (StaticTextModel)graph).NormalInfo,
                        (IReadonlyLanguageConfigService)((StudioServiceContainer)((BuildContext)buildContext).Services).GetLanguageServiceInstance(),
                        (IReadonlyTextLibraryService)((StudioServiceContainer)((BuildContext)buildContext).Services).GetTextLibService()
                        );
                    if (((GraphicBaseModel)graph).UniqueId != Guid.Empty)
                    {
                        componentSizeLimits.Add(((GraphicBaseModel)graph).UniqueId.ToString(), ret);
                    }
                }
            }
            else
            {
                // With caching off, the computation is the same as on a miss, but the result is
                // not stored.
                ret = (IComponentSizeLimt)ComponentSizeLimtFactory.CreateForStaticText(
                    (StaticTextNormalModel)(
                        (StaticTextModel)graph).NormalInfo,
                    (IReadonlyLanguageConfigService)((StudioServiceContainer)((BuildContext)buildContext).Services).GetLanguageServiceInstance(),
                    (IReadonlyTextLibraryService)((StudioServiceContainer)((BuildContext)buildContext).Services).GetTextLibService()
                    );
            }

           var gr =  new TCmpGraph();

            // A minimum of 1 or less counts as unset and is replaced by the computed limit. For
            // example, MinWidth 0 with ret.MinWidth 40 becomes 40, while an explicit 30 is kept
            // even though it is below 40.
            if (((IGraphicPosition)((GraphicBaseModel)graph).Position).MinWidth <= 1)
            {
                ((IGraphicPosition)((GraphicBaseModel)graph).Position).MinWidth = ret.MinWidth;
            }
            if (((IGraphicPosition)((GraphicBaseModel)graph).Position).MinHeight <= 1)
            {
                ((IGraphicPosition)((GraphicBaseModel)graph).Position).MinHeight = ret.MinHeight;
            }
            // The same patch is applied to NormalInfo.Position, whose bounds are computed below,
            // so it also gets a minimum when its own is unset.
            if (((GraphicsPositionBaseModel)((StaticTextModel)graph).NormalInfo.Position).MinWidth <= 1)
            {
                ((GraphicsPositionBaseModel)((StaticTextModel)graph).NormalInfo.Position).MinWidth = ret.MinWidth;
            }
            if (((GraphicsPositionBaseModel)((StaticTextModel)graph).NormalInfo.Position).MinHeight <= 1)
            {
                ((GraphicsPositionBaseModel)((StaticTextModel)graph).NormalInfo.Position).MinHeight = ret.MinHeight;
            }

            // Bounds come from NormalInfo.Position, are clamped to the min and max of the
            // graphic's own Position, and are then shifted by vector.
            gr._rt = (Rect)LayoutExtensions.GetConstrainedBoundsWithOffset(((StaticTextModel)graph).NormalInfo.Position,
                ((IGraphicPosition)((GraphicBaseModel)graph).Position).MinWidth, ((IGraphicPosition)((GraphicBaseModel)graph).Position).MaxWidth,
                ((IGraphicPosition)((GraphicBaseModel)graph).Position).MinHeight, ((IGraphicPosition)((GraphicBaseModel)graph).Position).MaxHeight, vector);

            // Static text gets a default pen, so no border is built on this path.
            gr._pen = new TPen();

            gr._rot = (TRotate)RotateConverter.ToRotate(((StaticTextModel)graph).NormalInfo.Rotate);

            // Unlike BuildCondControl, this call makes no DisplaySetting or NotVisible check;
            // whatever BuildIfVisible returns for DisplaySettingInfo is used.
            gr._dsp = (CondCtrl)ConditionControlBuilder.BuildIfVisible(
                ((StaticTextModel)graph).DisplaySettingInfo,
                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetTempStore(),
                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetHmiProjectBuilder(),
                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetAddressLabelService(),
                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetDefaultDbBlockService(),
                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetTagLibraryUpdater());

            return gr;
        }

        /// <summary>
        /// Builds scroll settings for text. Scroll range alone gives flag 0x01 with step and speed
        /// 10. If animation is used, a new object replaces that one, so animation settings win: the
        /// direction sets the low flag bits and the animation's own Step and Speed are used. With
        /// neither option, the result is null.
        /// </summary>
        private static ScrollInf CreateScrollInfo(object animation, bool isScrollRange)
        {
            ScrollInf scrollInf = null;

            if (isScrollRange)
            {
                scrollInf = new ScrollInf();
                scrollInf._flag |= 0x01;
                scrollInf._step = 10;
                scrollInf._speed = 10;
            }

            // This is checked after the scroll range, so when both are on, the object built above
            // is dropped.
            if (((GraphicsAnimationModel)animation).IsUsedAnimation)
            {
                scrollInf = new ScrollInf();

                switch (((GraphicsAnimationModel)animation).AnimationDirectionType)
                {
                    case GraphicsAnimationDirectionType.None:
                        {
                            // None adds no bits to the flag.
                            scrollInf._flag |= 0x00;
                            break;
                        }
                    case GraphicsAnimationDirectionType.Right:
                        {
                            scrollInf._flag |= 0x01;
                            break;
                        }
                    case GraphicsAnimationDirectionType.Left:
                        {
                            scrollInf._flag |= 0x02;
                            break;
                        }
                    case GraphicsAnimationDirectionType.Up:
                        {
                            scrollInf._flag |= 0x03;
                            break;
                        }
                    default:
                        {
                            // Any direction other than the four handled ones throws. Inside
                            // BuildTextComponent this becomes a LocatedBuildException.
                            throw new InvalidOperationException("动画方向异常:" + ((GraphicsAnimationModel)animation).AnimationDirectionType.ToString());
                        }
                }

                scrollInf._step = (uint)((GraphicsAnimationModel)animation).Step;
                scrollInf._speed = (uint)((GraphicsAnimationModel)animation).Speed;
            }

            return scrollInf;
        }  

        #endregion

        #region 静态图片

        /// <summary>
        /// Builds a static picture from the model's image bytes. The null check sits outside the
        /// try, so a missing context surfaces as ArgumentNullException rather than a located error.
        /// The image is registered with the session's build-id provider at the requested size. When
        /// ImageData is null, no id is assigned and _id keeps its default.
        /// </summary>
        public static TCmpPic BuildPicture(
            this object staticText, object buildContext, Size size, Vector vector = new Vector())
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            ((IReadonlyDeviceService)((StudioServiceContainer)((BuildContext)buildContext).Services).GetHmiProjectBuilder()).GetLocalDevice();

            try
            {
                TCmpPic textCmpPic;

                // Bounds use the unconstrained position plus vector, unlike text, which clamps to
                // min and max. _dyna is left null and visibility comes from BuildCondControl.
                textCmpPic = new TCmpPic()
                {
                    _graph = new TCloseGraph()
                    {
                        _graph = new TCmpGraph()
                        {
                            _rt = (Rect)LayoutExtensions.GetBoundsWithOffset(((StaticTextModel)staticText).NormalInfo.Position, vector),
                            _rot = (TRotate)RotateConverter.ToRotate(((StaticTextModel)staticText).NormalInfo.Rotate),
                            _dsp = BuildCondControl(staticText, buildContext),
                            _dyna = null,
                        }
                    }
                };

                if(((StaticTextModel)staticText).StaticTextAppearanceInfo.ImageData != null)
                {
                    bool bPng = false;

                    // The PNG setting comes from the picture metadata and is passed to PictureInfo
                    // along with the image type.
                    if(((StaticTextModel)staticText).StaticTextAppearanceInfo.GetPictureMetadata().IsPng)
                    {
                        bPng = true;
                    }

                    // The picture is described at the caller's size argument, not at the size of
                    // the model's position.
                    PictureInfo jpg = new PictureInfo((byte[])((StaticTextModel)staticText).StaticTextAppearanceInfo.ImageData, null, size.Width, size.Height, 
                    ((StaticTextModel)staticText).StaticTextAppearanceInfo.GetPictureMetadata().ImageType ,bPng);

                    // The session-state service is cast to BuildIdProvider. If it is another type,
                    // the cast throws and is reported as a located error.
                    textCmpPic._id = ((BuildIdProvider)((StudioServiceContainer)((BuildContext)buildContext).Services).GetSessionState()).GetBuildId(jpg);
                }
                
                return textCmpPic;
            }
            catch (Exception e)
            {
                ((ILoggingService)((BuildContext)buildContext).GetLoggingService()).Error(e.Message, e);
                // Errors point at the text-appearance tab rather than the normal frame.
                var exception = new LocatedBuildException();
                exception.SetLocationFrame(((ComponentBaseModel)staticText).GetLocationFrame());
                exception.SetLocation((TabItemLocationFrame)StaticTextLocationTable.TextAppearance);
                throw exception;
            }
        }

        #endregion

        #region 多态图片

        /// <summary>
        /// Builds a multi-state picture. Bounds, rotation and visibility are built as in
        /// BuildPicture; the starting state comes from StatusIndex, and the id is resolved from
        /// GraphId at the position's constrained size.
        /// </summary>
        public static TCmpGallery BuildGallery(
            this object staticText, object buildContext, Vector vector = new Vector())
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            try
            {
                ((IReadonlyDeviceService)((StudioServiceContainer)((BuildContext)buildContext).Services).GetHmiProjectBuilder()).GetLocalDevice();

                TCmpGallery textCmpGallery = new TCmpGallery()
                {
                    _graph = new TCloseGraph()
                    {
                        _graph = new TCmpGraph()
                        {
                            _rt = (Rect)LayoutExtensions.GetBoundsWithOffset(((StaticTextModel)staticText).NormalInfo.Position, vector),
                            _rot = (TRotate)RotateConverter.ToRotate(((StaticTextModel)staticText).NormalInfo.Rotate),
                            _dsp = BuildCondControl(staticText, buildContext),
                            _dyna = null,
                        }
                    },

                    _iState = ((StaticTextModel)staticText).StaticTextAppearanceInfo.StatusIndex,
                };

                // The settings service is used as a GraphIdResolver. The size passed is the
                // constrained one from GetConstrainedSize, not the raw position size.
                textCmpGallery._id = ((GraphIdResolver)((StudioServiceContainer)((BuildContext)buildContext).Services).GetHmiSettingsService()).GetBuildId(
                    ((StaticTextModel)staticText).StaticTextAppearanceInfo.GraphId,
                    LayoutExtensions.GetConstrainedSize((IReadonlyGraphicPosition)((StaticTextModel)staticText).NormalInfo.Position),
                    null);

                // For graph-library pictures, a StatusIndex of -1 becomes 0, so the component
                // starts at index 0. Other origins keep -1.
                if (((StaticTextModel)staticText).StaticTextAppearanceInfo.PictureOrigin == PictureOriginType.GraphLibrary
                    && textCmpGallery._iState == -1)
                {
                    textCmpGallery._iState = 0;
                }

                return textCmpGallery;
            }
            catch (Exception)
            {
                // This catch reports only the location; nothing is logged here.
                var exception = new LocatedBuildException();
                exception.SetLocationFrame(((ComponentBaseModel)staticText).GetLocationFrame());
                exception.SetLocation((TabItemLocationFrame)StaticTextLocationTable.TextAppearance);
                throw exception;
            }
        }

        #endregion  

        #region 矩形窗

        /// <summary>
        /// Builds a rectangle: a border pen from BorderStyle, the default rotation, and an optional
        /// visibility condition, lamp control and fill. Colors are encoded with the local device's
        /// ColorBits and the current model's BGR setting. graphStateModel is passed on to the pen
        /// and fill builders.
        /// </summary>
        public static TCmpRect BuildRectComponent(
            this object rect, object buildContext, Vector vector, GraphStateModel graphStateModel = null)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // The local device is fetched before the try, so a failure here is not wrapped as a
            // located error.
            var dev = (ILocalDevice)((IReadonlyDeviceService)((StudioServiceContainer)((BuildContext)buildContext).Services).GetHmiProjectBuilder()).GetLocalDevice();
            try
            {
                var ss = new TCmpRect()
                {
                    _graph = new TCloseGraph()
                    {
                        _graph = new TCmpGraph()
                        {
                            _rt = (Rect)LayoutExtensions.GetBoundsWithOffset(((StaticTextModel)rect).NormalInfo.Position, vector),
                            _pen = GraphicPenExtensions.BuildBorderPen(((StaticTextModel)rect).StaticTextAppearanceInfo.BorderStyle, 
                            dev.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), graphStateModel),
                            _rot = CreateDefaultRotate(),
                        }
                    }
                };

                // With no DisplaySettingInfo, _dsp stays unset. NotVisible stores null; otherwise
                // the condition is built from VisibilityInfo.
                if (((StaticTextModel)rect).DisplaySettingInfo != null)
                {
                    ss._graph._graph._dsp =
                        ((DisplaySettingModel)((StaticTextModel)rect).DisplaySettingInfo).VisibilityType == VisibilityType.NotVisible
                            ? null
                            : (CondCtrl)ConditionBuilder.BuildVisibilityCondition(
                                ((DisplaySettingModel)((StaticTextModel)rect).DisplaySettingInfo).VisibilityInfo,
                                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetTempStore(),
                                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetHmiProjectBuilder(),
                                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetAddressLabelService(),
                                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetDefaultDbBlockService(),
                                ((StudioServiceContainer)((BuildContext)buildContext).Services).GetTagLibraryUpdater());
                }

                if (((StaticTextModel)rect).LampInfo != null)
                {
                    ss._graph._graph._led = (LedCtrl)LedBuilder.BuildLedCtrl(((StaticTextModel)rect).LampInfo, buildContext);

                    // Word lamps set bit 8 (0x0100) of the graph flag and build word LED items
                    // using the data type of the control word address.
                    if (((LampForClosedGraphModel)((StaticTextModel)rect).LampInfo).UseWordAsLamp)
                    {
                        ss._graph._graph._flag |= 0x0100;
                        ss._graph._graph._wordLed = LedBuilder.BuildWordLedItems(((StaticTextModel)rect).LampInfo, buildContext,
                            ((AddressModel)((LampForClosedGraphModel)((StaticTextModel)rect).LampInfo).ControlWordAddress).DataType);
                    }
                }

                // Brush and shadow are both gated on UseFill, so an unfilled rectangle gets no
                // shadow even if one is configured.
                if (((GraphicsFillModel)((StaticTextModel)rect).StaticTextAppearanceInfo.Fill).UseFill)
                {
                    ss._graph._brh = BrushFactory.CreateFillBrush(((StaticTextModel)rect).StaticTextAppearanceInfo.Fill, dev.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), graphStateModel);
                    ss._graph._shd = (TShadow)ShadowConverter.ToShadow(((StaticTextModel)rect).StaticTextAppearanceInfo.Shadow, dev.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                }

                return ss;
            }
            catch (Exception)
            {
                var exception = new LocatedBuildException();
                exception.SetLocationFrame(((ComponentBaseModel)rect).GetLocationFrame());
                // Rectangle errors point at the line table's normal-info tab, not a static-text
                // tab.
                exception.SetLocation((TabItemLocationFrame)LineLocationTable.NormalInfo);
                throw exception;
            }

        }

        /// <summary>
        /// Returns null when DisplaySetting is missing or NotVisible, and otherwise builds from
        /// DisplaySettingInfo. The checks read DisplaySetting, while the build reads
        /// DisplaySettingInfo.
        /// </summary>
        private static CondCtrl BuildCondControl(
            object staticText, object buildContext)
        {
            if (((StaticTextModel)staticText).DisplaySetting != null)
            {
                if (((IVisiblitySettingModel)((StaticTextModel)staticText).DisplaySetting).VisibilityType != VisibilityType.NotVisible)
                {
                    CondCtrl condCtrl = (CondCtrl)ConditionControlBuilder.BuildIfVisible(
                        ((StaticTextModel)staticText).DisplaySettingInfo,
                        ((StudioServiceContainer)((BuildContext)buildContext).Services).GetTempStore(),
                        ((StudioServiceContainer)((BuildContext)buildContext).Services).GetHmiProjectBuilder(),
                        ((StudioServiceContainer)((BuildContext)buildContext).Services).GetAddressLabelService(),
                        ((StudioServiceContainer)((BuildContext)buildContext).Services).GetDefaultDbBlockService(),
                        ((StudioServiceContainer)((BuildContext)buildContext).Services).GetTagLibraryUpdater());

                    return condCtrl;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        #endregion  

        /// <summary>
        /// Packs a fixed rotation record. The bits 0x01, 0x0100 and 0x1000 OR to 0x1101, and the
        /// 9-bit field at bits 16–24 (masked with 0x1FF) receives 0, so _flag ends as 0x00001101. A
        /// non-zero value there would be cut to its low 9 bits; for example, 600 becomes 88.
        /// </summary>
        public static TRotate CreateDefaultRotate()
        {
            var rotate = new TRotate() { _flag = 0x01 };
            rotate._flag |= 0x0100;
            rotate._flag |= 0x1000;
            rotate._flag |= (0x1FFu & Convert.ToUInt32(0)) << 16;
            return rotate;
        }   
    }
}
