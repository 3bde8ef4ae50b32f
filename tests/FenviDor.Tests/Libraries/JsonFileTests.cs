using System.IO;
using FenviDor.HMIWizard;
using FenviDor.Utility;
using Xunit;

namespace FenviDor.Tests.Libraries
{
    public class JsonFileTests
    {
        [Fact]
        public void KeyboardSettingsRoundTripThroughAJsonFileWithoutDefaults()
        {
            var file = Path.GetTempFileName();
            try
            {
                JsonConvertUtil.Serialize(file, new KeyboardInfoDto { IsUseKeyBoard = true, KeyboardName = "K1", Baud = 9600 });

                var text = File.ReadAllText(file);
                Assert.Contains("\"KeyboardName\": \"K1\"", text);
                Assert.DoesNotContain("ComPort", text);

                var back = JsonConvertUtil.Deserialize<KeyboardInfoDto>(file);
                Assert.True(back.IsUseKeyBoard);
                Assert.Equal("K1", back.KeyboardName);
                Assert.Equal(9600, back.Baud);
                Assert.Null(back.ComPort);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
