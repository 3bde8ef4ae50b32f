/*
 * Carries one settable flag, IsInitEnabled, and has no behavior.
 */
namespace FenviDor.HMI.Formula
{
    public class FormulaDataEnableInfo
    {
        public bool IsInitEnabled { get; set; }

    }
}
