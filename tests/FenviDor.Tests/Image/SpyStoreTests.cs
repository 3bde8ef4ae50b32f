using System;
using System.IO;
using System.Linq;
using FenviDor.Spy.Common.DAL;
using FenviDor.Utility;
using Xunit;

namespace FenviDor.Tests.Image
{
    // The store is one SQLite file that DALUtil finds in the working folder: these tests run alone.
    [CollectionDefinition("SpyStore", DisableParallelization = true)]
    public class SpyStoreCollection
    {
    }

    [Collection("SpyStore")]
    public class SpyStoreTests : IDisposable
    {
        private readonly string folder = Environment.CurrentDirectory;

        public SpyStoreTests()
        {
            Assert.True(SQLiteHelper.SetConnectString(folder, true));
        }

        public void Dispose()
        {
            File.Delete(SQLiteHelper.FileName(folder));
        }

        // What the reader logs for a build: the header fields under "r", the string table under r.0.0.20.
        private static void LogBuild(uint size, string caption)
        {
            DALUtil.DBInit();
            DALUtil.BatchInsert("r", "_version", "258");
            DALUtil.BatchInsert("r", "_sz", size.ToString());
            DALUtil.BatchInsert("r", "_segTab", "24", "段表偏移");
            DALUtil.BatchInsert("r.0", "_sys", "72", "系统段");
            DALUtil.BatchInsert("r.0.0.20", "1", caption);
            DALUtil.Flush();
        }

        [Fact]
        public void ComparingTwoBuildsFindsTheFieldThatDiffers()
        {
            LogBuild(1000, "Main");
            var first = DALUtil.GetDataByParentId("r");

            LogBuild(1004, "Main");
            var second = DALUtil.GetDataByParentId("r");

            Assert.Equal(new[] { "_segTab", "_sz", "_version" }, second.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal(new[] { "_sz" }, first.Keys.Where(k => first[k].Value != second[k].Value));
            Assert.Equal("1004", DALUtil.GetLibItemByParentIdAndName("r", "_sz").Value);
        }

        [Fact]
        public void ChildrenAndStringTableAreFoundByParent()
        {
            LogBuild(1000, "Caption");

            var children = DALUtil.GetChildDataByParentId("r");
            Assert.Equal(new[] { "r", "r.0", "r.0.0.20" }, children.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal(0, children["r"]["_segTab"].ChildrenIndex);
            Assert.Equal(2, DALUtil.GetCountOfChildDataByParentId("r.0"));
            Assert.Equal("Caption", DALUtil.GetStringTabDic()["1"]);
        }
    }
}
