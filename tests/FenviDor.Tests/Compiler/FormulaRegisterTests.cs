using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenviDor.Components.Common.Encoding;
using FenviDor.Hmi;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.HMI.Formula;
using FenviDor.Utility;
using FormulaCatalog;
using Torvoto;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>The compiler's recipe registers (008 FormulaCatalogService, the service container's formula registry):
    /// the project's recipe files, loaded as the build loads them, give each recipe's five registers the device
    /// register ids that the recipe library gave their ranges (word and bit range at 10000 + 2n, the current-recipe
    /// register one above).</summary>
    [Collection("IDE host")]
    public class FormulaRegisterTests
    {
        private readonly IUnityContainer _services;

        public FormulaRegisterTests()
        {
            // A recipe's addresses load as address models, which need the event aggregator.
            _services = DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        private static FormulaCatalogService LoadProjectRecipes(params FormulaInfoDto[] recipes)
        {
            var project = new DirectoryName(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var folder = (string)HmiPathManager.Formula.GetFormulaDirectory(project);
            Directory.CreateDirectory(folder);
            try
            {
                foreach (var recipe in recipes)
                {
                    DataContractSerializerHelper.SaveDto(recipe, Path.Combine(folder, recipe.NormalInfo.Name + ".cfg"));
                }
                var catalog = new FormulaCatalogService();
                catalog.LoadFormulas(FormulaModel.ParallelLoadFormulas(project));
                return catalog;
            }
            finally
            {
                Directory.Delete((string)project, true);
            }
        }

        // As 041's FormulaService.CreateFormula numbers a new recipe's ranges.
        private static FormulaInfoDto Recipe(int index, string name)
        {
            uint start = (uint)(10000 + 2 * (index - 1));
            return new FormulaInfoDto
            {
                Id = Guid.NewGuid(), Index = index, Version = 2,
                NormalInfo = new FormulaNormalInfoDto
                {
                    Name = name, Version = 3, FormulaLength = 10, GroupCount = 2,
                    WordAddressRangeId = start, BitAddressRangeId = start, CurrentFormulaRegId = start + 1,
                    OperationAddress = AddressInfoDto.GetBitAddress(),
                },
            };
        }

        [Fact]
        public void EachRecipeRegisterGetsTheIdOfItsRange()
        {
            var second = Recipe(2, "Bake");
            var catalog = LoadProjectRecipes(second, Recipe(1, "Mix"));

            Assert.Equal(10, catalog.FormulaRegisters.Count());
            foreach (var register in catalog.FormulaRegisters)
            {
                Assert.Equal(register.Id, catalog.GetFormulaRegisterId(register.Key));
            }
            Assert.Equal(10003, catalog.GetFormulaRegisterId(new FormulaRegisterKey(second.Id, FormulaRegisterType.Index)));
            Assert.Equal(2u, catalog.GetFormulaId(second.Id));
        }

        [Fact]
        public void ARegisterAskedForAfterTheSectionIsClosedFailsTheCompile()
        {
            var mix = Recipe(1, "Mix");
            var catalog = LoadProjectRecipes(mix);

            catalog.Freeze();
            Assert.Throws<InvalidOperationException>(() => catalog.GetFormulaRegisterId(new FormulaRegisterKey(mix.Id, FormulaRegisterType.Word)));
        }

        [Fact]
        public void ARecipeColumnKeepsItsEncodingWhenTheRecipeIsWrittenAgain()
        {
            var recipe = Recipe(1, "Mix");
            recipe.FormulaDataInfo = new FormulaDataPropertyInfoDto
            {
                FormulaDataInfos = new List<FormulaDataInfoDto> { new FormulaDataInfoDto { Version = 2, Name = "Sugar", Encoding = new EncodingDto { IsUTF8 = true } } },
            };

            // Written into a fresh record as Load writes back an older recipe file (FormulaModel.Save), then read again.
            var again = FormulaModel.Load(FormulaModel.Load(recipe).Save());

            Assert.True(again.FormulaDataInfo.FormulaDataInfos.Single().Encoding.IsUTF8);
        }

        [Fact]
        public void AnOldRecipeFileWithoutItsNormalSectionLoads()
        {
            // a project open, as when the build loads its recipes
            var information = Fake.Of<IHmiProjectInformation>((name, args) => name == "get_ProjectDirectory" ? new DirectoryName(Path.GetTempPath()) : null);
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_ProjectInformation" ? information : null);
            _services.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            var id = Guid.NewGuid();

            var recipe = FormulaModel.Load(new FormulaInfoDto { Id = id, Index = 3, Version = 1 });

            Assert.Equal(id, recipe.Id);
            Assert.Equal(3, recipe.Index);
        }
    }
}
