/*
 * The four OPC UA node identifier kinds, numbered zero to three.
 */
namespace FenviDor.Models.HMI
{
    public enum OPCUAIdentifierType
    {
        Numeric = 0,
        String = 1,
        Guid = 2,
        Opaque = 3
    }
}
