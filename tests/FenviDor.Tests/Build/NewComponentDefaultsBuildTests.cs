using System;
using System.Collections.Generic;
using System.Reflection;
using AddressSettings;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYData;
using FenviDor.Models.HMI;
using FenviDor.Tests.Address;
using Torvoto.Infrastructure;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// New components left on their defaults, through the build's own converters: the font cache's font id (008's
    /// FontCacheBuilder), the address compiler's data kind flags (RegisterCompiler.BuildVar), the constant converters
    /// (VariableConverter, DataValueConverter, OperationFactory's operand), the numeric input's logic flags
    /// (NumericCharBuilder) and the scale flags (ScaleHelper); and a combined indicator reopened in its starting mode.
    /// </summary>
    [Collection("IDE host")]
    public class NewComponentDefaultsBuildTests
    {
        [Fact]
        public void TheFontsNewComponentsStartWithGetAFontId()
        {
            new AddressProject(Guid.NewGuid(), null);
            // The font file service (WPF-typed) stays out: the cache holds "Arial" as a font with no file.
            var cache = (FontCache.FontCacheBuilder)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(FontCache.FontCacheBuilder));
            BuildProject.Keep(cache, "m_pcfFontAndId", new Dictionary<string, ushort>());
            BuildProject.Keep(cache, "m_fontFileNames", new Dictionary<string, string> { { "Arial", null } });

            // A library font (every default FontInfo), a scale's and a meter ruler's label font: vector fonts with no file.
            Assert.Equal(0, cache.GetFontId("Arial", FontInfo.CreateAsChild().FontType));
            Assert.Equal(0, cache.GetFontId("Arial", ScaleNormalInfo.CreateAsChild().FontInfo.FontType));
            Assert.Equal(0, cache.GetFontId("Arial", MeterScaleAndMarkInfo.CreateAsChild().ScalePropertyInfo.FontInfo.FontType));
            // A new character display's font (Graphic) is registered as a raster font.
            Assert.Equal(1, cache.GetFontId("SimSun", global::FenviDor.Font.NewFontDto.Default().FontType.FromDto()));
        }

        [Fact]
        public void TheWordAddressesNewComponentsStartWithCompile()
        {
            Open();

            // A word indicator's state value, in the type the indicator dialog gives its word address.
            Assert.Equal(3u, VariableValueConversion.VariableConverter.ConvertVariableData(new VariableData((object)3), DataType.Int16, null, null, null, null, null)._val[0]);
            Assert.Equal(1u << 13, KindFlags(TrendChartNormalInfo.CreateAsChild().HistoryFileAddress.DataType.Value));
        }

        [Fact]
        public void TheConstantsNewComponentsStartWithConvert()
        {
            Open();

            // An XY chart's point count, which its build converts as Bool.
            Assert.Equal(10u, DataValueConversion.DataValueConverter.ToVariable(Model(XYChartNormalInfo.CreateAsChild().DataPoint), DataType.Bool, null, null, null, null, null)._val[0]);
            // A timer's set value, an operand of its word action.
            var operand = typeof(global::Operations.OperationFactory).GetMethod("BuildOperand", BindingFlags.NonPublic | BindingFlags.Static);
            var value = (Var)operand.Invoke(null, new object[] { Model(TimerFunctionInfo.CreateAsChild().SettingValue), DataType.UInt16, null });
            Assert.Equal(0u, value._val[0]);
        }

        [Fact]
        public void ANumericInputSwitchedToLogicOperationBuildsItsOperator()
        {
            var project = Open();
            var data = new NumericOperatorSettingData(global::FenviDor.Components.Parts.NumericCharNewPart.NumericOperatorSettingDto.Default(DataTypeDto.Int16));
            var setting = IoC.Resolve<NumericOperatorSettingInfo>().Load(data, project.DeviceService, Fake.Of<IAddressLabelService>());

            setting.ComputationType = NumericalComputationType.LogicOperation;

            var flags = typeof(ConversionHost.NumericCharBuilder).GetMethod("GetFlags", BindingFlags.NonPublic | BindingFlags.Static);
            // Logic operation (2) with AND (no operator bits).
            Assert.Equal(2u, (uint)flags.Invoke(null, new object[] { data }));
        }

        [Fact]
        public void AnUnsignedCombinedIndicatorLoadsWithItsRange()
        {
            var project = Open();
            // A multi-bit combined indicator saved in its starting mode, unsigned.
            var data = new global::FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined.IndicatorCombinedData(new global::FenviDor.Components.Parts.Indicator.IndicatorCombinedDto
            {
                Address = new AddressDto(), BitCount = 4, DataType = MultiBitCombineDataTypeDto.UnsignedNum,
                Statuses = new List<global::FenviDor.Components.Parts.Indicator.CombinedStatusDto>(), InvalidInput = new global::FenviDor.Components.Common.InvalidInputDto(),
            });

            var indicator = IoC.Resolve<global::FenviDor.Hmi.Components.Parts.Indicator.Combined.IndicatorCombinedInfo>()
                .Load(data, project.DeviceService, Fake.Of<IAddressLabelService>(), new global::Torvoto.Services.EventAggregator());

            Assert.Equal((uint)0, indicator.GetMinimum());
            Assert.Equal((uint)15, indicator.GetMaximun());
        }

        [Fact]
        public void ANewMetersScaleIsACircleWithItsLabelsOutside()
        {
            new AddressProject(Guid.NewGuid(), null);
            var dto = new ScalePropertyInfoDto();
            MeterScaleAndMarkInfo.CreateAsChild().ScalePropertyInfo.Save(dto);
            var info = new ScaleInf();

            typeof(ScaleDrawing.ScaleHelper).GetMethod("ApplyScaleFlags", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { ScalePropertyModel.Load(dto), info, ScaleType.Circle, false });

            Assert.Equal(768u, info._flag & 768u);
            // Outside sets bit 11 (2048), which the device reads as position 1, down/right/outside.
            Assert.Equal(2048u, info._flag & 2048u);
        }

        private static AddressProject Open()
        {
            var project = new AddressProject(Guid.NewGuid(), null);
            var local = new AddressDeviceInfo { Registers = { new RegisterInfo { Name = "LW", Id = 3 } } };
            IoC.Resolve<IUnityContainer>().RegisterInstance(Fake.Of<IAddressDeviceManager>((name, args) => name == "GetLocalDeviceInfo" ? local : null));
            return project;
        }

        private static uint KindFlags(DataType dataType)
        {
            var settings = Fake.Of<IAddressSettings>((name, args) => name == "get_AddressType" ? AddressType.Word : name == "get_DataType" ? (object)dataType : null);
            return AddressCompiler.RegisterCompiler.BuildVar(settings, a => 0, null, null, false)._flag & (7u << 12);
        }

        private static XyDataModel Model<T>(DataInfoBase<T> info) where T : DataInfoBase<T>
        {
            var dto = new DataInfoDto();
            info.Save(dto);
            return XyDataModel.Load(dto);
        }
    }
}
