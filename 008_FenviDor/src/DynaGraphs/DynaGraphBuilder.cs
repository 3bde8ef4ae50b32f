/*
 * Turns a dynamic-graph model into a DynaGraphCtrl. Its bit flags record which of position, size
 * and rotation the control address drives, and _ctl holds that compiled address.
 */
using AddressCompiler;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;

namespace DynaGraphs
{
    internal static class DynaGraphBuilder
    {
        public static DynaGraphCtrl BuildDynaGraph(this DynamicGraphModel obj, object dataSource, object projectService, object addressLabels, object tagLibrary, object sessionCache)
        {
            // Either condition yields null and no control object, so callers may skip the check.
            if (obj == null || !obj.UseDynamicGraph)
            {
                return null;
            }
            var dynaGraphCtrl = new DynaGraphCtrl();
            if (obj.IsControlPostion)
            {
                // Each flag is OR-ed in independently; position plus rotation gives 1|4 = 5.
                dynaGraphCtrl._flag |= 1u;
            }
            if (obj.IsControlSize)
            {
                dynaGraphCtrl._flag |= 2u;
            }
            if (obj.IsControlRotate)
            {
                dynaGraphCtrl._flag |= 4u;
            }
            dynaGraphCtrl._ctl = RegisterCompiler.BuildAddressValue(obj.ControlAddress, dataSource, projectService, addressLabels, tagLibrary, sessionCache);

            return dynaGraphCtrl;
        }
    }
}
