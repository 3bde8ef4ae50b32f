/*
 * Builds a TCmpMeter record from a meter component model and a build context. BuildMeterStruct
 * sets flag bits from three model switches, then fills the rectangle, arc, read variable, value
 * range, scale, shape, display condition and, when enabled, the dynamic graph, passing each part
 * to a factory or builder. The same five objects from the context's service container go, in the
 * same order, to each builder that resolves addresses. Any failure during the build is replaced by
 * a LocatedBuildException that points at the component and its MeterNormal tab.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Locating;

namespace MeterBuild
{
    static class MeterExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpMeter BuildMeterStruct(this object a, object b, System.Windows.Vector c)
        {
            // a must be a MeterModel and b a BuildContexts.BuildContext. A wrong type raises
            // InvalidCastException inside this try, and that is reported as a located build error.
            try
            {
                var f = new TCmpMeter();

                if (GetDisplayRangeOfScale(GetMeterNormalInfo(a)))
                {
                    // 8192u is bit 13 of _flag, set when the scale range is to be displayed.
                    f._flag |= 8192u;
                }
                if (GetDisplayScale(GetScalePropertyInfo(GetMeterScaleAndMarkInfo(a))))
                {
                    // 65536u is bit 16, set from the scale property's DisplayScale switch.
                    f._flag |= 65536u;
                }
                if (GetUseDynamicGraph(GetDynamicGraphInfo(a)))
                {
                    // Bit 31 is set through BitHelper rather than a literal. The same switch is
                    // read again below to decide whether _dyna is built.
                    BitHelper.SetBitOn(ref f._flag, 31);
                }

                // c is the offset applied to the bounds of the condition position to produce _rt.
                f._rt = (Rect)ComputeRect(GetConditionPosition(GetDisplaySettings(a)), c);
                f._arc = (Arc)ToArcStruct(GetMeterNormalInfo(a));
                // The five service arguments are, in order, the temp store, the HMI project
                // builder, the address label service, the result of PPgnCCAGGI and the tag library
                // updater. _dspCtrl and _dyna receive them in this same order.
                f._read = (Var)ResolveReadVar(GetReadAddress(GetMeterNormalInfo(a)), GetServiceItems(GetServices(b)), GetServiceValues(GetServices(b)), GetServiceParams(GetServices(b)), GetServiceOptions(GetServices(b)), GetServiceLimits(GetServices(b)));
                f._minVal = (Var)GetMinValue(GetMeterNormalInfo(a), b);
                f._maxVal = (Var)GetMaxValue(GetMeterNormalInfo(a), b);
                f._sclRng = (ScaleRange)GetScaleRange(GetMeterNormalInfo(a), b);
                f._shape = (MeterShape)GetMeterShape(GetMeterScaleAndMarkInfo(a), b);
                // Built as a plain scale with the last argument false, from the same scale
                // property model that drives bit 16.
                f._sclInf = ScaleInfoBuilding.ScaleInfoBuilder.CreateScaleInfo(GetScalePropertyInfo(GetMeterScaleAndMarkInfo(a)), b, ScaleType.Scale, false);
                f._dspCtrl = (CondCtrl)CreateCondCtrl(GetConditionSettings(GetDisplaySettings(a)), GetServiceItems(GetServices(b)), GetServiceValues(GetServices(b)), GetServiceParams(GetServices(b)), GetServiceOptions(GetServices(b)), GetServiceLimits(GetServices(b)));

                // When the dynamic graph is off, _dyna keeps whatever value new TCmpMeter gave it.
                if (GetUseDynamicGraph(GetDynamicGraphInfo(a)))
                {
                    f._dyna = (DynaGraphCtrl)CreateDynaGraphCtrl(GetDynamicGraphInfo(a), GetServiceItems(GetServices(b)), GetServiceValues(GetServices(b)), GetServiceParams(GetServices(b)), GetServiceOptions(GetServices(b)), GetServiceLimits(GetServices(b)));
                }
                return f;
            }
            catch (Exception)
            {
                // The caught exception is not attached, so callers get only the location: the
                // component's frame from a and the MeterNormal tab.
                var l = new BuildErrors.LocatedBuildException();
                // Here a is cast to ComponentBaseModel. If that cast fails, an
                // InvalidCastException escapes this handler in place of the located error.
                SetLocationFrame(l, GetLocationFrame16(a));
                SetTabLocationFrame(l, MeterLocationTable.MeterNormal);
                throw l;
            }
        }

        internal static object GetMeterNormalInfo(object a)
        {
            return ((MeterModel)a).MeterNormalInfo;
        }

        internal static bool GetDisplayRangeOfScale(object a)
        {
            return ((MeterNormalModel)a).DisplayRangeOfScale;
        }

        internal static object GetMeterScaleAndMarkInfo(object a)
        {
            return ((MeterModel)a).MeterScaleAndMarkInfo;
        }

        internal static object GetScalePropertyInfo(object a)
        {
            return ((MeterScaleAndMarkModel)a).ScalePropertyInfo;
        }

        internal static bool GetDisplayScale(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)a).DisplayScale;
        }

        internal static object GetDynamicGraphInfo(object a)
        {
            return ((MeterModel)a).DynamicGraphInfo;
        }

        internal static bool GetUseDynamicGraph(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)a).UseDynamicGraph;
        }

        internal static object GetDisplaySettings(object a)
        {
            return ((MeterModel)a).DisplaySettings;
        }

        internal static object GetConditionPosition(object a)
        {
            return ((DisplaySettingsWithConditionModel)a).Position;
        }

        internal static object ComputeRect(object a, System.Windows.Vector b)
        {
            return RectHelpers.LayoutExtensions.GetBoundsWithOffset(a, b);
        }

        internal static object ToArcStruct(object a)
        {
            return S3m5lokwQdj4ilMAUu8.MeterValueFactory.THS112B7B6(a);
        }

        internal static object GetReadAddress(object a)
        {
            return ((MeterNormalModel)a).ReadAddress;
        }

        /// <summary>
        /// Services is read anew on each call, and BuildMeterStruct calls this once for each
        /// service argument.
        /// </summary>
        internal static object GetServices(object a)
        {
            return ((BuildContexts.BuildContext)a).Services;
        }

        internal static object GetServiceItems(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetTempStore();
        }

        internal static object GetServiceValues(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetHmiProjectBuilder();
        }

        internal static object GetServiceParams(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetAddressLabelService();
        }

        internal static object GetServiceOptions(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).PPgnCCAGGI();
        }

        internal static object GetServiceLimits(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetTagLibraryUpdater();
        }

        internal static object ResolveReadVar(object a, object b, object c, object f, object g, object i)
        {
            return VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(a, b, c, f, g, i);
        }

        internal static object GetMinValue(object a, object b)
        {
            return S3m5lokwQdj4ilMAUu8.MeterValueFactory.qhb19EIMG0(a, b);
        }

        internal static object GetMaxValue(object a, object b)
        {
            return S3m5lokwQdj4ilMAUu8.MeterValueFactory.LB81FsDGSX(a, b);
        }

        internal static object GetScaleRange(object a, object b)
        {
            return S3m5lokwQdj4ilMAUu8.MeterValueFactory.jAP1Pm0eMH(a, b);
        }

        internal static object GetMeterShape(object a, object b)
        {
            return hg52FfkPILk1nFXYKWR.MeterShapeFactory.Wst1DBVJt1(a, b);
        }

        internal static object GetConditionSettings(object a)
        {
            return ((DisplaySettingsWithConditionModel)a).Settings;
        }

        internal static object CreateCondCtrl(object a, object b, object c, object f, object g, object i)
        {
            return ConditionControlBuild.ConditionControlBuilder.BuildEffectiveCondition(a, b, c, f, g, i);
        }

        internal static object CreateDynaGraphCtrl(object a, object b, object c, object f, object g, object i)
        {
            return DynamicGraphBuild.DynamicGraphBuilder.BuildDynamicGraph(a, b, c, f, g, i);
        }

        /// <summary>
        /// Used only by the error path of BuildMeterStruct, to locate the failing component.
        /// </summary>
        internal static object GetLocationFrame16(object a)
        {
            return ((ComponentBaseModel)a).GetLocationFrame();
        }

        /// <summary>
        /// b must be a ComponentLocationFrame here, and a TabItemLocationFrame in
        /// SetTabLocationFrame. Both helpers cast the exception before passing the frame on.
        /// </summary>
        internal static void SetLocationFrame(object a, object b)
        {
            ((BuildErrors.LocatedBuildException)a).GcO7JdahHD((ComponentLocationFrame)b);
        }

        internal static void SetTabLocationFrame(object a, object b)
        {
            ((BuildErrors.LocatedBuildException)a).F147ycQrkZ((TabItemLocationFrame)b);
        }
    }
}
