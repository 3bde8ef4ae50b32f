/*
 * Holds the shared tab frame for a formula's Normal tab.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Formula
{
    public static class FormulaLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame Normal = new TabItemLocationFrame("Normal") ;
    }
}
