using FenviDor.HMIWizard.Configurations;
using Xunit;

namespace FenviDor.Tests.TagLib
{
    /// <summary>
    /// VariableTagManagerV2.IsNewVariableTagDriver: the drivers whose tags the tag library imports and shows in the new
    /// format, those that the new-format branches of VariableTagLibViewModel.Import handle.
    /// </summary>
    public class NewVariableTagDriverTests
    {
        [Fact]
        public void TheDriverOfEachNewFormatBranchIsANewFormatDriver()
        {
            // Privalix, ABCompact, SuperCon, Omron, KEYENCE KV8000 and KV-X520, IconCip, Inovance CodeSys, CodeSys, INVT.
            foreach (var driver in new[] { 8071, 8081, 8260, 8062, 8072, 8507, 8099, 8076, 8077, 8509 })
            {
                Assert.True(VariableTagManagerV2.Instance.IsNewVariableTagDriver(driver), driver.ToString());
            }
            // Siemens has its own branch before the new-format ones; its tags stay in the old format.
            Assert.False(VariableTagManagerV2.Instance.IsNewVariableTagDriver(8086));
        }
    }
}
