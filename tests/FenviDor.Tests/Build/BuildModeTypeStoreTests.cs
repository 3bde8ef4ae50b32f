using System;
using System.IO;
using FenviDor.DAL;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>002's BuildModeTypeDAL: the build-mode choice the build dialog stores in the project database.</summary>
    [Collection("IDE host")]
    public class BuildModeTypeStoreTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fenvidor-buildmode-" + Guid.NewGuid().ToString("N"));

        public BuildModeTypeStoreTests()
        {
            Directory.CreateDirectory(_dir);
            Assert.True(DALInit.InitDBFile(_dir));
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ARememberFlagStoredBeforeAnyModeLeavesTheDefaultMode()
        {
            Assert.True(BuildModeTypeDAL.UpdataBuildModeChecked(true));

            Assert.Equal(2, BuildModeTypeDAL.GetBuildModeTypeInfo());
            Assert.True(BuildModeTypeDAL.GetBuildModeChecked());
            Assert.True(BuildModeTypeDAL.UpdataBuildModeTypeInfo("1"));
            Assert.Equal(1, BuildModeTypeDAL.GetBuildModeTypeInfo());
        }
    }
}
