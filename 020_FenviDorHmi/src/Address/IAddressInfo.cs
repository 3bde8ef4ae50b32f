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

        // The setters the paste's address reset writes (044's AddressInfoResetter); AddressInfo,
        // the one implementation, has them. IAddress stays read-only (AddressWrapper has none).
        new bool IsLabelAddress { get; set; }

        new System.Guid AddressLabelId { get; set; }

        new System.Guid DeviceId { get; set; }

        new bool UseStationReference { get; set; }

        new uint RegisterId { get; set; }
    }
}
