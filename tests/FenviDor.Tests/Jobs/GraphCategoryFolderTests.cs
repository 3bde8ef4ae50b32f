using System;
using System.IO;
using System.Linq;
using FenviDor.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Jobs
{
    /// <summary>
    /// 012's graph library keeps a favorites category as a folder: made under its parent's folder once named, moved on a
    /// rename (a sibling's name refused), removed with its folder.
    /// </summary>
    [Collection("IDE host")]
    public class GraphCategoryFolderTests
    {
        [Fact]
        public void AFavoritesCategoryIsMadeRenamedAndDeletedAsAFolder()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var parent = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Pumps")).FullName;
            Directory.CreateDirectory(Path.Combine(parent, "Motors"));
            try
            {
                // As the library's "new category": a category of no name in its parent's folder, named, then made.
                var category = GraphCategory.CreateFavoritesSubCategory(parent, string.Empty);
                category.Name = " Valves ";
                Assert.Equal("Valves", category.Name);
                category.AddCategroyDir();
                Assert.True(Directory.Exists(Path.Combine(parent, "Valves")));

                category.Name = "Motors";
                Assert.Contains(category.BrokenRulesCollection, r => r.Property == GraphCategory.NameProperty.Name);

                category.Name = "Fans";
                Assert.True(category.IsValid);
                Assert.True(category.RenameCategroyDir());
                Assert.Equal(new[] { "Fans", "Motors" }, Directory.GetDirectories(parent).Select(Path.GetFileName).OrderBy(n => n));
                Assert.False(category.RenameCategroyDir());

                category.DeleteCategroyDir();
                Assert.Equal(new[] { "Motors" }, Directory.GetDirectories(parent).Select(Path.GetFileName));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(parent), true);
            }
        }
    }
}
