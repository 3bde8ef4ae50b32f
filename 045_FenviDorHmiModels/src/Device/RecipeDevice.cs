/*
 * Exposes the recipe register store as a device with a fixed id. It is backed by a single
 * RecipeConfiguration, built at construction from the formula service and a string parsed from a
 * resource placeholder.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Device.Configurations;
using Torvoto.Services;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Device
{
    public class RecipeDevice : IRecipeDevice
    {
        private readonly RecipeConfiguration _recipeConfiguration;

        public RecipeDevice([NotNull] IReadonlyFormulaService formulaService, IStringParser stringParser)
        {
            if (formulaService == null) {
                throw new ArgumentNullException("formulaService");
            }
            // Built once here, so GetConfiguration and TryGetConfiguration both return this same
            // instance and never return null.
            _recipeConfiguration = new RecipeConfiguration(formulaService, stringParser.Parse("${res:RECIPE:[配方寄存器]}"));
        }
        #region IRecipeDevice 成员

        /// <summary>
        /// Every instance reports the same shared AddressModel.RecipeDeviceId.
        /// </summary>
        public Guid Id {
            get {return AddressModel.RecipeDeviceId;}
        }

        public DeviceType DeviceType {
            get { return DeviceType.Recipe; }
        }
        #endregion

        IDeviceConfiguration IDevice.TryGetConfiguration() {
            return TryGetConfiguration();
        }

        IDeviceConfiguration IDevice.GetConfiguration() {
            return GetConfiguration();
        }

        public IRecipeConfiguration GetConfiguration() {
            return _recipeConfiguration;
        }

        public IRecipeConfiguration TryGetConfiguration() {
            return _recipeConfiguration;
        }
    }
}
