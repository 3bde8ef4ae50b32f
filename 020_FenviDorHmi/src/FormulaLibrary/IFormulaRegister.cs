/*
 * Formula register kinds, and IFormulaRegister, a register description from IRegisterInfo that
 * adds a FormulaRegisterKey.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.Hmi.FormulaLibrary {
  using System;
  using ContinuousLinq;
  using Torvoto.Annotations;

  /// <summary>
  /// By declaration order Word is 0 and AdditionalSystem is 7.
  /// </summary>
  public enum FormulaRegisterType {
    Word, Bit,
    Index, WordIndex, BitIndex,
    FormulaData,
    // The system registers 008's RegisterCompiler marks read-only.
    System, AdditionalSystem
  }

  public interface IFormulaRegister : IRegisterInfo{
    FormulaRegisterKey Key { get; }
  }
}
