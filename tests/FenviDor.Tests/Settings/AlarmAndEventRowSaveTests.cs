using System;
using System.Collections.Generic;
using System.IO;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.HMI.AlarmAndEventItems;
using FenviDor.Hmi.Components.Text;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>002's alarm table as the alarm list saves its rows and finds a row's page.</summary>
    [Collection("IDE host")]
    public class AlarmAndEventRowSaveTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fenvidor-alarmrows-" + Guid.NewGuid().ToString("N"));

        public AlarmAndEventRowSaveTests()
        {
            Directory.CreateDirectory(_dir);
            Assert.True(DALInit.InitDBFile(_dir));
            // the alarm table and the columns later versions add to it, as the project updater brings a database up to date
            Assert.True(AlarmAndEventInfoDAL.CreateTable(_dir));
            var dir = new ICSharpCode.Core.DirectoryName(_dir);
            IncrementalDAL.UpgradeTo11744(_dir);
            IncrementalDAL.UpgradeTo11857(_dir);
            IncrementalDAL.UpgradeTo11866(_dir);
            IncrementalDAL.UpgradeTo12213(dir);
            IncrementalDAL.UpgradeTo12490(dir);
            IncrementalDAL.UpgradeTo12678(dir);
            IncrementalDAL.UpgradeTo13557(_dir);
            IncrementalDAL.UpgradeTo13653(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private static AlarmAndEventDetailInfo Row(int sn)
        {
            return new AlarmAndEventDetailInfo { Id = Guid.NewGuid(), SN = sn, GroupId = 1, UrgencyLevel = "Low", LanguageTextA = "Alarm " + sn };
        }

        [Fact]
        public void TheAlarmListsBulkSaveKeepsTheAudioItCarriesAndTheTextSourceItDoesNot()
        {
            var stored = Row(1);
            stored.UsingType = TextUsingType.StringTable;
            stored.TableId = 4;
            stored.BackgroundColor = "Red";
            Assert.True(AlarmAndEventDetailInfoBLL.InsertOrUpdateAlarmAndEventInfo(stored, true));

            // as the alarm list's save builds a row: the audio is filled, the text source and colour are not
            var audio = Guid.NewGuid();
            var saved = Row(1);
            saved.Id = stored.Id;
            saved.IsSong = true;
            saved.AudioFileId = audio;
            saved.IsLoop = true;
            AlarmAndEventInfoDAL.BulkUpdateInfo(new List<AlarmAndEventDetailInfo> { saved });

            var row = AlarmAndEventInfoDAL.GetInfoById(stored.Id).Rows[0];
            Assert.True(Convert.ToBoolean(row["IsSong"]));
            Assert.True(Convert.ToBoolean(row["IsLoop"]));
            Assert.Equal(audio, new Guid(row["AudioFileId"].ToString()));
            Assert.Equal((int)TextUsingType.StringTable, Convert.ToInt32(row["TextUsingType"]));
            Assert.Equal(4, Convert.ToInt32(row["TableId"]));
            Assert.Equal("Red", row["BackgroundColor"].ToString());
        }

        [Fact]
        public void ARowsNumberIsItsPlaceInSerialNumberOrder()
        {
            var last = Row(30);
            var first = Row(10);
            var middle = Row(20);
            foreach (var info in new[] { last, first, middle })
                Assert.True(AlarmAndEventDetailInfoBLL.InsertOrUpdateAlarmAndEventInfo(info, true));

            Assert.Equal(3, AlarmAndEventDetailInfoBLL.GetRowNumberById(last.Id));
            Assert.Equal(1, AlarmAndEventDetailInfoBLL.GetRowNumberById(first.Id));
            Assert.Equal(2, AlarmAndEventDetailInfoBLL.GetRowNumberById(middle.Id));
            Assert.Equal(0, AlarmAndEventDetailInfoBLL.GetRowNumberById(Guid.NewGuid()));
        }
    }
}
