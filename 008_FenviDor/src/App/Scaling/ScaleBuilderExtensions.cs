/*
 * Converts a scale model into a TCmpScale. BuildScale reads the model's NormalInfo once, turns it
 * into min and max value variables, arc and scale info, and gets the graphics part from
 * BuildGraph. BuildGraph shifts the position bounds by the offset and builds a visibility
 * condition from the display setting, using services taken from the build context. An exception
 * thrown during BuildScale is rethrown as a LocationFrames error.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using BuildContexts;
using BuildServices;
using ConditionControls;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Scale;
using GraphicsLayout;
using LocationState;
using ScaleDataConversion;

namespace App.Scaling
{
    internal static class ScaleBuilderExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpScale BuildScale(this object scale, object context, Vector offset)
        {
            try
            {
                // The same NormalInfo feeds all four conversions. Only ToArc works without the
                // context.
                var normalInfo = ((ScaleModel)scale).NormalInfo;
                return new TCmpScale
                {
                    _graph = BuildGraph(scale, context, offset),
                    _minVal = ScaleModelExtensions.ToMinValueVar(normalInfo, context),
                    _maxVal = ScaleModelExtensions.ToMaxValueVar(normalInfo, context),
                    _arc = ScaleModelExtensions.ToArc(normalInfo),
                    _scl = ScaleModelExtensions.ToScaleInf(normalInfo, context),
                };
            }
            catch (Exception)
            {
                // The error points at the component's location frame and the NormalInfo tab, so
                // the caller can locate the failing setting.
                LocationFrames error = new LocationFrames();
                error.ComponentLocationFrame = ((ComponentBaseModel)scale).GetLocationFrame();
                error.TabItemLocationFrame = ScaleLocationTable.NormalInfo;
                throw error;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpGraph BuildGraph(this object scale, object context, Vector offset)
        {
            // context must be an IBuildContext and scale a ScaleModel; any other type makes the
            // casts throw.
            HmiServiceContainer services = ((IBuildContext)context).Services;
            // Pen and rotation are new default objects. Only the bounds and the visibility
            // condition come from the model.
            return new TCmpGraph
            {
                _rt = PositionExtensions.GetBoundsOffset(((ScaleModel)scale).NormalInfo.Position, offset),
                _pen = new TPen(),
                _rot = new TRotate(),
                _dsp = ConditionControlExtensions.GetVisibilityCondition(
                    ((ScaleModel)scale).DisplaySetting,
                    services.RegisterTableService(),
                    services.HmiProjectService(),
                    services.AddressLabelService(),
                    services.DeviceTagLibraryService(),
                    services.SessionCache())
            };
        }
    }
}
