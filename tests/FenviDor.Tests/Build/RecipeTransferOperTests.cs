using System;
using System.Linq;
using BuildServices;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using RecipeTransferSwitchBuilder;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A recipe-transfer switch (008 RecipeTransferSwitchExtensions, which the switch builder and the recipe display's
    /// function buttons reach) builds its own operation code for each transfer type, the display's Add and Save included.
    /// </summary>
    public class RecipeTransferOperTests
    {
        [Fact]
        public void EachTransferTypeBuildsItsOwnOperationCode()
        {
            var context = BuildProject.Open();
            // An action's model takes the event aggregator as it is made.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var services = context.Services;
            typeof(HmiServiceContainer).GetField("_formulaCatalogService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(services, Fake.Of<FormulaRegistries.IFormulaRegistry>((name, args) => name == "GetFormulaId" ? (object)7u : null));

            // The recipe actions past the two transfers, which carry the recipe alone.
            var codes = Enum.GetValues(typeof(SwitchFormulaTransferType)).Cast<SwitchFormulaTransferType>().Where(t => t > SwitchFormulaTransferType.PLCToFormula)
                .ToDictionary(t => t, t => new RecipeTransferSwitchActionData { FormulaTransfer = t, RecipeId = Guid.NewGuid() }
                    .BuildRecipeTransferOper(context)._flag);

            Assert.Equal(0x910u, codes[SwitchFormulaTransferType.Add]);
            Assert.Equal(0x911u, codes[SwitchFormulaTransferType.Save]);
            Assert.DoesNotContain(0u, codes.Values);
            Assert.Equal(codes.Count, codes.Values.Distinct().Count());
        }
    }
}
