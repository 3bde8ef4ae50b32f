namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of IPAddressInputTypeDto; the converters map the two by member name.
    /// </summary>
    public enum IPAddressInputType
    {
        Fixed,
        Variable
    }
}
