/*
 * Names the single identity frame that locates the control address inside a dynamic graph model;
 * each read returns a new frame.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph
{
    public static class DynamicGraphLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame ControlAddress
        {
            get { return new IdentityLocationFrame("ControlAddress"); }
        }
    }
}
