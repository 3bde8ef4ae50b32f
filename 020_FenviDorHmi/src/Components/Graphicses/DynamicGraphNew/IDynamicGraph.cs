/*
 * Same settings as IDynamicGraphModel, but the control address is an INewAddress.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Graphicses.DynamicGraphNew
{
    public interface IDynamicGraph
    {
        bool UseDynamicGraph { get; }
        INewAddress ControlAddress { get; }
    }
}
