namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// An address of the project's model (AddressInfo): an <see cref="IAddress"/> whose station and
    /// referenced addresses are address models too.
    /// </summary>
    public interface IAddressInfo : IAddress
    {
        new IAddressInfo StationAddress { get; }

        new IAddressInfo AddressReference { get; }
    }
}
