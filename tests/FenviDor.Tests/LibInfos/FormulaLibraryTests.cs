using System;
using System.IO;
using System.Linq;
using FenviDor.Hmi.Project;
using FenviDor.HMI.Formula;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.LibInfos
{
    /// <summary>036's formula library as the project loads it: every recipe file under HMI\System\Recipe, each kept under its recipe's name.</summary>
    [Collection("IDE host")]
    public class FormulaLibraryTests
    {
        public FormulaLibraryTests()
        {
            // The services the program's start registers that loading a recipe reaches; no project is open.
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new NoProject());
            container.RegisterInstance<global::Torvoto.Services.ILoggingService>(new global::Torvoto.Services.TraceLoggingService());
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void ARecipeSavedUnderAnotherFileNameIsLoadedBackUnderItsOwnName()
        {
            var projectDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var recipeDir = Directory.CreateDirectory(Path.Combine(projectDir, FormulaLibInfo.RelativeDir)).FullName;
            var recipe = FormulaInfo.CreateAsChild(0);
            recipe.NormalInfo.Name = "Mixing";
            recipe.NormalInfo.GroupCount = 12;
            recipe.SaveToFile(Path.Combine(recipeDir, "Mixing.cfg"));
            File.Move(Path.Combine(recipeDir, "Mixing.cfg"), Path.Combine(recipeDir, "old.cfg"));

            var library = FormulaLibInfo.Load(projectDir);

            var loaded = Assert.Single(library.Formulas);
            Assert.Equal(recipe.Id, loaded.Id);
            Assert.Equal("Mixing", loaded.NormalInfo.Name);
            Assert.Equal(12, loaded.NormalInfo.GroupCount);
            Assert.Equal(new[] { "Mixing.cfg" }, Directory.GetFiles(recipeDir).Select(Path.GetFileName));
        }

        [Fact]
        public void ARecipeWhoseNameIsAnotherRecipesFileNameKeepsItsOwnFile()
        {
            var projectDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var recipeDir = Directory.CreateDirectory(Path.Combine(projectDir, FormulaLibInfo.RelativeDir)).FullName;
            for (var i = 0; i < 2; i++)
            {
                var recipe = FormulaInfo.CreateAsChild(0);
                recipe.NormalInfo.Name = "Mixing";
                recipe.SaveToFile(Path.Combine(recipeDir, "Mixing.cfg"));
                if (i == 0) File.Move(Path.Combine(recipeDir, "Mixing.cfg"), Path.Combine(recipeDir, "old.cfg"));
            }

            var library = FormulaLibInfo.Load(projectDir);

            Assert.Equal(2, library.Formulas.Count);
            Assert.Equal(2, Directory.GetFiles(recipeDir).Length);
        }

        internal class NoProject : IHmiProjectService
        {
            public IHmiProject CurrentProject { get { return null; } }
            public bool IsProjectClosing { get { return false; } }
            public event EventHandler<HmiProjectEventArgs> ProjectLoaded { add { } remove { } }
            public event EventHandler<HmiProjectEventArgs> ProjectClosed { add { } remove { } }
            public bool IsProjectOpened(string projectLocation, string projectName) { return false; }
            public void LoadProject(string projectLocation, string projectName) { throw new NotSupportedException(); }
        }
    }
}
