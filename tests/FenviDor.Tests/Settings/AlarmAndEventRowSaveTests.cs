using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.HMI.AlarmAndEventItems;
using FenviDor.HMI.HMISetting.StationNoSyncing;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Window;
using FenviDor.Services;
using FenviDor.Workbench;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>002's alarm table as the alarm list saves its rows and finds a row's page, reads them back (058, and 045
    /// for the build), and as a device's station number change rewrites them (056).</summary>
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

        /// <summary>The services the program's start registers that these steps reach, with the given project open.</summary>
        private static void Open(IHmiProject project)
        {
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.ILoggingService>(new global::Torvoto.Services.TraceLoggingService());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            // the host's wait dialog is a WPF window (Mono has no WPF)
            container.RegisterInstance(Fake.Of<IAsynchronousWaitDialog>((name, args) => name == "ShowWaitDialog" ? Fake.Of<IProgressMonitor>() : null));
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void AWordConditionsConstantReadsBackAsTheSameNumberUnderACommaCulture()
        {
            Open(null);
            var stored = Row(1);
            stored.UrgencyLevel = "LOW_LEVEL";
            stored.FirstConditionAddressType = "Word";
            stored.FirstConditionMainAddress = "";
            stored.FirstConditionLogic = ">";
            // as the alarm list writes a constant (invariant culture)
            stored.FirstConditionA = "1.5";
            Assert.True(AlarmAndEventDetailInfoBLL.InsertOrUpdateAlarmAndEventInfo(stored, true));

            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var listed = AlarmAndEventDetailInfoConverter.ConvertAlarmAndEventInfoToItem(AlarmAndEventDetailInfoBLL.GetAlarmAndEventInfoByGroupId(1).Single());
                Assert.Equal(1.5, listed.TriggerConditionCollection.Single().ConditionValue.AValue.Constant);
                var built = AlertAndEventItemModelHelper.GetAlertAndEventItemById(stored.Id);
                Assert.Equal(1.5, built.TriggerConditionCollection.Single().ConditionValue.AValue.Constant);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AStationNumberTakenFromAnAddressLeavesTheDevicesAlarmRowsStationAlone()
        {
            var plc = Guid.NewGuid();
            var stored = Row(1);
            stored.FirstConditionAddressType = "Word";
            stored.FirstConditionMainAddress = "Dev#D#3#0#100";
            Assert.True(AlarmAndEventDetailInfoBLL.InsertOrUpdateAlarmAndEventInfo(stored, true));
            // a project whose only device is the PLC "Dev", with no windows, and no addresses or labels elsewhere
            var devices = new[] { Fake.Of<IDeviceCoreInfo>((name, args) => name == "get_Id" ? (object)plc : name == "get_Name" ? "Dev" : null) };
            var labels = Fake.Of<IKeyBasedReadonlyCollection<Guid, IAddressLabel>>((name, args) => name == "GetEnumerator" ? new List<IAddressLabel>().GetEnumerator() : null);
            var windows = Fake.Of<IHmiWindowManager>((name, args) => name == "GetAllWindows" ? new IWindowInformation[0] : null);
            var services = new FsServiceContainerProvider(new ServiceMap(type => Fake.Of(type, (name, args) =>
                name == "GetAddresses" ? new IWritableAddress[0]
                : name == "get_Labels" ? labels
                : name == "GetDeviceCoreInfos" ? devices
                : name == "get_WindowManager" ? (object)windows
                : null)));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            Open(project);

            // as the serial page's station number set to come from an address (SerialSettingsViewModel)
            new DefaultStationNoReplaceService(Fake.Of<FenviDor.Hmi.Models.Components.IComponentAddressProviderFactory>(), Fake.Of<global::Torvoto.Services.IStringParser>((name, args) => "Syncing"))
                .Replace(project, plc, Fake.Of<IAddress>());

            Assert.Equal("Dev#D#3#0#100", AlarmAndEventInfoDAL.GetInfoById(stored.Id).Rows[0]["FirstConditionMainAddress"].ToString());
        }

        private class ServiceMap : IServiceProvider
        {
            private readonly Func<Type, object> _service;
            public ServiceMap(Func<Type, object> service) { _service = service; }
            public object GetService(Type serviceType) { return serviceType.IsInterface ? _service(serviceType) : null; }
        }
    }
}
