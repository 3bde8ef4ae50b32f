/*
 * Lamp setting for open shapes: a use flag and one control address.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Graphicses.Lamp
{
    public interface ILampForUnClosedGraphModel
    {
        bool UseAsLamp { get; }
        IWritableAddress ControlAddress { get; }
    }
}
