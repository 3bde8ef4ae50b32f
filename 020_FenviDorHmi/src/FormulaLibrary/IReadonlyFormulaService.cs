/*
 * Exposes formula registers for reading in three ways: as a plain sequence, as a read-only
 * observable collection of mutable registers, and through an existence check by Guid.
 */
namespace FenviDor.Hmi.FormulaLibrary {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IReadonlyFormulaService
    {
        [NotNull]
        IEnumerable<IFormulaRegister> FormulaRegisters { get; }

        [NotNull]
        ReadOnlyObservableCollection<IMutableFormulaRegister> ObservableRegisters { get; } 

        bool Exists(System.Guid id);
    }
}
