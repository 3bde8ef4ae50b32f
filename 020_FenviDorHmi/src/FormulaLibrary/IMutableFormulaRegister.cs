using System;
using System.ComponentModel;

namespace FenviDor.Hmi.FormulaLibrary
{
    /// <summary>
    /// A recipe register whose name follows the recipe while the project is open; dispose it to
    /// stop following.
    /// </summary>
    public interface IMutableFormulaRegister : IFormulaRegister, INotifyPropertyChanged, IDisposable
    {
    }
}
