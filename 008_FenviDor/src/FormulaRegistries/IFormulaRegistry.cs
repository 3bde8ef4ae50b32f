using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FormulaRegistries
{
    /// <summary>
    /// The project's formulas (recipes) as the build numbers them.
    /// </summary>
    internal interface IFormulaRegistry
    {
        UInt16 GetFormulaRegisterId(FormulaRegisterKey key);

        UInt32 GetFormulaId(Guid id);

        IEnumerable<FormulaModel> GetFormulas();

        void SetFormulas(List<FormulaModel> a);

        void Check(IRuleContext context, Location location);
    }
}
