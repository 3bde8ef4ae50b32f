using System;
using System.Linq;
using System.Reflection;
using BuildContexts;
using BuildServices;
using ChartChannelMapping;
using ChartChannels;
using CsvExport;
using Db2CsvExportSettings;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Common;
using FenviDor.Components.Common.DotMarkSetting;
using FenviDor.Components.Common.GuiExport;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Tests.Address;
using FenviDor.Tests.Configs;
using HistoryDataBuilding;
using HistoryDataStore;
using PlcTriggerConditions;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// Exports, data sampling and chart settings as their dialogs (or defaults) set them, through the builders that
    /// turn them into the panel's records: the query CSV export (008 CsvExportBuilder2), the database-operation and
    /// recipe exports (ExportSettingsBuilder), a data sample's store (StoreBuilder), a history channel's display format
    /// (HistoryDataHelper), a PLC control's trigger (PlcTriggerConditions) and the chart dot markers (ChartChannels,
    /// ChartChannelMapping).
    /// </summary>
    [Collection("IDE host")]
    public class ExportAndSamplingBuildTests
    {
        [Fact]
        public void AQueryCsvExportBuildsTheDialogsTargetsAndSaveMethods()
        {
            Guid panelId;
            var services = BuildProject.OpenPanel(out panelId).Services;
            Func<CSVSaveTargetType?, HistoryDataSaveMethod?, Db2Csv> build = (target, method) =>
            {
                var info = ExportCSVInfo.CreateAsChild();
                info.IsExportCSV = true;
                info.IsCustomFileName = true;
                if (target != null) info.SaveTarget = target.Value;
                if (method != null) info.SaveMethod = method.Value;
                var dto = new ExportCSVInfoDto();
                info.Save(dto);
                dto.TriggerRegisterAddress = Address(AddressInfoDto.GetBitAddress(), panelId, 254, AddressWidthType.Bit);
                dto.CustomFileNameAddress = Address(dto.CustomFileNameAddress, panelId, 255, AddressWidthType.Word);
                return CsvExportBuilder2.BuildCsvExportConfig(ExportCSVModel.Load(dto), services.RegisterTableService(), services.HmiProjectService(),
                    services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            };
            Db2Csv everyDay = build(null, null), single = build(CSVSaveTargetType.USB1, HistoryDataSaveMethod.SingleFile);

            // The defaults HMI (target bits 0-3: 0) and every day (a new file, bits 8-10: 1, with the custom name); USB 1 is 1,
            // SD 2, a single file 0 (no custom name).
            Assert.Equal(0x100u, everyDay._flag & 0x70Fu);
            Assert.NotNull(everyDay._csvName);
            Assert.Equal(1u, single._flag & 0x70Fu);
            Assert.Null(single._csvName);
            Assert.Equal(0x102u, build(CSVSaveTargetType.SD, null)._flag & 0x70Fu);
        }

        [Fact]
        public void ADatabaseOperationAndARecipeQueryExportBuildWithTheirDefaults()
        {
            Guid panelId;
            var context = BuildProject.OpenPanel(out panelId);
            // A database operation's new export (017 DbOperationInfo) and a new recipe query's (045 RecipeQueryData), ticked on.
            var database = new GuiExportData(new GuiExportDto { SaveMethod = HistoryDataSaveMethodDto.Auto, SubDir = "log_db", UseExport = true, TriggerAddress = Bit(panelId) });
            var recipe = new RecipeQueryData().GuiExport;
            recipe.UseExport = true;
            recipe.TriggerAddress = new AddressData(Bit(panelId));

            // On the panel (bits 0-3: 0): overwrite (bits 8-10: 0) and add to the file (1).
            Assert.Equal(0u, ExportSettingsBuilder.BuildCsvExport(database, context)._flag & 0x70Fu);
            Assert.Equal(0x100u, ExportSettingsBuilder.BuildCsvExport(recipe, context)._flag & 0x70Fu);
        }

        [Fact]
        public void ANewDataSampleSavedOnThePanelKeepsItsDays()
        {
            OpenStoreProject();
            // As a new data sample (034 DataSamplePropertyInfo) sets its save box, then saved on the HMI.
            var info = HistoryDataSaveInfo.CreateAsChild();
            info.MaxLimit = 7;
            info.IsAutoDelete = true;
            info.Target = HistoryDataSaveTarget.HMI;
            var dto = new HistoryDataSaveInfoDto();
            info.Save(dto);

            TExStore store = StoreBuilder.BuildHistoryStore(HistoryDataSaveModel.Load(dto), null, false);

            Assert.Equal(7u, store._maxStore);
        }

        [Fact]
        public void AChartChannelShownWithItsLabelIsSavedSo()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            // A trend chart or disk curve (045 TrendChartModel, DiskCurveModel) loads its channel and saves it back.
            var saved = new SamplingChannelData(new SamplingChannelDto { UseLabel = true }).SaveTo();

            Assert.True(new SamplingChannelData(saved).UseLabel);
        }

        [Fact]
        public void AHistoryChannelShownInBinaryOrHexBuildsItsFormat()
        {
            var project = FsProjectService.CurrentProject;
            OpenSampleProject();
            try
            {
                var channel = SimpleHistoryDataChannelInfo.CreateAsChild(1, DataType.Int16, "CH1");
                channel.IsDisplayDataType = true;
                uint binary = Format(channel);
                // Hex 32 caps the digits at 8.
                channel.IntgerValue = 20;
                channel.DisplayDataType = NumericCharDataType.Hex32;
                uint hex = Format(channel);

                // A new channel's default is binary 16 (bits 8-10: 2); hex is 1.
                Assert.Equal(2u, (binary >> 8) & 7u);
                Assert.Equal(1u, (hex >> 8) & 7u);
                Assert.Equal(8, channel.IntgerValue);
            }
            finally
            {
                Keep(typeof(FsProjectService), null, "CurrentProject", project);
            }
        }

        [Fact]
        public void ANewPlcControlTriggerBuildsOnTheAddressTheDialogSetsForIt()
        {
            Guid panelId;
            var context = BuildProject.OpenPanel(out panelId);
            var dto = new PLCTriggerConditionInfoDto();
            PLCTriggerConditionInfo.CreateAsChild().Save(dto);
            var condition = PLCTriggerConditionModel.Load(dto);

            // Backlight, macro and sound take a word address, print screen a bit (058 PLCControlPropertyViewModel).
            CondTrig word = TriggerConditionBuilder.ToCondTrig(condition, AddressModel.Load(Address(AddressInfoDto.GetWordAddress(), panelId, 255, AddressWidthType.Word)), context);
            CondTrig bit = TriggerConditionBuilder.ToCondTrig(condition, AddressModel.Load(Address(AddressInfoDto.GetBitAddress(), panelId, 254, AddressWidthType.Bit)), context);

            // A word value (1) and a bit status (0), each on its register (Var bit 9).
            Assert.Equal(1u, word._flag);
            Assert.NotEqual(0u, word._x._flag & 0x200u);
            Assert.Equal(0u, bit._flag & 3u);
            Assert.NotEqual(0u, bit._x._flag & 0x200u);
        }

        [Fact]
        public void ChartDotMarksBuildTheShapesTheyName()
        {
            var style = typeof(ChartChannelFactory).GetMethod("ApplyChannelStyleOf", BindingFlags.NonPublic | BindingFlags.Static);
            Func<PointTypeDto, uint> sample = type =>
            {
                var prm = new ChartChnPrm();
                var channel = new SamplingChannelConfigureData(new SamplingChannelConfigureDto
                {
                    Id = 1, IsUse = true,
                    ChannelSetting = new SamplingChannelSettingDto { IsDotMark = true, DotMarkSetting = new DotMarkSettingDto { PointType = type, Size = 10, Color = "Blue" }, MinValue = new VariableDto(), MaxValue = new VariableDto() },
                });
                style.Invoke(null, new object[] { channel, prm, false });
                return (prm._flag >> 8) & 0xFu;
            };
            Func<PointTypeDto, uint> block = type =>
            {
                var prm = new ChartChnPrm();
                ChartChannelConverter.ApplyDotStyleStep(DataBlockChannelItemModel.Load(new DataBlockChannelItemInfoDto { IsUseDotMark = true, DotType = type, DotSize = 10 }), prm);
                return (prm._flag >> 8) & 0xFu;
            };

            foreach (var shape in new[] { sample, block })
            {
                // The default (017 SamplingChannelSettingViewModel) is the solid circle; the others as 009's Channel codes them.
                Assert.Equal(10u, shape(PointTypeDto.SolidRound));
                Assert.Equal(0u, shape(PointTypeDto.Round));
                Assert.Equal(1u, shape(PointTypeDto.Triangle));
                Assert.Equal(8u, shape(PointTypeDto.实心醒目六边));
            }
        }

        // The open project as the history store asks it whether its panel is restricted (it is not).
        private static void OpenStoreProject()
        {
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_IsGimped" ? (object)false : null);
            var panel = Fake.Of<ILocalDevice>((name, args) => name == "TryGetConfiguration" ? configuration : null);
            var deviceService = Fake.Of<IDeviceService>((name, args) => name == "GetLocalDevice" ? panel : null);
            var services = new FsServiceContainerProvider(Fake.Of<IServiceProvider>((name, args) => (Type)args[0] == typeof(IDeviceService) ? deviceService : null));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        // The open project as the history table build reads its data samples: none.
        private static void OpenSampleProject()
        {
            var configuration = (HMIConfigInfo)Activator.CreateInstance(typeof(HMIConfigInfo), true);
            Keep(typeof(HMIConfigInfo), configuration, "DataSampleConfigInfo", global::Csla.DataPortal.CreateChild<DataSampleConfigInfo>());
            var project = (FsProject)Activator.CreateInstance(typeof(FsProject), true);
            Keep(typeof(FsProject), project, "HMIConfigInfo", configuration);
            Keep(typeof(FsProjectService), null, "CurrentProject", project);
        }

        // The channel's display flags as the history table build writes them for a string column.
        private static uint Format(SimpleHistoryDataChannelInfo channel)
        {
            var dto = new SimpleHistoryDataChannelInfoDto();
            channel.Save(dto);
            return new HistoryDataTableModel { DataType = DataType.String }
                .GetListChRTMsg(FontAlignment.Center, false, false, SimpleHistoryDataChannelModel.Load(dto), null, false, Guid.Empty)._flag;
        }

        private static void Keep(Type type, object owner, string property, object value)
        {
            type.GetProperty(property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).SetValue(owner, value);
        }

        private static AddressInfoDto Address(AddressInfoDto address, Guid deviceId, uint register, AddressWidthType width)
        {
            address.DeviceId = deviceId;
            address.RegisterId = AddressHelper.CombineRegisterId(register, width);
            address.MainAddress = 7;
            return address;
        }

        private static AddressDto Bit(Guid deviceId)
        {
            return new AddressDto
            {
                AddressType = AddressTypeDto.Bit, Version = 5, OccupiedWord = 1, AddressLength = 1,
                Raw = new AddressRawDto { DeviceId = deviceId, RegisterId = 254, AddressWidth = AddressWidthTypeDto.Bit, MainAddress = 7, Version = 4, Length = 1 },
            };
        }
    }
}
