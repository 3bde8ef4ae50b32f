/*
 * Distinguishes OPC UA object nodes (zero) from variable nodes (one).
 */
namespace FenviDor.Models.HMI
{
    public enum OPCUANodeType
    {
        Object = 0,
        Variable = 1
    }
}
