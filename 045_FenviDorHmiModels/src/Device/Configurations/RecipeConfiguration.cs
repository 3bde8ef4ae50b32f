/*
 * Presents the registers of a read-only formula service as a named recipe device configuration.
 * The service is required and held for the object's lifetime, and every register query reads its
 * FormulaRegisters at call time, so results follow later changes in the service.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace FenviDor.Hmi.Models.Device.Configurations
{
    public class RecipeConfiguration : IRecipeConfiguration
    {
        private readonly IReadonlyFormulaService _formulaService;

        public RecipeConfiguration([NotNull]IReadonlyFormulaService formulaService, string name)
        {
            if (formulaService == null)
            {
                throw new ArgumentNullException("formulaService");
            }

            _formulaService = formulaService;
            Name = name;
        }

        /// <summary>
        /// Id is not stored; it is read from AddressModel.RecipeDeviceId, so every instance reports
        /// that same value.
        /// </summary>
        public Guid Id
        {
            get { return AddressModel.RecipeDeviceId; }
        }

        /// <summary>
        /// Returns the first register whose key matches, or null when none does.
        /// </summary>
        public IFormulaRegister TryGetRegister(FormulaRegisterKey key)
        {
            return _formulaService.FormulaRegisters.FirstOrDefault(t => t.Key == key);
        }

        /// <summary>
        /// Counts every match over the whole sequence, so duplicate keys still give true.
        /// </summary>
        public bool RegisterExists(FormulaRegisterKey key)
        {
            return _formulaService.FormulaRegisters.Count(t => t.Key == key) > 0;
        }

        public IEnumerable<IFormulaRegister> Registers
        {
            get { return _formulaService.FormulaRegisters; }
        }

        public ReadOnlyObservableCollection<IMutableFormulaRegister> ObservableRegisters
        {
            get { return _formulaService.ObservableRegisters; }
        }

        public string Name { get; }
    }
}
