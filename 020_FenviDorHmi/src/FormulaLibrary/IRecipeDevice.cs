/*
 * A device with a recipe configuration, fetched either through TryGetConfiguration, marked
 * CanBeNull, or through GetConfiguration, marked NotNull.
 */
namespace FenviDor.Hmi.FormulaLibrary {
    using Torvoto.Annotations;
    using FenviDor.Hmi.Device;
    using FenviDor.Validation;


    [CheckTypePublic, CheckMemberPublic]
    public interface IRecipeDevice:IDevice {
        [CanBeNull]
        IRecipeConfiguration TryGetConfiguration();

        [NotNull]
        IRecipeConfiguration GetConfiguration();
    }
}
