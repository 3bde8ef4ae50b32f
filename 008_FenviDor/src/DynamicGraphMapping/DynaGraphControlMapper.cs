/*
 * Turns a dynamic-graph model into a DynaGraphCtrl whose flag bits mark which of position, size
 * and rotation are driven, and whose address value comes from RegisterCompiler using the build
 * context's services. For that one call, the control address length is widened by how many values
 * the enabled controls need, and it is set back afterwards.
 */
using AddressCompiler;
using BuildContexts;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;

namespace DynamicGraphMapping
{
    internal static class DynaGraphControlMapper
    {
        public static DynaGraphCtrl BuildDynaGraphCtrl(
            this DynamicGraphData model,
            IBuildContext context)
        {
            // Stays null and is returned as null when the model is null or UseDynamicGraph is off;
            // -1 in originalLength means the length was never changed.
            DynaGraphCtrl dynamicControl = null;
            int originalLength = -1;

            if (model != null && model.UseDynamicGraph)
            {
                dynamicControl = new DynaGraphCtrl();
                // num counts length multiples: 2 each for position and size, 1 for rotation; with
                // all three on and a length of 1, the address is read with length 5.
                int num = 0;
                if (model.IsControlPostion)
                {
                    dynamicControl._flag |= 1;
                    num += 2;
                }
                if (model.IsControlSize)
                {
                    dynamicControl._flag |= 2;
                    num += 2;
                }
                if (model.IsControlRotate)
                {
                    dynamicControl._flag |= 4;
                    num += 1;
                }
                if (num > 0)
                {
                    originalLength = model.ControlAddress.AddressLength;
                    model.ControlAddress.AddressLength = model.ControlAddress.AddressLength * num;
                }
                try
                {
                    var services = context.Services;
                    dynamicControl._ctl = RegisterCompiler.BuildAddressValue(
                        model.ControlAddress,
                        services.RegisterTableService(),
                        services.HmiProjectService(),
                        services.AddressLabelService(),
                        services.DeviceTagLibraryService(),
                        services.SessionCache(),
                        false);
                }
                finally
                {
                    // The wider length serves only this lookup; the model gets its own length back,
                    // also when the lookup throws.
                    if (originalLength != -1)
                    {
                        model.ControlAddress.AddressLength = originalLength;
                    }
                }
            }
            return dynamicControl;
        }
    }
}
