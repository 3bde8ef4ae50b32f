using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using Torvoto.Services;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Device;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The recipe registers as DeviceService lists them, under the name that the recipe
    /// configuration and the address device list give them.
    /// </summary>
    public class ObservableRecipeDevice : RecipeDevice, IObservableDevice
    {
        public ObservableRecipeDevice([NotNull] IFormulaService formulaService, [NotNull] IStringParser stringParser)
            : base(formulaService, stringParser)
        {
            Name = stringParser.Parse("${res:RECIPE:[配方寄存器]}");
        }

        public string Name { get; }

        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
    }
}
