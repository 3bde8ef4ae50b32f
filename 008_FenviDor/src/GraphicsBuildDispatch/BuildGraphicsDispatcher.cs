/*
 * Converts a StaticTextModel, passed as a plain object, into the build structures for a text,
 * picture, gallery or rectangle element. Each public builder casts its arguments and fills a graph
 * with bounds offset by moveOffset, a rotation and a visibility condition. It then adds the data
 * specific to that element. Text builds go through BuildTCmpGraph, which measures size limits and
 * may reuse them from the static ComponentSizeCache while IsCacheReady is true, so that cache
 * outlives single calls. Failures inside the builders are rethrown as LocationFrames naming the
 * component and a settings tab, and the text and picture builders log the error first.
 */
namespace GraphicsBuildDispatch
{
    using BuildContexts;
    using CondBuilderHub;
    using ConditionControls;
    using Torvoto;
    using FenviDor.Build;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses;
    using FenviDor.Hmi.Models.Components.Graphicses.Line;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.TextLibrary;
    using FenviDor.Locating;
    using GraphicImages;
    using GraphicsFillBrushes;
    using GraphicsLayout;
    using LampDrawing;
    using LocationState;
    using PenStyleConversion;
    using RotateConverters;
    using ShadowFactories;
    using StaticTextRendering;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Size = System.Windows.Size;

    internal static class BuildGraphicsDispatcher
    {
        /// <summary>
        /// Holds measured size limits keyed by the element's UniqueId string. This class only adds
        /// entries, and reads them only while IsCacheReady is true.
        /// </summary>
        public static Dictionary<string, IComponentSizeLimt> ComponentSizeCache = new Dictionary<string, IComponentSizeLimt>();
        /// <summary>
        /// When false, BuildTCmpGraph measures on every call and neither reads nor writes
        /// ComponentSizeCache.
        /// </summary>
        public static bool IsCacheReady;

        /// <summary>
        /// The graph comes from BuildTCmpGraph, which may also write measured minimum sizes back
        /// into the model. The text comes from StaticTextBuilder using the UniqueId string, and the
        /// scroll data comes from the animation settings.
        /// </summary>
        public static TCmpText BuildTextComponent(this object owner, object context, Vector moveOffset = new Vector())
        {
            try
            {
                var owner_ = (StaticTextModel)owner;
                var text = new TCmpText();
                text._graph = owner_.BuildTCmpGraph(context, moveOffset);
                text._txt = StaticTextBuilder.GetStaticText(owner_.NormalInfo, owner, context, owner_.UniqueId.ToString());
                text._scroll = owner_.NormalInfo.Animation.CreateScrollInf(owner_.NormalInfo.IsScrollRange);
                if (owner_.NormalInfo.IsScrollRange)
                {
                    // A scroll range also sets bit 13 of _txtFlg, in addition to the ScrollInf
                    // that CreateScrollInf built for the same setting.
                    BitHelper.SetBitOn(ref text._txtFlg, 13);
                }
                return text;
            }

            #region Catch
            catch (Exception ex)
            {
                ((IBuildContext)context).Logger().Error(ex.Message, ex);
                // Any failure is logged and rethrown as LocationFrames pointing at the component
                // and the normal tab of the static text settings.
                var exx = new LocationFrames();
                exx.ComponentLocationFrame = ((ComponentBaseModel)owner).GetLocationFrame();
                exx.TabItemLocationFrame = StaticTextLocationTable.NormalFrame;
                throw exx;
            }
            #endregion
        }

        /// <summary>
        /// Measures or fetches the size limits, fills in missing minimums, then computes the
        /// constrained bounds, an empty pen, the rotation and the visibility condition.
        /// </summary>
        static TCmpGraph BuildTCmpGraph(this object item, object context, Vector vector)
        {
            IComponentSizeLimt component;
            var context_ = (IBuildContext)context;
            var statictext_ = (StaticTextModel)item;
            // While the cache is enabled, measured limits are reused per element id. An empty id
            // always triggers a fresh measurement, which never enters the cache.
            if (IsCacheReady)
            {
                // An empty UniqueId is measured afresh and never stored, since every such element
                // would share one key. A known id reuses the stored limits even if the text has
                // changed since.
                if (statictext_.UniqueId == Guid.Empty || !ComponentSizeCache.ContainsKey(statictext_.UniqueId.ToString()))
                {
                    component = ComponentSizeLimtFactory.CreateForStaticText(statictext_.NormalInfo, context_.Services.LanguageService(), context_.Services.TextLibraryService());
                    if (statictext_.UniqueId != Guid.Empty)
                        ComponentSizeCache.Add(statictext_.UniqueId.ToString(), component);
                }
                else
                {
                    component = ComponentSizeCache[statictext_.UniqueId.ToString()];
                }
            }
            else
            {
                component = ComponentSizeLimtFactory.CreateForStaticText(statictext_.NormalInfo, context_.Services.LanguageService(), context_.Services.TextLibraryService());
            }

            var graph = new TCmpGraph();

            // A minimum of 1.0 or less counts as unset and is replaced by the measured limit,
            // which writes it back into the model. For example, MinWidth 0 with a measured width
            // of 40 becomes 40, and later builds keep 40 because it is above 1.0.
            if (statictext_.Position.MinWidth <= 1.0)
            {
                statictext_.Position.MinWidth = component.MinWidth;
            }

            if (statictext_.Position.MinHeight <= 1.0)
            {
                statictext_.Position.MinHeight = component.MinHeight;
            }

            // The NormalInfo.Position minimums are filled the same way, so both positions carry
            // the measured limits.
            if (statictext_.NormalInfo.Position.MinWidth <= 1.0)
            {
                statictext_.NormalInfo.Position.MinWidth = component.MinWidth;
            }

            if (statictext_.NormalInfo.Position.MinHeight <= 1.0)
            {
                statictext_.NormalInfo.Position.MinHeight = component.MinHeight;
            }

            // Placement comes from NormalInfo.Position, clamped by the outer Position's minimum
            // and maximum sizes and shifted by vector.
            graph._rt = PositionExtensions.GetConstrainedBoundsOffset(statictext_.NormalInfo.Position, statictext_.Position.MinWidth, statictext_.Position.MaxWidth, statictext_.Position.MinHeight, statictext_.Position.MaxHeight, vector);

            graph._pen = new TPen();
            graph._rot = RotateFlagsExtensions.ToRotateStruct(statictext_.NormalInfo.Rotate);
            // The condition is requested directly from DisplaySettingInfo, without the Always
            // check that BuildDspCtrl makes.
            graph._dsp = ConditionControlExtensions.GetVisibilityCondition(
                statictext_.DisplaySettingInfo,
                context_.Services.RegisterTableService(),
                context_.Services.HmiProjectService(),
                context_.Services.AddressLabelService(),
                context_.Services.DeviceTagLibraryService(),
                context_.Services.SessionCache());

            return graph;
        }

        /// <summary>
        /// Returns null when neither a scroll range nor an animation is on. A scroll range gives
        /// flag 1 with step and speed of 10. An active animation replaces that object entirely with
        /// its own direction flag, Step and Speed, so the animation wins when both are set.
        /// </summary>
        private static ScrollInf CreateScrollInf(this object animation, bool IsScrollRange)
        {
            ScrollInf scroll = null;
            var _animation = (GraphicsAnimationModel)animation;
            if (IsScrollRange)
            {
                scroll = new ScrollInf();
                scroll._flag = (scroll._flag | 1);
                scroll._step = 10;
                scroll._speed = 10;
            }
            if (_animation.IsUsedAnimation)
            {
                scroll = new ScrollInf();
                // Direction maps to flag 0 for left-to-right, 1 for right-to-left, 2 for
                // top-to-bottom and 3 for bottom-to-top. For example, BottomToTop with Step 5 and
                // Speed 20 gives flag 3, step 5 and speed 20. Any other value throws, which
                // BuildTextComponent turns into LocationFrames.
                switch (_animation.AnimationDirectionType)
                {
                    case GraphicsAnimationDirectionType.TopToBottom:
                        scroll._flag = (scroll._flag | 2);
                        break;
                    case GraphicsAnimationDirectionType.BottomToTop:
                        scroll._flag = (scroll._flag | 3);
                        break;
                    case GraphicsAnimationDirectionType.RightToLeft:
                        scroll._flag = (scroll._flag | 1);
                        break;
                    case GraphicsAnimationDirectionType.LeftToRight:
                        scroll._flag = (scroll._flag | 0);
                        break;
                    default:
                        throw new InvalidOperationException("动画方向异常:" + _animation.AnimationDirectionType.ToString());
                }
                scroll._step = ((uint)_animation.Step);
                scroll._speed = ((uint)_animation.Speed);
            }
            return scroll;
        }

        /// <summary>
        /// Builds a picture element whose graph uses the unconstrained bounds offset by moveOffset.
        /// The size argument becomes the width and height recorded in PictureInfo.
        /// </summary>
        public static TCmpPic BuildPicture(this object item, object buildContext, Size size, Vector moveOffset = new Vector())
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            bool isPng;
            var context = (IBuildContext)buildContext;
            var owner = (StaticTextModel)item;
            context.Services.HmiProjectService().GetLocalDevice();
            try
            {
                // The graph is built before the image is checked, so an element without an image
                // still gets its bounds, rotation and visibility.
                var pic = new TCmpPic
                {
                    _graph = new TCloseGraph
                    {
                        _graph = new TCmpGraph
                        {
                            _rt = PositionExtensions.GetBoundsOffset(owner.NormalInfo.Position, moveOffset),
                            _rot = RotateFlagsExtensions.ToRotateStruct(owner.NormalInfo.Rotate),
                            _dsp = BuildDspCtrl(item, buildContext),
                            _dyna = null
                        }
                    }
                };
                // Without image data, the element is returned with its graph only and no _id.
                if (owner.StaticTextAppearanceInfo.ImageData == null)
                {
                    return pic;
                }
                if (owner.StaticTextAppearanceInfo.GetPictureMetadata().IsPng)
                {
                    isPng = true;
                }
                else
                {
                    isPng = false;
                }
                // GetPictureMetadata is read twice, once for the PNG flag and once for the image
                // type.
                var meta = new PictureInfo(owner.StaticTextAppearanceInfo.ImageData, null, size.Width, size.Height, owner.StaticTextAppearanceInfo.GetPictureMetadata().ImageType, isPng);
                // The build id comes from the log service, keyed by a PictureInfo that holds the
                // image data, size, image type and PNG flag.
                pic._id = context.Services.LogService().GetBuildId(meta);

                return pic;
            }
            #region Catch
            catch (Exception error)
            {
                context.Logger().Error(error.Message, error);
                var ex = new LocationFrames();
                ex.ComponentLocationFrame = owner.GetLocationFrame();
                ex.TabItemLocationFrame = StaticTextLocationTable.TextAppearance;
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// Builds a gallery element that shows one state of a graphic, with bounds, rotation and
        /// visibility set as for pictures.
        /// </summary>
        public static TCmpGallery BuildGallery(this object item, object buildContext, Vector moveOffset = new Vector())
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            try
            {
                var context = (IBuildContext)buildContext;
                var owner = (StaticTextModel)item;
                context.Services.HmiProjectService().GetLocalDevice();
                // _iState starts as the stored StatusIndex and is only adjusted below for pictures
                // from the graphics library.
                var result = new TCmpGallery
                {
                    _graph = new TCloseGraph
                    {
                        _graph = new TCmpGraph
                        {
                            _rt = PositionExtensions.GetBoundsOffset(owner.NormalInfo.Position, moveOffset),
                            _rot = RotateFlagsExtensions.ToRotateStruct(owner.NormalInfo.Rotate),
                            _dsp = BuildDspCtrl(item, buildContext),
                            _dyna = null
                        }
                    },
                    _iState = owner.StaticTextAppearanceInfo.StatusIndex
                };

                // The id is requested from the macro manager for GraphId at the position's
                // constrained size.
                result._id = context.Services.MacroManager().GetBuildId(owner.StaticTextAppearanceInfo.GraphId, PositionExtensions.GetConstrainedSize(owner.NormalInfo.Position), null);
                if (owner.StaticTextAppearanceInfo.PictureOrigin == PictureOriginType.GraphicsLibrary)
                {
                    // Only for graphics-library pictures, a status index of -1 (none chosen) is mapped to
                    // the first state so the panel has a valid index.
                    if (result._iState == -1)
                    {
                        result._iState = 0;
                    }
                }
                return result;
            }
            #region Catch
            catch (Exception)
            {
                // Errors here are rethrown as LocationFrames for the text appearance tab without
                // being logged.
                var ex = new LocationFrames();
                ex.ComponentLocationFrame = ((ComponentBaseModel)item).GetLocationFrame();
                ex.TabItemLocationFrame = StaticTextLocationTable.TextAppearance;
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// Builds a rectangle with a border pen and an optional visibility condition, lamp and
        /// fill. The state argument, when given, is passed to the pen and brush converters. Colours
        /// use the local device's ColorBits and the current model's BGR setting.
        /// </summary>
        public static TCmpRect BuildRect
            (this object item,
            object buildContext, Vector moveOffset,
            GraphStateModel state = null)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            // The device lookup sits outside the try, so its failures escape without being wrapped
            // in LocationFrames.
            var device = ((IBuildContext)buildContext).Services.HmiProjectService().GetLocalDevice();

            try
            {
                // The rotation is always the fixed default from CreateDefaultRotate, whatever
                // rotation the model holds.
                var tCmpRect = new TCmpRect
                {
                    _graph = new TCloseGraph
                    {
                        _graph = new TCmpGraph
                        {
                            _rt = PositionExtensions.GetBoundsOffset(((StaticTextModel)item).NormalInfo.Position, moveOffset),
                            _pen = PenExtensions.BuildBorderPen(((StaticTextModel)item).StaticTextAppearanceInfo.BorderStyle, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), state),
                            _rot = CreateDefaultRotate()
                        }
                    }
                };
                // With no display setting _dsp stays unset. An Always visibility type gives null,
                // meaning always shown.
                if (((StaticTextModel)item).DisplaySettingInfo != null)
                {
                    var displaySetting = ((StaticTextModel)item).DisplaySettingInfo;
                    var services = ((IBuildContext)buildContext).Services;
                    tCmpRect._graph._graph._dsp = (displaySetting.VisibilityType == VisibilityType.Always) ? null : ConditionControlBuilder.BuildVisibilityCondition(
                        displaySetting.VisibilityInfo,
                        services.RegisterTableService(),
                        services.HmiProjectService(),
                        services.AddressLabelService(),
                        services.DeviceTagLibraryService(),
                        services.SessionCache());
                }
                // A lamp adds LED control. A word-driven lamp also sets bit 256 of the graph flag
                // and builds word LED items using the data type of the control word address.
                if (((StaticTextModel)item).LampInfo != null)
                {
                    tCmpRect._graph._graph._led = LampDrawingHelper.BuildLedCtrl(((StaticTextModel)item).LampInfo, buildContext);
                    if (((StaticTextModel)item).LampInfo.UseWordAsLamp)
                    {
                        tCmpRect._graph._graph._flag |= 256;
                        tCmpRect._graph._graph._wordLed = LampDrawingHelper.BuildWordLedItems(((StaticTextModel)item).LampInfo, buildContext, ((StaticTextModel)item).LampInfo.ControlWordAddress.DataType);
                    }
                }
                // Brush and shadow are set only when fill is on, so an unfilled rectangle gets
                // neither, even if a shadow is configured.
                if (((StaticTextModel)item).StaticTextAppearanceInfo.Fill.UseFill)
                {
                    tCmpRect._graph._brh = BrushConverter.CreateBuildBrush(((StaticTextModel)item).StaticTextAppearanceInfo.Fill, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), state);
                    tCmpRect._graph._shd = ShadowExtensions.ToShadowStruct(((StaticTextModel)item).StaticTextAppearanceInfo.Shadow, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                }

                return tCmpRect;
            }
            catch (Exception)
            {
                // Errors are reported against the normal-info tab of the line location table.
                var ex = new LocationFrames();
                ex.ComponentLocationFrame = ((ComponentBaseModel)item).GetLocationFrame();
                ex.TabItemLocationFrame = LineLocationTable.NormalInfo;
                throw ex;
            }
        }

        /// <summary>
        /// Returns null for a missing display setting or an Always visibility type. Otherwise it
        /// builds the visibility condition from DisplaySettingInfo.
        /// </summary>
        static CondCtrl BuildDspCtrl(object item, object context)
        {
            var item_ = (StaticTextModel)item;
            if (item_.DisplaySetting != null)
            {
                // The visibility type is read from DisplaySetting, while the condition itself is
                // built from DisplaySettingInfo.
                var visibilityCommonModel_ = (IVisiblitySettingModel)item_.DisplaySetting;
                if (visibilityCommonModel_.VisibilityType != VisibilityType.Always)
                {
                    var context_ = (IBuildContext)context;
                    return ConditionControlExtensions.GetVisibilityCondition(
                        item_.DisplaySettingInfo,
                        context_.Services.RegisterTableService(),
                        context_.Services.HmiProjectService(),
                        context_.Services.AddressLabelService(),
                        context_.Services.DeviceTagLibraryService(),
                        context_.Services.SessionCache()
                        );
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Builds the rotation used by rectangles. It sets flag 1 plus bits 256 and 4096, and
        /// places a zero value masked to 9 bits at bit 16, giving 1 | 256 | 4096 = 4353 (0x1101).
        /// </summary>
        public static TRotate CreateDefaultRotate()
        {
            var trotate = new TRotate
            {
                _flag = 1u
            };
            trotate._flag |= 256u;
            trotate._flag |= 4096u;
            trotate._flag = (trotate._flag | ((511u & Convert.ToUInt32(0)) << 16));
            return trotate;
        }
    }
}
