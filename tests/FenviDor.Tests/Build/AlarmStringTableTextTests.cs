using System;
using System.IO;
using System.Reflection;
using ComponentRendering;
using FenviDor.DAL;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The characters an alarm display's fonts need (008 AlertEventTextRenderer): an alarm whose text a variable picks
    /// from a string table needs all the table's texts, each time the table is asked for.
    /// </summary>
    [Collection("IDE host")]
    public class AlarmStringTableTextTests
    {
        [Fact]
        public void ASecondAlarmOnTheSameStringTableGetsItsTexts()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Assert.True(DALInit.InitDBFile(folder));
            var table = "Alarms" + Guid.NewGuid().ToString("N");
            Assert.True(StringTableDAL.InsertStringTableInfo(table));
            Assert.True(StringTableDAL.InsertStringTableContent(StringTableDAL.GetStringTableIdByName(table), 1, 2, "Pump"));
            var text = typeof(AlertEventTextRenderer).GetMethod("GetGroupItemText", BindingFlags.Static | BindingFlags.NonPublic);
            Func<object> alarm = () => new AlertAndEventItemModel
            {
                UsingType = TextUsingType.StringTable, StringIdType = VariableType.Variable, SelectedStringTableName = table,
            };

            Assert.Equal("Pump", text.Invoke(null, new[] { alarm(), null, 2, 0 }));
            Assert.Equal("Pump", text.Invoke(null, new[] { alarm(), null, 2, 0 }));
        }
    }
}
