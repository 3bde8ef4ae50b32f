/*
 * Builds the cursor descriptor for an XY chart during a build. When the chart enables its cursor,
 * it turns the chart's visibility and coordinate addresses into variables using the build
 * context's services, and sets a width-1 pen whose color is converted for the local device.
 */
using BuildContexts;
using DeviceHosting;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal;
using VariableFactories;

namespace VernierBuildHelpers
{
    internal static class VernierBuildExtensions
    {
        public static VernierInf CreateVernierInfo(this object model, object context)
        {
            // The direct cast throws if the model is not an XYChartNormalModel.
            XYChartNormalModel graph = (XYChartNormalModel)model;
            if (!graph.UseCursor)
            {
                // Callers get null when the cursor is disabled and must handle it.
                return null;
            }

            var services = ((BuildContext)context).Services;
            // The local device's ColorBits drive the cursor color conversion below.
            var localDevice = ((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();

            // The cursor visibility address becomes _dspCtrl and the coordinate address becomes
            // _output.
            VernierInf vernier = new VernierInf()
            {
                _dspCtrl = RegisterAddressBuilder.CreateVar(graph.CursorVisibilityAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetOffsetProvider(), services.GetTagLibraryUpdater()),
                _output = RegisterAddressBuilder.CreateVar(graph.CursorCoordinateAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetOffsetProvider(), services.GetTagLibraryUpdater()),
                _pen = new TPen()
                {
                    _c = ColorHelper.ToColor(graph.CursorColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _flag = 1,
                    _width = 1
                }
            };

            return vernier;
        }
    }
}
