namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// How a recipe's data addresses are laid out, as FormulaDataPropertyInfo.DisContinNumber stores it:
    /// 0 gives each data entry its own address, 1 places the entries from the command operation address.
    /// </summary>
    public enum DisContinNumber
    {
        Continuous = 0,

        DisContinuous = 1
    }
}
