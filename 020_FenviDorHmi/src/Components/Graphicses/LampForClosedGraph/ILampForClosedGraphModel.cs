/*
 * Lamp setting for closed shapes: UseAsLamp with ControlAddress, and UseWordAsLamp with
 * ControlWordAddress.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Graphicses.LampForClosedGraph
{
    public interface ILampForClosedGraphModel
    {
        bool UseAsLamp { get; }
        bool UseWordAsLamp { get; }
        IWritableAddress ControlAddress { get; }
        IWritableAddress ControlWordAddress { get; }
    }
}
