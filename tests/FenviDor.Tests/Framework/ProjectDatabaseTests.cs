using System;
using System.IO;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Project;
using FenviDor.DAL;
using FenviDor.Utility;
using Xunit;

namespace FenviDor.Tests.Framework
{
    /// <summary>
    /// The project's SQLite database: created by DALInit as HMI\System\fs2.s3db, where InternationalCommand copies and
    /// reads it and inside the HMI folder that Save As copies; rows through the DAL.
    /// </summary>
    [Collection("IDE host")]
    public class ProjectDatabaseTests
    {
        static string NewProjectFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void DALInitCreatesTheDatabaseAndAStringTableRowIsReadBack()
        {
            var dir = NewProjectFolder();

            Assert.True(DALInit.InitDBFile(dir));
            Assert.True(File.Exists(Path.Combine(dir, "HMI", "System", "fs2.s3db")));
            Assert.True(StringTableDAL.InsertStringTableInfo("Messages"));
            int tableId = StringTableDAL.GetStringTableIdByName("Messages");
            Assert.True(StringTableDAL.InsertStringTableContent(tableId, 7, 2, "Motor 'A' ready"));

            Assert.Equal("Motor 'A' ready", StringTableDAL.GetStringTableContentDetail("Messages", 7, 2));
            Assert.Equal(string.Empty, StringTableDAL.GetStringTableContentDetail("Messages", 7, 1));
        }

        [Fact]
        public void AnExistingDatabaseIsNotCreatedAgain()
        {
            var dir = NewProjectFolder();
            Assert.True(DALInit.InitDBFile(dir));
            Assert.True(StringTableDAL.InsertStringTableInfo("Kept"));

            Assert.False(DALInit.InitDBFile(dir));
            Assert.True(StringTableDAL.IsStringTableExist("Kept"));
        }
    }
}
