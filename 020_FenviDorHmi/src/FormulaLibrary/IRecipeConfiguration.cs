/*
 * Extends a device configuration with a Guid identity and the formula registers it holds.
 * Registers can be reached by FormulaRegisterKey lookup, as a sequence, or as an observable
 * collection.
 */
namespace FenviDor.Hmi.FormulaLibrary {
    using Torvoto.Annotations;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Validation;
        using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    [CheckTypePublic, CheckMemberPublic]
    public interface IRecipeConfiguration :IDeviceConfiguration{
        Guid Id { get; }

        /// <summary>
        /// Marked CanBeNull, so callers must check the result for null before using it.
        /// </summary>
        [CanBeNull]
        IFormulaRegister TryGetRegister(FormulaRegisterKey key);

        bool RegisterExists(FormulaRegisterKey key);

        [NotNull]
        IEnumerable<IFormulaRegister> Registers { get;  }

        [NotNull]
        ReadOnlyObservableCollection<IMutableFormulaRegister> ObservableRegisters { get; } 
    }
}
