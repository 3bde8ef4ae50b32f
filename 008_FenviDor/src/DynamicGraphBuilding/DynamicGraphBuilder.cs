/*
 * Turns a dynamic-graph model into an ObjectWriter whose Marker flags record which of position,
 * size and rotation are controlled, and whose Payload is the control address resolved through the
 * four managers. It returns null when the input is null or the dynamic graph is disabled.
 */
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;

namespace DynamicGraphBuilding
{
    internal static class DynamicGraphBuilder
    {
        public static ObjectWriter BuildDynamicGraph(this object dynamicGraph, object rodManager, object constantManager, object parameterManager, object equipmentManager)
        {
            if (dynamicGraph == null)
                return null;

            // A non-null object that is not a DynamicGraphModel throws InvalidCastException here.
            var model = (DynamicGraphModel)dynamicGraph;
            if (!model.UseDynamicGraph)
                return null;

            var writer = new ObjectWriter();
            // Flags are ORed, so position and rotation together set bits 1 and 4, giving 5 when
            // Marker starts at zero.
            if (model.IsControlPostion)
                writer.Marker |= 1u;
            if (model.IsControlSize)
                writer.Marker |= 2u;
            if (model.IsControlRotate)
                writer.Marker |= 4u;

            writer.Payload = AddressResolver.Resolve(model.ControlAddress, rodManager, constantManager, parameterManager, equipmentManager);
            return writer;
        }
    }
}
