namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Full is 0. Cases 1 to 9 follow in order.
    /// </summary>
    public enum DataTypeCase
    {
        Full = 0,
        Case1 = 1,
        Case2 = 2,
        Case3 = 3,
        Case4 = 4,
        Case5 = 5,
        Case6 = 6,
        Case7 = 7,
        Case8 = 8,
        Case9 = 9,
        // Read by 017's NewAddressInfo as its default case.
        StandardDataType = 10,
    }
}
