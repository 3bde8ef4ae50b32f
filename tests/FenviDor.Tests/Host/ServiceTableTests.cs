using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Torvoto.Core;
using Xunit;

namespace FenviDor.Tests.Host
{
    public class ServiceTableTests
    {
        [Fact]
        public void TheHostWritesTheAddInsServicesOneAKeyForAppServiceToFind()
        {
            var folder = Path.Combine(Path.GetTempPath(), "asc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                FenviDorHost.ServiceTable.Write(typeof(AppService).Assembly, folder);

                var table = new Collection<ServiceConfig>();
                using (var stream = File.OpenRead(Path.Combine(folder, "ASC.dll")))
                    table.Serialize<ServiceConfig>(new Archive(new BinaryReader(stream)), true);

                Assert.Equal(table.Count, table.Select(x => x.ServiceName).Distinct().Count());
                var create = table.Single(x => x.ServiceName == "ProjectService.CreateProject");
                Assert.Equal("CreateProject", create.MethodName);
                Assert.Equal(typeof(FenviDor.Project.FsProjectService), Type.GetType(create.ServiceTypeName));
                Assert.All(table, x => Assert.NotNull(Type.GetType(x.ServiceTypeName)));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
