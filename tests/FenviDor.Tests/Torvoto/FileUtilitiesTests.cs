using System.IO;
using Torvoto.Obdetor.Commons.IO;
using Xunit;

namespace FenviDor.Tests.Torvoto
{
    public class FileUtilitiesTests
    {
        [Fact]
        public void RemovingTheBomIntoALongerExistingFileLeavesOnlyTheSourceText()
        {
            var src = Path.GetTempFileName();
            var dest = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(src, new byte[] { 0xEF, 0xBB, 0xBF, (byte)'a', (byte)'b' });
                File.WriteAllText(dest, "an older, longer text");

                Assert.True(FileUtilities.RemoveUtf8Bom(src, dest));

                Assert.Equal("ab", File.ReadAllText(dest));
            }
            finally
            {
                File.Delete(src);
                File.Delete(dest);
            }
        }
    }
}
