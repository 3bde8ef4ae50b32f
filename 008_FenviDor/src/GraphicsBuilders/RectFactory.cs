/*
 * Converts a rectangle model into a display view model and also produces the rectangle's parameter
 * struct and gallery graph entry. BuildRectangle resolves the services and local device from the
 * build context, then fills in position, border, rotation, visibility, lamp, dynamic graph, fill,
 * shadow and corner radius. The local device's colour bits and reverse-colour setting feed every
 * border, fill and shadow conversion. Each method takes its receiver as object and casts it to the
 * rectangle type it expects.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Torvoto;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.Residual;
using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Models.Components.Graphicses.VariableBind.Variable;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using BuildContexts;
using VisibilityInfoFactories;

namespace GraphicsBuilders
{
    /// <summary>
    /// Extension methods on object; each casts its receiver to a rectangle model or info type, so
    /// calling one on any other object throws a cast exception.
    /// </summary>
    static class RectFactory
    {
        /// <summary>
        /// 构建完整矩形.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ItemViewModel BuildRectangle(this object rectangle, object buildContext, Vector offset, GraphStateModel graphState = null)
        {
            ILocalDevice localDevice;

            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            // Services and the local device are resolved before the try block, so a failure here
            // surfaces as its own exception rather than being wrapped as a BuildErrorInfo.
            var services = (ServiceContainer)((IBuildContext)buildContext).Services;
            localDevice = (ILocalDevice)((IReadonlyDeviceService)services.DeviceSource).GetLocalDevice();

            try
            {
                //矩形数据
                var rect = new ItemViewModel
                {
                    Content = new RectangleViewModel
                    {
                        Data = new RectangleGraphicsData
                        {
                            Position =
                                GeometryHelper.OffsetPosition(
                                    ((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).Position, offset),
                            BorderParam =
                                BorderParamHelper.CreateBorderParam(
                                    ((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).BorderStyle,
                                    localDevice.ColorBits, localDevice.ReverseColor, graphState),
                            Rotate =
                                RotateConverter.Convert(
                                    ((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).Rotate),
                        },
                    },
                };

                // view and data refer to the objects just created inside rect, so every optional
                // section below changes rect in place.
                var view = (RectangleViewModel)rect.Content;
                var data = (RectangleGraphicsData)view.Data;

                // When DisplayInfo is null, Visibility is never assigned and keeps whatever value
                // the new data object starts with.
                if (((RectangleModel)rectangle).DisplayInfo != null)
                {
                    //当指定为全部可见时设置此属性为null.
                    data.Visibility =
                        ((DisplaySettingModel)((RectangleModel)rectangle).DisplayInfo).VisibilityType ==
                        FenviDor.Hmi.Components.Graphicses.VisibilityType.AllVisible
                            ? null
                            : VisibilityInfoBuilder.BuildVisibilityInfo(
                                ((DisplaySettingModel)((RectangleModel)rectangle).DisplayInfo).VisibilityInfo,
                                services.DeviceState, services.DeviceSource, services.BindingInfo,
                                services.BindingTable);
                }

                //灯修饰数据.
                if (((RectangleModel)rectangle).LampInfo != null)
                {
                    // LampValue is set whenever lamp info exists; the flag bit and LampParam are
                    // added only when UseWordAsLamp is true.
                    data.LampValue = LampHelper.CreateLampValue(((RectangleModel)rectangle).LampInfo, buildContext);
                    if (((RectangleModel)rectangle).LampInfo.UseWordAsLamp)
                    {
                        // The OR keeps any bits already present in Flags instead of overwriting
                        // them.
                        data.Flags |= 256u;
                        data.LampParam = LampHelper.BuildLampParam(((RectangleModel)rectangle).LampInfo, buildContext);
                    }
                }

                if (((RectangleModel)rectangle).DynamicGraphInfo != null)
                {
                    data.DynamicGraph =
                        DynamicGraphHelper.BuildDynamicGraph(((RectangleModel)rectangle).DynamicGraphInfo,
                            services.DeviceState, services.DeviceSource, services.BindingInfo,
                            services.BindingTable);

                    // BuildDynamicGraph may return null, in which case the rotation bits and the
                    // event bit are both skipped.
                    if (data.DynamicGraph != null)
                    {
                        // Bits is passed by reference, so the helper writes the rotation position
                        // straight into the dynamic graph's own bit field.
                        RotationHelper.ApplyRotatePosition(
                            ((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).Rotate.RotatePosition,
                            ref ((BitFieldHolder)data.DynamicGraph).Bits);

                        // For event rectangles, bit 8 is set after the rotation bits are written,
                        // so it is added on top of them rather than replaced by them.
                        if (((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).RectangleType ==
                            FenviDor.Hmi.Components.Graphicses.RectangleType.Event)
                        {
                            //事件透明矩形.
                            BitHelper.SetBitOn(ref ((BitFieldHolder)data.DynamicGraph).Bits, 8);
                        }
                    }
                }

                //填充的设置.
                if (((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).Fill.UseFill)
                {
                    // Fill and shadow parameters are assigned only when UseFill is true, so a
                    // rectangle without fill also gets no shadow.
                    view.FillParam =
                        ParamHelper.CreateFillParam(((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).Fill,
                            localDevice.ColorBits, localDevice.ReverseColor, graphState);

                    //因为没有线条样式，所以阴影填充是在此类中的.
                    view.ShadowParam =
                        BorderFactory.CreateShadowParam(((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).Shadow,
                            localDevice.ColorBits, localDevice.ReverseColor);
                }

                //圆角数据.
                rect.RadiusValue =
                    ColorConverter.ToColorValue(((RectangleNormalModel)((RectangleModel)rectangle).NormalInfo).Radius);

                return rect;
            }
            catch (Exception)
            {
                // Any exception inside the try, including a failed cast of rectangle, is replaced
                // by a BuildErrorInfo that records the rectangle's location frame. The caught
                // exception itself is not kept.
                var error = new BuildErrorInfo();
                error.SetLocationFrame(((FenviDor.Hmi.Models.Components.ComponentBaseModel)rectangle).GetLocationFrame());
                error.SetTabItemLocation(FenviDor.Hmi.Models.Components.Graphicses.Line.LineLocationTable.NormalInfo);
                throw error;
            }
        }

        /// <summary>
        /// Builds a TRectPrm whose _rt is the rectangle's position shifted by offset. This method
        /// reads a RectangleInfo receiver rather than a RectangleModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TRectPrm CreateRectParam(this object rectangle, Vector offset)
        {
            return new TRectPrm
            {
                _rt =
                    GeometryHelper.CreateRect(((RectangleNormalInfo) ((RectangleInfo) rectangle).NormalInfo).Position, offset),
            };
        }

        /// <summary>
        /// Pairs GraphicsType.Rect with a RectGraphItem. Its style is built from the fill, border,
        /// shadow, radius and rotation, together with the border's and fill's can-change flags. Its
        /// rectangle is the position shifted by offset. graphState must be a GraphStateInfo or
        /// null, or the cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<GraphicsType, IGraphParamGenerator> CreateRectGraphEntry(this object rectangle, Vector offset, object graphState)
        {
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Rect,
                new RectGraphItem(
                    GalleryService.CreateRectStyle(((RectangleInfo) rectangle).NormalInfo.Fill, ((RectangleInfo) rectangle).NormalInfo.BorderStyle,
                        ((RectangleInfo) rectangle).NormalInfo.Shadow, ((RectangleInfo) rectangle).NormalInfo.Radius,
                        ((RectangleInfo) rectangle).NormalInfo.Rotate, null, (GraphStateInfo) graphState,
                        ((RectangleInfo) rectangle).NormalInfo.BorderStyle.LineCanChanged,
                        ((RectangleInfo) rectangle).NormalInfo.Fill.FillCanChanged),
                    GeometryHelper.CreateRect(((RectangleInfo) rectangle).NormalInfo.Position, offset)));
        }
    }
}
