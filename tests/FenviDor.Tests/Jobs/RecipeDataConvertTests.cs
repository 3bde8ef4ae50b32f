using System.Collections.Generic;
using System.Data;
using System.IO;
using FenviDor.Build.Views;
using FenviDor.Hmi;
using FenviDor.HMI.Formula;
using Xunit;

namespace FenviDor.Tests.Jobs
{
    /// <summary>008's recipe data converter: a row its export writes is what its import reads back.</summary>
    public class RecipeDataConvertTests
    {
        [Fact]
        public void AnExportedRecipeRowReadsBackThroughTheImport()
        {
            var types = new List<RecipeDataTypeInfo>
            {
                new RecipeDataTypeInfo { Index = "1", Name = "Name", DataType = DataType.String, StringLength = 4, IsSetRecipeName = true },
                new RecipeDataTypeInfo { Index = "1", Name = "Count", DataType = DataType.UInt16, IsSetRecipeName = true },
            };
            var table = new DataTable("0");
            foreach (var column in new[] { "No", "Recipe", "Name", "Count" })
                table.Columns.Add(column);
            var row = table.Rows.Add("0", "Batch A", "Mix", "12");
            var path = Path.GetTempFileName();
            try
            {
                DataConverRecipeFile.WriteRecipeFile(path, row, types, true);
                var imported = table.Clone();
                DataConverRecipeFile.ReadRecipeFile(path, imported, types);

                Assert.Equal(new object[] { "Batch A", "Mix", "12" }, new[] { imported.Rows[0][1], imported.Rows[0][2], imported.Rows[0][3] });
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
