namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// An address that holds characters: the words it spans and how the bytes of each word are
    /// ordered.
    /// </summary>
    public interface ICharAddressModel
    {
        IWritableAddress AddressInfo { get; }

        bool IsUnicode { get; }

        bool IsGbHighLowExchange { get; }

        bool IsHighLowExchange { get; }

        int WordCount { get; }
    }
}
