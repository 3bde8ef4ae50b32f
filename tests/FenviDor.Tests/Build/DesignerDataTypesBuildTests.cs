using System;
using System.Linq;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using ChartChannelBuild;
using DataSampleChannels;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Business.Components.Parts.SamplingChannel;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The data types the designer gives word addresses and channels (Word, Single, ...) through the build:
    /// 008's RegisterCompiler, the data sample's ChannelInfoBuilder and the XY chart's ChartChannelMapper.
    /// </summary>
    [Collection("IDE host")]
    public class DesignerDataTypesBuildTests : IDisposable
    {
        [Fact]
        public void WordAddressesOfTheDesignersTypesCompileAsTheTypesVarUserControlPairsThemWith()
        {
            Guid panelId;
            var services = BuildProject.OpenPanel(out panelId).Services;
            Func<DataType, uint> flag = type =>
            {
                var address = AddressInfo.CreateAsChild();
                address.DataType = type;
                address.DeviceId = panelId;
                address.RegisterId = AddressHelper.CombineRegisterId(255, AddressWidthType.Word);
                address.MainAddress = 5;
                return address.BuildAddressValue(services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache())._flag;
            };

            // Word: unsigned (bit 12), 16 bits (bit 20), as UInt16; Single: float (bits 12-13), 32 bits (bit 21).
            Assert.Equal(0x00101302u, flag(DataType.Word));
            Assert.Equal(0x00203302u, flag(DataType.Single));
            Assert.Equal(flag(DataType.UInt16), flag(DataType.UShort));
            Assert.Equal(flag(DataType.UInt32), flag(DataType.DWord));
            Assert.Equal(flag(DataType.Single), flag(DataType.Real));
            Assert.Equal(flag(DataType.Single), flag(DataType.Float));
            Assert.Equal(flag(DataType.Double), flag(DataType.LReal));
            Assert.Equal(flag(DataType.UInt64), flag(DataType.LWord));
        }

        [Fact]
        public void ANewDataSampleChannelAndANewXYChartChannelsLimitsBuild()
        {
            Guid panelId;
            var context = BuildProject.OpenPanel(out panelId);
            BuildProject.Keep(context.Services, "_textLibraryService", Fake.Of<TextLibrary.ITextLibraryAccess>());
            BuildProject.Keep(context.Services, "_isTextLibraryInitialized", true);

            // A data sample's new channel (058 DataSampleChannelViewModel's Add), saved and loaded as the build reads it.
            var sample = new DataSampleChannelInfoDto();
            DataSampleChannelInfo.CreateAsChild().Save(sample);
            var channel = DataSampleChannelModel.Load(sample).BuildChannelInfo(context, null);
            Assert.Equal(0x2000u, channel._flag & 0xF000u);

            // A new XY chart's channel (its line left out: the panel's colours are not needed for the limits).
            var chart = new ChannelSettingInfoDto();
            ChannelSettingInfos.CreateAsChild().Single().Save(chart);
            var model = ChannelSettingModel.Load(chart);
            model.UseDrawLine = false;
            var prm = model.BuildChannelParameters(context);
            Assert.Equal(new uint[] { 0, 100, 0, 100 }, new[] { prm._lmts1[0], prm._lmts1[1], prm._lmts2[0], prm._lmts2[1] }.Select(v => v._val[0]).ToArray());
        }

        /// <summary>The build's services are one instance: the stand-ins placed in it go with the test.</summary>
        public void Dispose()
        {
            HmiServiceContainer.Instance().Reset();
        }
    }
}
