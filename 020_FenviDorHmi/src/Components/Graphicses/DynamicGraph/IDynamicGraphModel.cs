/*
 * Dynamic graph setting: a use flag and a control address as IWritableAddress.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Graphicses.DynamicGraph
{
    public interface IDynamicGraphModel
    {
        bool UseDynamicGraph { get; }
        IWritableAddress ControlAddress { get; }
    }
}
