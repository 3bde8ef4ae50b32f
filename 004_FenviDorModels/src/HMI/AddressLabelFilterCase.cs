namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Default is 0. The cases are numbered 1 to 5.
    /// </summary>
    public enum AddressLabelFilterCase
    {
        Default = 0,
        Case1 = 1,
        Case2 = 2,
        Case3 = 3,
        Case4 = 4,
        Case5 = 5,
        // The local cases 019's AddressSelector opens the label selector with.
        LocalFormula,
        LocalOutPut,
        LocalMemory,
        // The filters of 019's AddressLabelViewModel, in the order its switch reads them.
        None = Default,
        OnlyBitType = Case1,
        OnlyWordType = Case2,
        OnlyDeviceRWReg = Case3,
        OnlyWordTypeAndSpecifiedDevice = Case4,
        OnlyBitTypeAndSpecifiedDevice = Case5,
    }
}
