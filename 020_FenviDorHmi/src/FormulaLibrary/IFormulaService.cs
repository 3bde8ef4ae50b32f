/*
 * Formula service contract. It lists the formula registers and formulas, opens and creates
 * formulas, and tracks the next formula index. It also takes part in project-wide address search,
 * replacement and locating with the same signatures as IDeviceService.
 */
namespace FenviDor.Hmi.FormulaLibrary {
  using ContinuousLinq;
  using Address;
  using Torvoto.Annotations;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using Hmi.Formula;
  using Hmi.Project;
  using Hmi.SearchAndReplace;
  using Hmi.SearchAndReplace.Address;
  using Locating;
  using FenviDor.Asynchronous;
  using FenviDor.Locating;

  public interface IFormulaNormalInfo :INotifyPropertyChanged{

    string Name { get;}
    int FormulaLength { get; }
  }

  /// <summary>
  /// Shares IFormulaDataPropertyModel with IFormulaModel but swaps the Normal part for
  /// IFormulaNormalInfo, which raises property changes and adds FormulaLength.
  /// </summary>
  public interface IFormulaInfo : INotifyPropertyChanged {

    Guid Id { get; }

    [NotNull]
    IFormulaNormalInfo Normal { get; }

    [NotNull]
    IFormulaDataPropertyModel DataProperty { get; }
  }

  public interface IFormulaService :IReadonlyFormulaService {

    /// <summary>
    /// A ReadOnlyObservableCollection, so callers can watch items being added and removed but
    /// cannot add or remove items themselves.
    /// </summary>
    ReadOnlyObservableCollection<IMutableFormulaRegister> FormulaRegisters { get; }

    string GetFormulaRegisterName(FormulaRegisterKey key);

    [NotNull]
    ReadOnlyContinuousCollection<IFormulaInfo> Formulas { get; }

    /// <summary>
    /// May return null, so callers must handle an id with no formula.
    /// </summary>
    [CanBeNull]
    IFormulaInfo GetFormula(Guid id);

    void OpenFormula(Guid id);

    IFormulaInfo CreateFormula();

    /// <summary>
    /// NextIndex has only a getter here; UpdateNextIndex is the call this contract offers for
    /// changing it.
    /// </summary>
    int NextIndex { get; }

    void UpdateNextIndex();

    [NotNull]
    IEnumerable<IWritableAddress> GetAddresses();

    void FindAddress([NotNull] AddressSearchOptions option, [NotNull] IProgressMonitor progressMonitor,
                        [NotNull] Action<AddressSearchResult> callback, [NotNull] Location parentLocation);

    [NotNull]
    IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options);

    void ReplaceAddresses([NotNull] IEnumerable<LocationParameter> locations, [NotNull] AddressReplaceOptions options,
                                 [NotNull] IHmiProject project, [NotNull] Action<LocationParameter, IAddress> replacedAction);

    [NotNull]
    System.Threading.Tasks.Task Locate([NotNull] LocatingContext locatingContext, System.Threading.CancellationToken token,
                                       [NotNull] Action<Error> errorCallback, LocatingOption option);

    bool CanLocate([NotNull] LocatingContext locatingContext);

    void Save();
  }
}
