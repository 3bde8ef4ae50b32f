using System;
using System.Data;
using System.IO;
using System.Linq;
using FenviDor.DAL;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Framework
{
    /// <summary>The MQTT library's built-in variables, written by IotMqttDAL and read back as their readers parse them.</summary>
    [Collection("IDE host")]
    public class IotMqttLibraryTests
    {
        [Fact]
        public void BuiltInVariablesAreStoredUnderTheFunctionNamesTheirReadersParse()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Assert.True(DALInit.InitDBFile(dir));
            IotMqttDAL.CreateTable(dir);

            IotMqttDAL.AddDefauleLibraryInternalVariable(dir);

            // The readers (the MQTT builder and view model) take a Function they cannot parse as the first function.
            var rows = IotMqttDAL.GetMqttLibraryInternalVariable().Rows.Cast<DataRow>()
                .Select(r => new { Parsed = Enum.TryParse(r["Function"].ToString(), out AddressFunctionType f), Function = f, Name = r["Name"].ToString() })
                .ToList();
            Assert.All(rows, r => Assert.True(r.Parsed));
            Assert.Equal(new[] { "torvoto_timestamp", "torvoto_message_id", "torvoto_message_id1", "torvoto_message_id2" },
                         rows.Where(r => r.Function == AddressFunctionType.Publishmonitorin).Select(r => r.Name));
            Assert.Contains(rows, r => r.Function == AddressFunctionType.WriteMonitorin && r.Name == "gy_deviceId");
        }
    }
}
