namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Data type of an OPC UA variable node that the HMI serves; stored by name (the node's DataType column).
    /// </summary>
    public enum OPCUAAddressDataType
    {
        Boolean,
        SByte,
        Byte,
        Int16,
        Uint16,
        Int32,
        Uint32,
        Float,
        String
    }
}
