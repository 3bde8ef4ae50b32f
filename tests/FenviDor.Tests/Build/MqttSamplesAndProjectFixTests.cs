using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.IotMqtt.PublishJson;
using BuildContexts;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Components.Parts.IOT.MQTT;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Text;
using FenviDor.DAL;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Project;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Tests.Programs;
using HistoryDataStore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PathUtilities;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A default MQTT function's publish way, an older data sample's limit, the
    /// operation-record fix of typed operation texts and the build of an operation text, each through the code that
    /// builds or stores them.
    /// </summary>
    [Collection("IDE host")]
    public class MqttSamplesAndProjectFixTests : IDisposable
    {
        [Fact]
        public void ADefaultMqttFunctionBuildsANullPublishWay()
        {
            var dir = MonoProcess.NewFolder();
            var context = BuildProject.Open();
            Open();
            Assert.True(DALInit.InitDBFile(dir));
            IotMqttDAL.CreateTable(dir);
            var configId = Guid.NewGuid().ToString();
            IotMqttDAL.AddIotMqttConfigManage(configId, true);
            var connection = new ConnectionConfigNormalDto();
            var conn = ConfigureConnectionInfo.CreateAsChild();
            conn.ConnectionConfigNormal.IsEnableSetConn = true;
            conn.ConnectionConfigNormal.Save(connection);
            Assert.True(IotMqttDAL.AddIotMqttConfigConnection(configId, JsonConvert.SerializeObject(connection), null, null));
            // a new function as the data dialog saves it: a publish, push strategy off
            var function = new DataConfigureNormalDto();
            DataConfigureNormalInfo.CreateAsChild().Save(function);
            Assert.True(IotMqttDAL.AddDataConfiguration(configId, IotMqttDAL.GetIotMqttConfigConnectionMaxId().ToString(), JsonConvert.SerializeObject(function), null, null, null, null));
            var model = (HMIProjectModel)Activator.CreateInstance(typeof(HMIProjectModel), true);
            BuildProject.Keep(context.Services, "_deviceRegistry", Fake.Of<DeviceHosting.IDeviceModelService>((name, args) => name == "get_Model" ? model : null));
            var directory = new global::Torvoto.DirectoryName(dir);
            var build = Fake.Of<IBuildContext>((name, args) => name == "get_Services" ? context.Services : name == "get_ProjectDirectory" ? directory : null);

            // past the file, the runtime-library copy reads the open project's panel, which there is none of here
            // (the library build, 008 LibSegBuilder, lets this step fail)
            Record.Exception(() => new IotMqttAccessors().Build(build));

            var file = Path.Combine(PathProvider.BinDirectory(dir), "MqttServerConfigs", "mqttconfig-v1.1.json");
            var written = JArray.Parse(File.ReadAllText(file)).Single()["function_config"]["function_1"]["pub_way"];
            Assert.Equal(JTokenType.Null, written.Type);
        }

        [Fact]
        public void AVersionOneDataSampleUpgradesToAThousandItemLimitInEitherModel()
        {
            Open();
            var old = JsonConvert.SerializeObject(new HistoryDataSaveInfoDto { Version = 1, Target = HistoryDataSaveTargetDto.HMI, SubDirectoryName = "log", MaxLimit = 7 });
            var designer = new HistoryDataSaveInfoDto();
            HistoryDataSaveInfo.FetchAsChild(JsonConvert.DeserializeObject<HistoryDataSaveInfoDto>(old)).Save(designer);

            foreach (var dto in new[] { JsonConvert.DeserializeObject<HistoryDataSaveInfoDto>(old), designer })
            {
                var store = StoreBuilder.BuildHistoryStore(HistoryDataSaveModel.Load(dto), null, false);
                // items: a single file (bit 8) of 1000 records
                Assert.Equal(1000u, store._maxStore);
                Assert.Equal(256u, store._flag & 256u);
            }
        }

        [Fact]
        public void TheOperationRecordFixStoresANumericInputsTypedTexts()
        {
            var dir = MonoProcess.NewFolder();
            Open();
            Assert.True(DALInit.InitDBFile(dir));
            Assert.True(OperationRecordDAL.CreateTable(dir));
            var normal = NumericCharNormalDto.Default();
            normal.OperationAttrib = OperationAttribDto.NumericInput;
            normal.ReadAddress = new AddressDto { Version = 5, Raw = new AddressRawDto() };
            var settings = ControlSettingsDto.Default();
            settings.SafetySettings.IsRecordOperation = true;
            // as a numeric input's operation texts start (017 LocalizedTextsInfo.InitLocalizedTexts), typed in
            settings.SafetySettings.LocalizedTexts = new LocalizedTextsDto
            {
                UsingType = TextUsingTypeDto.LocalizedLanguageList, CurrentLanguage = 1,
                LocalizedLanguageList = new List<LocalizedLanguageDto> { new LocalizedLanguageDto { LanguageId = 1, Text = "Speed set" } },
            };
            var input = (NumericCharModel)Activator.CreateInstance(typeof(NumericCharModel), true);
            input.GraphicName = "NC";
            input.NormalData = new NumericCharNormalData(normal);
            input.ControlSettingsData = new ControlSettingsData(settings);

            new HmiProjectFix(new global::Torvoto.DirectoryName(dir)).InsertComponentForOperationRecord(input, "w1");

            var texts = OperationRecordDAL.LoadRecordTextLib(input.UniqueId.ToString()).Rows.Cast<System.Data.DataRow>();
            Assert.Equal(new[] { "1:Speed set" }, texts.Select(r => r["LanguageSN"] + ":" + r["Description"]));
        }

        [Fact]
        public void AnOperationTextWithBracesButNoPlaceholderKeepsItsText()
        {
            var context = BuildProject.Open();
            BuildProject.Keep(context.Services, "_watchAddressTableBuildService", Fake.Of<FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService>());

            PlaceholderBinding.PlaceholderResolver.BuildOperationRecords(true, context, "Speed {} set", Guid.NewGuid().ToString(), "m1", 1, out var records, out var text);

            Assert.Equal("Speed {} set", text);
        }

        private static void Open()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator()).RegisterInstance(Fake.Of<IHmiProjectService>());
        }

        /// <summary>The build's services are one instance: the stand-ins placed in it go with the test.</summary>
        public void Dispose()
        {
            BuildServices.HmiServiceContainer.Instance().Reset();
        }
    }
}
