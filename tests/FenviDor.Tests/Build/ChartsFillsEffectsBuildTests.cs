using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DiskCurveBuilders;
using FenviDor.Build.Common.Structs;
using FenviDor.Components;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Models.Mqtt;
using FenviDor.Hmi.Mqtt;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// Settings as the dialogs and the defaults set them, built: a disk curve's date labels and start position
    /// (008 DiskCurveBuildHelpers), a dashed or dotted line's pen (PenExtensions), a window's fade effects (WindowBuildExtensions), a
    /// monitor point's data type in the MQTT binary export (017 BinFileExportHelper), and typed operation texts saved
    /// and reopened.
    /// </summary>
    [Collection("IDE host")]
    public class ChartsFillsEffectsBuildTests
    {
        [Fact]
        public void ANewDiskCurveBuildsItsDateAndLiveDateAsYearMonthDayWithADash()
        {
            var scale = NewScale();

            var date = (TimeFmt)Invoke("BuildScaleTimeFormat", scale);
            var live = (TimeFmt)DiskCurveBuildHelpers.CreateTimeFormat(false, scale.LiveTimeFormat, true, scale.LiveDateFormat, scale.LiveDateSeparator);

            Assert.Equal(7u, date._flag & 7u);
            Assert.Equal('-', date._sepChar);
            Assert.Equal(1u, live._flag & 7u);
            Assert.Equal('-', live._sepChar);
        }

        [Fact]
        public void AnUpgradedDiskCurveSizesItsDateLabel()
        {
            Start();
            var dto = new DiskCurveScaleInfoDto { Version = 2, UseFormats = true, UseDateFormat = true, FontInfoY = FontInfoDto.Default(), FontInfoTime = FontInfoDto.Default() };

            Assert.Equal(10u, Invoke("ComputeTimeWidth", DiskCurveScaleModel.Load(dto)));
        }

        [Fact]
        public void ANewDiskCurvesYScaleRunsAlongItsWidthAsFromTheTop()
        {
            var scale = NewScale();
            scale.IsYShowGrid = scale.IsUseFlagY = false;
            var context = Open(Panel(TPType.Res));

            var y = (ScaleInf)Invoke("BuildYScale", scale, context, DiskCurveStartPositionType.Point);

            Assert.Equal(2048u, y._flag & 2304u);
        }

        [Fact]
        public void ADashedOrDottedLinesPenTakesItsStylesCode()
        {
            // the codes of DashStyleTypeExtension.ToFlag and PenServices.GraphicPenExtensions: Dash 2, Dot 3
            Assert.Equal(2, PenStyleConversion.PenExtensions.CreatePenFromStyle(DashStyleType.Dash, 1, 0)._flag);
            Assert.Equal(3, PenStyleConversion.PenExtensions.CreatePenFromStyle(DashStyleType.Dot, 1, 0)._flag);
        }

        [Fact]
        public void AWindowsFadeInAndOutAreBuiltOnATouchPanel()
        {
            var context = Open(Panel(TPType.TKD));
            var window = HmiWindowModel.Load(new HMIWindowInfoDto
            {
                UniqueId = Guid.NewGuid(), Version = 3, Type = HMIWindowTypeDto.Basic, Id = 1, Name = "Main", Width = 800, Height = 480,
                TitleSettingInfo = new TitleSettingInfoDto(),
                WindowEffects = new List<HMIWindowEffectTypeDto> { HMIWindowEffectTypeDto.SlowIn, HMIWindowEffectTypeDto.SlowOut },
            });
            var prm = new WndPrm();

            typeof(WindowBuildHelpers.WindowBuildExtensions).GetMethod("ApplyWindowFlags", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { window, prm, context });

            Assert.Equal(256u | 512u, prm._flag & 768u);
        }

        [Fact]
        public void TypedOperationTextsAreSavedAndReopened()
        {
            // as a new operation text starts (017 LocalizedTextsInfo.InitLocalizedTexts), then typed in
            var texts = new LocalizedTextsData(new LocalizedTextsDto
            {
                UsingType = TextUsingTypeDto.LocalizedLanguageList, CurrentLanguage = 1,
                LocalizedLanguageList = new List<LocalizedLanguageDto> { new LocalizedLanguageDto { LanguageId = 1, Text = string.Empty } },
            });
            texts.LocalizedLanguageList.Single().Text = "Pump started";

            var reopened = new LocalizedTextsData(texts.SaveTo());

            Assert.Equal("Pump started", reopened.LocalizedLanguageList.Single().Text);
        }

        [Fact]
        public void TheBinaryExportWritesAPointsDataTypeAsTheFilesCode()
        {
            var panel = Fake.Of<IDevice>((name, args) => name == "get_DeviceType" ? DeviceType.Local : (object)null);
            var devices = Fake.Of<IDeviceService>((name, args) => name == "GetDeviceByDeviceId" ? panel : null);
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? new FsServiceContainerProvider(Fake.Of<IServiceProvider>((n, a) => devices)) : null);
            var container = Start();
            var point = new MqttMonitorPointData { DataType = FenviDor.Hmi.Models.Mqtt.DataType.UInt16, Address = new AddressData(new AddressDto { Version = 5, Raw = new AddressRawDto { DeviceId = Guid.NewGuid() } }) };
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            var export = new BinFileExportHelper();
            ((List<string>)typeof(BinFileExportHelper).GetField("_regStrList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(export)).Add("0,0,0,0,0,0,0,0,0,0,0");
            var file = new MemoryStream();

            typeof(BinFileExportHelper).GetMethod("GetNumericItem", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(export, new object[] { new BinaryWriter(file), 0x80000000u, point });

            // after the item's head (20 bytes) and its register (24): UINT16 in the file's code table
            Assert.Equal(6, file.ToArray()[44]);
        }

        private static DiskCurveScaleModel NewScale()
        {
            Start();
            var saved = new DiskCurveScaleInfoDto();
            DiskCurveScaleInfo.CreateAsChild().Save(saved);
            return DiskCurveScaleModel.Load(saved);
        }

        private static IUnityContainer Start()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            return container;
        }

        /// <summary>The open project with the panel as its local device.</summary>
        private static BuildContexts.IBuildContext Open(ILocalDevice panel)
        {
            var context = BuildProject.Open(panel);
            typeof(BuildServices.HmiServiceContainer).GetField("_deviceRegistry", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(context.Services, Fake.Of<DeviceHosting.IDeviceModelService>((name, args) => name == "GetLocalDevice" ? panel : null));
            return context;
        }

        private static ILocalDevice Panel(TPType type)
        {
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_TpType" ? type : (object)null);
            var id = Guid.NewGuid();
            return Fake.Of<ILocalDevice>((name, args) => name == "get_Id" ? id : name == "get_ColorBits" ? 16 : name.EndsWith("GetConfiguration") ? configuration : (object)null);
        }

        private static object Invoke(string method, params object[] args)
        {
            return typeof(DiskCurveBuildHelpers).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }
    }
}
