/*
 * Turns one sampling channel's configuration into a ChartChnPrm record for a chart, returning null
 * when the channel is unused or its id exceeds the channel list of the data sample found by
 * sampleId. BuildChartChannel drives the work: ApplyChannelFlags packs marker and line options
 * into the flag word, ResolveChannelDataType reads the channel's data type from the sample, and
 * AdjustAddressToDataType resizes each limit and statistic address before it is converted into a
 * Var. Those resizes change the setting's address objects in place, so repeated builds see the
 * adjusted values. Curve name and unit become localized text entries, and a flag bit records that
 * either was set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.DotMarkSetting;
using FenviDor.Hmi.Models.Components.Common.LineMarkSetting;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Configurations.DataSample;

namespace ChartChannels
{
    internal static class ChartChannelBuilder
    {
        // Marker point flags (bits 8-11), indexed by point type.
        private static readonly uint[] PointTypeFlags = { 0u, 512u, 256u, 768u, 1280u, 1024u, 1536u, 2304u, 2560u, 2816u, 3072u, 1792u, 2048u };

        /// <summary>
        /// Fills the record in a fixed order: flags and channel number, node color, the two limits,
        /// pen, statistics, then names. The bind-screen argument affects only the X-axis projection
        /// flag.
        /// </summary>
        public static ChartChnPrm BuildChartChannel(this object csDataSamplePrmInfo, object csService, Guid sampleId, bool isBindScreen)
        {
            var channel = (SamplingChannelConfigureData)csDataSamplePrmInfo;
            if (!channel.IsUse)
                return null;

            var services = (DeviceHosting.StudioServiceContainer)((BuildContexts.BuildContext)csService).Services;

            // First throws InvalidOperationException when no data sample has this id, so a missing
            // sample fails the build rather than returning null.
            var sampleModel = ((qfFAeNVR3EgJ95wWN8p.BuildIdProvider)services.GetDataSampleService()).GetDataSamples().First(t => t.Id == sampleId);
            // The sample keeps its channel list in one of two models, chosen by UseSerialAddress;
            // the same choice is made again in ResolveChannelDataType.
            if (((DataSamplePropertyModel)sampleModel.PropertyInfo).UseSerialAddress)
            {
                // Channel ids are 1-based, matching the channel.Id - 1 index used below: with 4
                // channel infos, id 4 passes and reads index 3, while id 5 returns null.
                if (((DataSampleChannelSettingModel)sampleModel.ChannelConfigInfo).ChannelInfos.Count < channel.Id)
                    return null;
            }
            else
            {
                if (((DataSampleChannelNonSerialModel)sampleModel.NonSerialInfo).ChannelInfos.Count < channel.Id)
                    return null;
            }

            var device = (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();

            var chartChnPrm = new ChartChnPrm();
            ApplyChannelFlags(channel, chartChnPrm, isBindScreen);
            chartChnPrm._iChs = (uint)channel.Id;

            var dataType = ResolveChannelDataType(csService, channel.Id - 1, sampleId);
            var setting = (SamplingChannelSettingData)channel.ChannelSetting;
            bool useBgr = BuildService.Instance.UseBgrForCurrentModel();

            // A channel without a dot mark gets node color 0.
            chartChnPrm._nodeColor = setting.IsDotMark ? ColorHelper.ToColor(((DotMarkSettingData)setting.DotMarkSetting).Color, device.ColorBits, useBgr) : 0u;

            // Resizes the minimum's address to the channel's data type before conversion, so its
            // word count matches the value width.
            AdjustAddressToDataType(((VariableData)setting.MinValue).Variable, dataType);
            chartChnPrm._lmts1[0] = (Var)VariableValueConversion.VariableConverter.ConvertAddressValue(setting.MinValue, dataType, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());

            AdjustAddressToDataType(((VariableData)setting.MaxValue).Variable, dataType);
            chartChnPrm._lmts1[1] = (Var)VariableValueConversion.VariableConverter.ConvertAddressValue(setting.MaxValue, dataType, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());

            if (setting.IsLineMark)
            {
                var dynamicLine = (DynamicLineProjectionData)setting.DynamicLineSetting;
                var lineMark = (LineMarkSettingData)dynamicLine.LineMarkSetting;
                chartChnPrm._pen = (TPen)PenServices.GraphicPenExtensions.CreatePenFromDashStyle(lineMark.DashStyleType, (ushort)lineMark.Width, ColorHelper.ToColor(lineMark.Color, device.ColorBits, useBgr));
                chartChnPrm._penColor = dynamicLine.UseDynamicLineColor
                    ? (Var)VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(dynamicLine.DynamicLineColorAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false)
                    : (Var)VarConversion.ValueConverter2.ToVarFromInt32(0);
            }
            else
            {
                chartChnPrm._pen = new TPen();
            }

            if (setting.UseStatistics)
            {
                var statistic = (SamplingChannelStatisticData)setting.StatisticSetting;
                Torvoto.BitHelper.SetBitOn(ref chartChnPrm._flag, 6);
                AdjustAddressToDataType(statistic.MinValue, dataType);
                AdjustAddressToDataType(statistic.MaxValue, dataType);
                ((AddressData)statistic.MinValue).DataType = dataType;
                ((AddressData)statistic.MaxValue).DataType = dataType;
                chartChnPrm._min = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(statistic.MinValue, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
                chartChnPrm._max = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(statistic.MaxValue, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            }

            bool hasLocalizedText = false;
            var textLibrary = (TextLibraries.TextLibrary2)services.GetTextLibService();

            var curveName = (Collection<LocalizedLanguageData>)channel.CurveName;
            if (curveName.Count > 0)
            {
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                // Dictionary.Add throws ArgumentException if two entries share a LanguageId.
                foreach (LocalizedLanguageData item in curveName)
                    dictionary.Add(item.LanguageId, item.Text);
                chartChnPrm._chnName = textLibrary.GetTStr(u1FLD1kVVoibeGSWTtM.LocalizationKeys.G6O1YBfT4U(dictionary, services.GetTextLibraryData(), services.GetLanguageServiceInstance()));
                hasLocalizedText = true;
            }

            var unit = (Collection<LocalizedLanguageData>)channel.Unit;
            if (unit.Count > 0)
            {
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                foreach (LocalizedLanguageData item in unit)
                    dictionary.Add(item.LanguageId, item.Text);
                chartChnPrm._unitName = textLibrary.GetTStr(u1FLD1kVVoibeGSWTtM.LocalizationKeys.G6O1YBfT4U(dictionary, services.GetTextLibraryData(), services.GetLanguageServiceInstance()));
                hasLocalizedText = true;
            }

            if (hasLocalizedText)
            {
                // Bit 7 is set once if either the curve name or the unit had entries.
                Torvoto.BitHelper.SetBitOn(ref chartChnPrm._flag, 7);
            }
            return chartChnPrm;
        }

        /// <summary>
        /// Converts an address's size between single-word and double-word widths in place when the
        /// channel's data type differs in width from the address's own. Null addresses and
        /// addresses without a DataType are left alone.
        /// </summary>
        private static void AdjustAddressToDataType(object address, DataType dataType)
        {
            if (address == null)
                return;

            var addressData = (AddressData)address;
            if (!addressData.DataType.HasValue)
                return;

            bool wasDoubleWord = AddressRawData.IsDoubleWordType(addressData.DataType.Value);
            bool isDoubleWord = AddressRawData.IsDoubleWordType(dataType);
            if (wasDoubleWord == isDoubleWord)
                return;

            if (isDoubleWord)
            {
                // Widening doubles both counts: OccupiedWord 3 becomes 6.
                addressData.OccupiedWord = addressData.OccupiedWord * 2;
                addressData.AddressLength = addressData.AddressLength * 2;
            }
            else
            {
                // Narrowing halves and rounds up: OccupiedWord 3 gives 3/2 + 3%2 = 1 + 1 = 2, and
                // 1 gives 0 + 1 = 1, so a non-zero count never drops to zero.
                addressData.OccupiedWord = addressData.OccupiedWord / 2 + addressData.OccupiedWord % 2;
                addressData.AddressLength = addressData.AddressLength / 2 + addressData.AddressLength % 2;
            }
        }

        /// <summary>
        /// Looks up the data sample again from the build context and reads the ChannelType at a
        /// 0-based index; the caller has already checked that the index is inside the list.
        /// </summary>
        private static DataType ResolveChannelDataType(object buildContext, int channelIndex, Guid sampleId)
        {
            var services = (DeviceHosting.StudioServiceContainer)((BuildContexts.BuildContext)buildContext).Services;
            var sampleModel = ((qfFAeNVR3EgJ95wWN8p.BuildIdProvider)services.GetDataSampleService()).GetDataSamples().First(t => t.Id == sampleId);
            if (!((DataSamplePropertyModel)sampleModel.PropertyInfo).UseSerialAddress)
                return ((DataSampleChannelNonSerialModel)sampleModel.NonSerialInfo).ChannelInfos[channelIndex].ChannelType;
            return ((DataSampleChannelSettingModel)sampleModel.ChannelConfigInfo).ChannelInfos[channelIndex].ChannelType;
        }

        /// <summary>
        /// Sets bit 0 (value 1) for a dot mark and bit 1 (value 2) for a line mark, ORing them into
        /// the existing flag word. Projection and dynamic-color bits are added only when a line
        /// mark is on.
        /// </summary>
        private static void ApplyChannelFlags(SamplingChannelConfigureData channel, ChartChnPrm chartChnPrm, bool isBindScreen)
        {
            var setting = (SamplingChannelSettingData)channel.ChannelSetting;

            if (setting.IsDotMark)
            {
                chartChnPrm._flag |= 1u;
                var dotMark = (DotMarkSettingData)setting.DotMarkSetting;
                var pointType = dotMark.PointType;
                int pointIndex = (int)pointType;
                // The cast gives the enum's numeric value, so a value outside the table stops the
                // build with an exception instead of indexing past the array.
                if (pointIndex < 0 || pointIndex >= PointTypeFlags.Length)
                    throw new InvalidOperationException("未知的标记点类型" + pointType.ToString());
                chartChnPrm._flag |= PointTypeFlags[pointIndex];
                // Marker size sits from bit 16 upward: Size 5 adds 5 << 16 = 327680.
                chartChnPrm._flag |= (uint)(dotMark.Size << 16);
            }

            if (!setting.IsLineMark)
                return;

            chartChnPrm._flag |= 2u;
            var dynamicLine = (DynamicLineProjectionData)setting.DynamicLineSetting;
            if (dynamicLine.IsXAxisProjection)
            {
                // X-axis projection uses value 16 when the chart is bound to a screen and 4
                // otherwise.
                chartChnPrm._flag |= isBindScreen ? 16u : 4u;
            }
            if (dynamicLine.UseDynamicLineColor)
            {
                chartChnPrm._flag |= 32u;
            }
        }
    }
}
