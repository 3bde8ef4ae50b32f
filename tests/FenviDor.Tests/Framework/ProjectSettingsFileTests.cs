using System;
using System.IO;
using FenviDor.Project;
using FenviDor.Utility;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Xunit;

namespace FenviDor.Tests.Framework
{
    /// <summary>A project's settings file written through 002's DataContractSerializerHelper: a second save goes to a
    /// temporary file that then replaces the first, and the file reads back as last saved.</summary>
    [Collection("IDE host")]
    public class ProjectSettingsFileTests
    {
        [Fact]
        public void ASettingSavedOverAnOlderOneReadsBackAsTheNewOne()
        {
            DependencyResolverStartup.Start();
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var file = Path.Combine(dir, "settings", "projectsetting.xml");
            try
            {
                DataContractSerializerHelper.SaveDto(new PasswordInfoDto { Password = "old", IsUse = true }, file);
                DataContractSerializerHelper.SaveDto(new PasswordInfoDto { Password = "new" }, file);

                var read = DataContractSerializerHelper.LoadDto<PasswordInfoDto>(file);
                Assert.Equal("new", read.Password);
                Assert.False(read.IsUse);
                Assert.Equal(new[] { file }, Directory.GetFiles(Path.GetDirectoryName(file)));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
