/*
 * Converts a MeterModel into a TCmpMeter build struct. Along the way it compiles the meter's
 * flags, bounds, arc, read address, value limits, scale, shape and display condition. ToTCmpMeter
 * reads nested parts of the model through small casting helpers. It pulls five services from the
 * build context's HmiServiceContainer and passes them in a fixed order to the address, condition
 * and dynamic-graph builders. The bounds are shifted by a caller-supplied vector. If any step
 * throws, the failure surfaces as a LocationState.LocationFrames exception pointing at the meter's
 * component and its MeterNormal tab.
 */
using System;
using System.Windows;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Locating;

namespace MeterBuild
{
    static class MeterMapping
    {
        /// <summary>
        /// NoInlining binds to ToTCmpMeter, the next method, across the region directive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        #region Converters

		/// <summary>
		/// Converts <see cref="MeterModel"/> to TCmpMeter object.
		/// </summary>
		public static FenviDor.Build.Common.Structs.TCmpMeter ToTCmpMeter(this object a, object b, System.Windows.Vector c)
        {
            // Every step sits inside this try, so any cast or builder failure reaches the single
            // catch below.
            try
            {
                FenviDor.Build.Common.Structs.TCmpMeter f = new FenviDor.Build.Common.Structs.TCmpMeter();

                #region 指針・数値表示設定

                //指針・数値表示設定
                if (GetDisplayRangeOfScale(GetMeterNormalInfo(a)))
                {
                    // This bit is set only when the normal info enables DisplayRangeOfScale.
                    f._flag |= 0x00002000U;
                }
                if (GetDisplayScale(GetScalePropertyInfo(GetMeterScaleAndMarkInfo(a))))
                {
                    // This bit follows the DisplayScale switch of the scale property info, which
                    // sits under the scale-and-mark info.
                    f._flag |= 0x00010000U;
                    //目盛表示有効
                }
                if (GetUseDynamicGraph(GetDynamicGraphInfo(a)))
                {
                    // Bit position 0x1F is set through BitHelper. The same UseDynamicGraph test
                    // later decides whether _dyna is filled, so the flag and _dyna stay in step.
                    Torvoto.BitHelper.SetBitOn(ref f._flag, 0x1F);
                }

                #endregion
                #region 表示設定

                //表示設定
                f._rt = (FenviDor.Build.Common.Structs.Rect)OffsetByVector(GetPosition(GetDisplaySettings(a)), c);

                #endregion
                // The arc is derived from the normal info alone.
                f._arc = (FenviDor.Build.Common.Structs.Arc)GetArc(GetMeterNormalInfo(a));
                #region 読み出しアドレス・最大値・最小値設定

                //読み出しアドレス・最大値・最小値設定
                f._read = (FenviDor.Build.Common.Structs.Var)CreateReadVar(GetReadAddress(GetMeterNormalInfo(a)), GetServiceItemOne(GetServices(b)), GetServiceItemTwo(GetServices(b)), GetServiceItemThree(GetServices(b)), GetServiceItemFour(GetServices(b)), GetServiceItemFive(GetServices(b)));
                // The minimum and maximum values are built from the normal info together with the
                // whole build context, not just the five services.
                f._minVal = (FenviDor.Build.Common.Structs.Var)CreateMinVar(GetMeterNormalInfo(a), b);
                f._maxVal = (FenviDor.Build.Common.Structs.Var)CreateMaxVar(GetMeterNormalInfo(a), b);

                #endregion
                // The scale range also comes from the normal info and the build context.
                f._sclRng = (FenviDor.Build.Common.Structs.ScaleRange)CreateScaleRange(GetMeterNormalInfo(a), b);
                #region 形状設定

                //形状設定
                f._shape = (FenviDor.Build.Common.Structs.MeterShape)CreateMeterShape(GetMeterScaleAndMarkInfo(a), b);

                #endregion
                // The scale is always built as a circular scale. The final argument is passed as
                // false.
                f._sclInf = ScaleDrawing.ScaleHelper.BuildScaleInfo(GetScalePropertyInfo(GetMeterScaleAndMarkInfo(a)), b, FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Circle, false);
                // The condition control uses the Settings of the display settings, not its
                // Position, and the same five services in the same order as the read address.
                f._dspCtrl = (FenviDor.Build.Common.Structs.CondCtrl)CreateCondCtrl(GetConditionSettings(GetDisplaySettings(a)), GetServiceItemOne(GetServices(b)), GetServiceItemTwo(GetServices(b)), GetServiceItemThree(GetServices(b)), GetServiceItemFour(GetServices(b)), GetServiceItemFive(GetServices(b)));
                // When the dynamic graph is off, _dyna keeps its default value.
                if (GetUseDynamicGraph(GetDynamicGraphInfo(a)))
                {
                    f._dyna = (FenviDor.Build.Common.Structs.DynaGraphCtrl)CreateDynaGraphCtrl(GetDynamicGraphInfo(a), GetServiceItemOne(GetServices(b)), GetServiceItemTwo(GetServices(b)), GetServiceItemThree(GetServices(b)), GetServiceItemFour(GetServices(b)), GetServiceItemFive(GetServices(b)));
                }
                return f;
            }
            catch (Exception)
            {
                // The caught exception is not attached. Only the component's location frame and
                // the MeterNormal tab location are reported, so a meter argument must also be a
                // ComponentBaseModel.
                var meterException = new LocationState.LocationFrames();
                SetLocationFrame(meterException, GetLocationFrame2(a));
                SetTabItemLocation(meterException, FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterLocationTable.MeterNormal);
                // This throw requires LocationState.LocationFrames to derive from Exception.
                throw meterException;
            }
		}

        #endregion

        /// <summary>
        /// Each accessor below casts its argument to the exact model type it reads. Passing the
        /// wrong level of the model tree, such as the MeterModel where the normal info is expected,
        /// throws InvalidCastException.
        /// </summary>
        internal static object GetMeterNormalInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterModel)a).MeterNormalInfo;
        }

        internal static bool GetDisplayRangeOfScale(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal.MeterNormalModel)a).DisplayRangeOfScale;
        }

        internal static object GetMeterScaleAndMarkInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterModel)a).MeterScaleAndMarkInfo;
        }

        internal static object GetScalePropertyInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterScaleAndMarkModel)a).ScalePropertyInfo;
        }

        internal static bool GetDisplayScale(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)a).DisplayScale;
        }

        internal static object GetDynamicGraphInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterModel)a).DynamicGraphInfo;
        }

        internal static bool GetUseDynamicGraph(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)a).UseDynamicGraph;
        }

        internal static object GetDisplaySettings(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterModel)a).DisplaySettings;
        }

        internal static object GetPosition(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Position;
        }

        internal static object OffsetByVector(object a, System.Windows.Vector b)
        {
            // Produces the meter's bounds from its Position shifted by the vector, through
            // GraphicsLayout.PositionExtensions.
            return GraphicsLayout.PositionExtensions.GetBoundsOffset(a, b);
        }

        internal static object GetArc(object a)
        {
            return MeterGeometry.MeterShapeBuilder.ToArc((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal.MeterNormalModel)a);
        }

        internal static object GetReadAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal.MeterNormalModel)a).ReadAddress;
        }

        internal static object GetServices(object a)
        {
            // Argument b of ToTCmpMeter must be a BuildContexts.IBuildContext, and its Services
            // must be an HmiServiceContainer for the five getters below.
            return ((BuildContexts.IBuildContext)a).Services;
        }

        internal static object GetServiceItemOne(object a)
        {
            // Services one to five are the register table, HMI project, address label, device tag
            // library and session cache. Downstream builders receive them positionally, so
            // reordering these calls changes what each builder gets.
            return ((BuildServices.HmiServiceContainer)a).RegisterTableService();
        }

        internal static object GetServiceItemTwo(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).HmiProjectService();
        }

        internal static object GetServiceItemThree(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).AddressLabelService();
        }

        internal static object GetServiceItemFour(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).DeviceTagLibraryService();
        }

        internal static object GetServiceItemFive(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).SessionCache();
        }

        internal static object CreateReadVar(object a, object b, object c, object f, object g, object i)
        {
            // Same call as CreateVar in the macro mapping: the address first, then the five
            // services.
            return AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
        }

        internal static object CreateMinVar(object a, object b)
        {
            return MeterGeometry.MeterShapeBuilder.CreateMinValue((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal.MeterNormalModel)a, (BuildContexts.IBuildContext)b);
        }

        internal static object CreateMaxVar(object a, object b)
        {
            return MeterGeometry.MeterShapeBuilder.CreateMaxValue((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal.MeterNormalModel)a, (BuildContexts.IBuildContext)b);
        }

        internal static object CreateScaleRange(object a, object b)
        {
            return MeterGeometry.MeterShapeBuilder.CreateScaleRange((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal.MeterNormalModel)a, (BuildContexts.IBuildContext)b);
        }

        internal static object CreateMeterShape(object a, object b)
        {
            // The shape is built from the scale-and-mark info and the build context, not from the
            // normal info.
            return App.Metering.MeterShapeBuilder.BuildMeterShape(a, b);
        }

        internal static object GetConditionSettings(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Settings;
        }

        internal static object CreateCondCtrl(object a, object b, object c, object f, object g, object i)
        {
            // Settings must be a DisplaySettingsWithoutPositionData for this cast to succeed.
            return ConditionControls.ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)a, b, c, f, g, i);
        }

        internal static object CreateDynaGraphCtrl(object a, object b, object c, object f, object g, object i)
        {
            // Only reached when UseDynamicGraph is true.
            return DynaGraphs.DynaGraphBuilder.BuildDynaGraph((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)a, b, c, f, g, i);
        }

        internal static object GetLocationFrame2(object a)
        {
            return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)a).GetLocationFrame();
        }

        internal static void SetLocationFrame(object a, object b)
        {
            ((LocationState.LocationFrames)a).ComponentLocationFrame = (FenviDor.Hmi.Models.Components.ComponentLocationFrame)b;
        }

        internal static void SetTabItemLocation(object a, object b)
        {
            ((LocationState.LocationFrames)a).TabItemLocationFrame = (FenviDor.Locating.TabItemLocationFrame)b;
        }
    }
}
