using System;
using System.IO;
using System.Resources;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.HMI.Formula;
using ICSharpCode.Core;
using Xunit;

namespace FenviDor.Tests.LibInfos
{
    /// <summary>036's RecipeVerify: a recipe column's stored values checked against its limits in the project database.</summary>
    [Collection("IDE host")]
    public class RecipeVerifyTests
    {
        [Fact]
        public void AStoredValueOutsideTheColumnsLimitsIsRefused()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Assert.True(DALInit.InitDBFile(dir));
            using (var writer = new ResourceWriter(Path.Combine(dir, "RecipeStrings.resources")))
                writer.AddResource("The.column.greater.is.upper.Cannot.initialization", "{0}: {1} is above {2}.");
            ResourceService.RegisterNeutralStrings(ResourceManager.CreateFileBasedResourceManager("RecipeStrings", dir, null));
            var formulaId = Guid.NewGuid().ToString();
            var columnId = Guid.NewGuid();
            var column = new FormulaDataInfo.RecipeVerifyModel
            {
                FormulaId = formulaId,
                DataId = columnId,
                Name = "Speed",
                DataType = DataType.Int16,
                IntergerPlace = 3,
                DecimalPlace = 0,
                IsNumericalLimit = true,
                MaxVariableType = VariableType.Constant,
                MaxVariable = "100",
                MinVariableType = VariableType.Constant,
                MinVariable = "-20",
            };
            Action<string, string> store = (recipeId, value) => Assert.True(RecipeFunctionDAL.InsertRecipeData(
                new RecipeDataModel { RecipeId = recipeId, FormulaId = formulaId, Name = "Speed", Value = value }));

            store(columnId.ToString(), "-20");
            store(columnId.ToString(), "100");
            store(Guid.NewGuid().ToString(), "5000"); // another column's value is not this column's concern
            Assert.True(FormulaDataInfo.RecipeVerify(column).Item1);

            store(columnId.ToString(), "101");
            Assert.Equal(Tuple.Create(false, "Speed: 101 is above 100."), FormulaDataInfo.RecipeVerify(column));

            // Without the limit, the three integer digits bound the value: 101 passes, 1000 does not.
            column.IsNumericalLimit = false;
            Assert.True(FormulaDataInfo.RecipeVerify(column).Item1);
            store(columnId.ToString(), "1000");
            Assert.Equal(Tuple.Create(false, "Speed: 1000 is above 999."), FormulaDataInfo.RecipeVerify(column));
        }
    }
}
