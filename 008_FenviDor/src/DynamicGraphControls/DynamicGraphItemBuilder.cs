/*
 * Converts a dynamic graph model into a DynamicGraphState that carries a mask of controlled
 * aspects and an address binding. It returns null when there is no graph or when UseDynamicGraph
 * is off.
 */
using Addressing;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using u1QRiLV6G60KXbSHNUR;

namespace DynamicGraphControls {
    internal static class DynamicGraphItemBuilder {
        public static DynamicGraphState BuildControlGraphItem(
            this object graph,
            object argument1,
            object argument2,
            object argument3,
            object argument4) {
            if (graph == null) {
                return null;
            }

            var model = (DynamicGraphModel)graph;
            if (!model.UseDynamicGraph) {
                return null;
            }

            var state = new DynamicGraphState();

            // The flags are ORed together: position is 1, size is 2 and rotate is 4, so position
            // plus rotate gives 5.
            if (model.IsControlPostion) {
                state.mqZwYTdXRJ |= 1u;
            }

            if (model.IsControlSize) {
                state.mqZwYTdXRJ |= 2u;
            }

            if (model.IsControlRotate) {
                state.mqZwYTdXRJ |= 4u;
            }

            // The binding is built even when the mask stays 0.
            state.O3lwXw5h1y = AddressBindingFactory.EydeORtg1x(model.ControlAddress, argument1, argument2, argument3, argument4);

            return state;
        }
    }
}
