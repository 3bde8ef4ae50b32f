/*
 * How a CPU connects: PG, OP, PC or backplane.
 */
namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// CPU连接方式
    /// </summary>
    public enum CpuConnectionType
    {
        PG,
        OP,
        PC,
        BackPlane,
    }
}
