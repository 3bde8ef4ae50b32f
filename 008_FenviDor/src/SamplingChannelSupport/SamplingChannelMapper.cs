/*
 * Converts a sampling-channel configuration into a ChannelBlock. Unused channels, and channel ids
 * beyond the matching data sample's channel list, yield null. Otherwise the dot-mark and line-mark
 * options are packed into the U1ItWtCLVU flag word and the channel's data type is resolved from
 * the sample. That type is pushed onto the min/max and statistics addresses, resizing them when
 * moving between double-word and other types, before the host's service container turns them into
 * values. The sample is looked up by Guid twice, once here and once in ResolveDataType.
 */
using System;
using System.Linq;
using AddressBuilding;
using AddressRanges;
using Boxing;
using BrushFactories;
using ChannelModels;
using ChannelSourceModels;
using EmptyAddresses;
using DataSamples;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.DotMarkSetting;
using FenviDor.Hmi.Models.Components.Common.LineMarkSetting;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Configurations.DataSample;
using ServiceHosting;

namespace SamplingChannelSupport
{
    static class SamplingChannelMapper
    {
        /// <summary>
        /// Indexed by the integer value of the dot mark's point type; ApplyPointMark ORs the chosen
        /// entry into the flag word and throws for any index outside these 13 entries.
        /// </summary>
        private static readonly uint[] PointTypeMarks =
        {
            0u, 512u, 256u, 768u, 1280u, 1024u, 1536u, 2304u, 2560u, 2816u, 3072u, 1792u, 2048u
        };

        /// <summary>
        /// Returns null when the channel is unused or its Id exceeds the sample's channel count.
        /// The data-type resizing below changes the setting's address objects in place, so the
        /// configuration itself is modified.
        /// </summary>
        public static ChannelBlock BuildChannelObject(this object channel, object host, Guid sampleId, bool projectionFlag)
        {
            SampleIdFilter filter = new SampleIdFilter();
            filter.sampleId = sampleId;

            SamplingChannelConfigureData configure = (SamplingChannelConfigureData)channel;
            if (!configure.IsUse)
            {
                return null;
            }

            ServiceContainer services = GetServices(host);
            // Enumerable.First throws InvalidOperationException when no data sample has the given
            // Id, so a missing sample surfaces as an exception rather than null.
            DataSampleModel sample = System.Linq.Enumerable.First<DataSampleModel>(
                ((PRJgmL0wNlXwqCapr7M)services.k54aX27Rnd).GetDataSamples(), filter.MatchesSample);

            // Id is 1-based: with 4 channel infos, Id 4 passes and maps to index 3 in
            // ResolveDataType, while Id 5 returns null. The list checked depends on
            // UseSerialAddress, the same choice ResolveDataType makes.
            if (((DataSamplePropertyModel)sample.PropertyInfo).UseSerialAddress)
            {
                if (((DataSampleChannelSettingModel)sample.ChannelConfigInfo).ChannelInfos.Count < configure.Id)
                {
                    return null;
                }
            }
            else if (((DataSampleChannelNonSerialModel)sample.NonSerialInfo).ChannelInfos.Count < configure.Id)
            {
                return null;
            }

            ILocalDevice device = (ILocalDevice)((IReadonlyDeviceService)services.coGa2ddGua).GetLocalDevice();
            ChannelBlock block = new ChannelBlock();
            // Sets the dot, line, projection and dynamic-colour flags; the statistics bit is added
            // later only if statistics are used.
            ApplyPointMark(channel, block, projectionFlag);
            block.SFetiA5CxV = (uint)configure.Id;

            DataType dataType = ResolveDataType(host, configure.Id - 1, filter.sampleId);
            SamplingChannelSettingData setting = GetChannelSetting(channel);

            // The colour field stays 0 when dot marking is off.
            block.fqdtZZR3Wk = setting.IsDotMark
                ? Torvoto.Presentation.ColorHelper.ToColor((string)((DotMarkSettingData)setting.DotMarkSetting).Color, device.ColorBits, device.ReverseColor)
                : 0u;

            // The address is resized for the channel's data type before AddressBuilder reads its
            // word counts; slot 0 of YeQtYuPnUn receives the minimum and slot 1 the maximum.
            ApplyDataType(((VariableData)setting.MinValue).Variable, dataType);
            ((object[])block.YeQtYuPnUn)[0] = AddressBuilder.o4VIACJ3ov(setting.MinValue, dataType,
                services.mEYaSYbdyV, services.coGa2ddGua, services.pL1a5XubA1, services.cMbajv0Jr6);

            ApplyDataType(((VariableData)setting.MaxValue).Variable, dataType);
            ((object[])block.YeQtYuPnUn)[1] = AddressBuilder.o4VIACJ3ov(setting.MaxValue, dataType,
                services.mEYaSYbdyV, services.coGa2ddGua, services.pL1a5XubA1, services.cMbajv0Jr6);

            if (setting.IsLineMark)
            {
                DynamicLineProjectionData dynamicLine = (DynamicLineProjectionData)setting.DynamicLineSetting;
                LineMarkSettingData lineMark = (LineMarkSettingData)dynamicLine.LineMarkSetting;
                block.V0ZtwoYvXv = BrushFactory.R4k0fs2mZi(lineMark.DashStyleType, (ushort)lineMark.Width,
                    Torvoto.Presentation.ColorHelper.ToColor((string)lineMark.Color, device.ColorBits, device.ReverseColor));

                if (dynamicLine.UseDynamicLineColor)
                {
                    block.f0htoaM6fq = ValueFactory.sXvrnCndnx(dynamicLine.DynamicLineColorAddress,
                        services.mEYaSYbdyV, services.coGa2ddGua, services.pL1a5XubA1, services.cMbajv0Jr6);
                }
                else
                {
                    // Without a dynamic colour address the field still gets a value, a packed 0.
                    block.f0htoaM6fq = ValueSerializer.PackInt32(0);
                }
            }
            else
            {
                // With line marking off the block gets a default CursorColorSpec, so V0ZtwoYvXv is
                // set on every path that returns a block.
                block.V0ZtwoYvXv = new CursorColorSpec();
            }

            // Without statistics the block is complete here and the statistics fields stay unset.
            if (!setting.UseStatistics)
            {
                return block;
            }

            SamplingChannelStatisticData statistic = (SamplingChannelStatisticData)setting.StatisticSetting;
            // Adds the statistics flag to the bits set earlier by ApplyPointMark.
            Torvoto.BitHelper.SetBitOn(ref block.U1ItWtCLVU, 6);
            // Unlike the Variable addresses above, these addresses also get their DataType
            // overwritten after resizing, so a later ApplyDataType with the same type sees no
            // width change and leaves them as they are.
            ApplyDataType(statistic.MinValue, dataType);
            ApplyDataType(statistic.MaxValue, dataType);
            ((AddressData)statistic.MinValue).DataType = dataType;
            ((AddressData)statistic.MaxValue).DataType = dataType;
            block.rUptXw1gvQ = ValueFactory.sXvrnCndnx(statistic.MinValue,
                services.mEYaSYbdyV, services.coGa2ddGua, services.pL1a5XubA1, services.cMbajv0Jr6);
            block.yPBtlKywdO = ValueFactory.sXvrnCndnx(statistic.MaxValue,
                services.mEYaSYbdyV, services.coGa2ddGua, services.pL1a5XubA1, services.cMbajv0Jr6);
            return block;
        }

        /// <summary>
        /// Resizes an address only when switching between double-word and other types; null
        /// addresses and addresses with no DataType are skipped. Going to double-word doubles
        /// OccupiedWord and AddressLength (2 becomes 4); going back halves them rounding up, so 3
        /// becomes 3/2 + 3%2 = 2.
        /// </summary>
        private static void ApplyDataType(object address, DataType dataType)
        {
            if (address == null)
            {
                return;
            }

            AddressData data = (AddressData)address;
            DataType? current = data.DataType;
            if (!current.HasValue)
            {
                return;
            }

            bool wasDoubleWord = AddressRawData.IsDoubleWordType(current.Value);
            bool isDoubleWord = AddressRawData.IsDoubleWordType(dataType);
            // The XOR is true only when exactly one of the two types is double-word; changes
            // between types of the same width need no resize.
            if (!(wasDoubleWord ^ isDoubleWord))
            {
                return;
            }

            if (isDoubleWord)
            {
                data.OccupiedWord = data.OccupiedWord * 2;
                data.AddressLength = data.AddressLength * 2;
            }
            else
            {
                data.OccupiedWord = data.OccupiedWord / 2 + data.OccupiedWord % 2;
                data.AddressLength = data.AddressLength / 2 + data.AddressLength % 2;
            }
        }

        /// <summary>
        /// index is zero-based; BuildChannelObject passes Id - 1 only after checking it against the
        /// same list's Count.
        /// </summary>
        private static DataType ResolveDataType(object host, int index, Guid sampleId)
        {
            SampleIdMatcher matcher = new SampleIdMatcher();
            matcher.sampleId = sampleId;

            DataSampleModel sample = System.Linq.Enumerable.First<DataSampleModel>(
                ((PRJgmL0wNlXwqCapr7M)GetServices(host).k54aX27Rnd).GetDataSamples(), matcher.MatchesSample);

            if (((DataSamplePropertyModel)sample.PropertyInfo).UseSerialAddress)
            {
                return ((DataSampleChannelSettingModel)sample.ChannelConfigInfo).ChannelInfos[index].ChannelType;
            }
            return ((DataSampleChannelNonSerialModel)sample.NonSerialInfo).ChannelInfos[index].ChannelType;
        }

        private static void ApplyPointMark(object channel, object block, bool projectionFlag)
        {
            SamplingChannelSettingData setting = GetChannelSetting(channel);
            ChannelBlock target = (ChannelBlock)block;

            if (setting.IsDotMark)
            {
                // Bit 0 records that a dot mark is present.
                target.U1ItWtCLVU = target.U1ItWtCLVU | 1u;
                DotMarkSettingData dotMark = (DotMarkSettingData)setting.DotMarkSetting;
                var pointType = dotMark.PointType;
                int index = (int)pointType;
                // Guards the table lookup, so an out-of-range point type throws
                // InvalidOperationException with the type in its message.
                if (index < 0 || index >= PointTypeMarks.Length)
                {
                    throw new InvalidOperationException(string.Concat("未知的标记点类型", pointType.ToString()));
                }
                target.U1ItWtCLVU = target.U1ItWtCLVU | PointTypeMarks[index];
                // The dot size is shifted into bits 16 and above of the flag word.
                target.U1ItWtCLVU = target.U1ItWtCLVU | (uint)(dotMark.Size << 16);
            }

            if (!setting.IsLineMark)
            {
                return;
            }

            // 2u records a line mark; the X-axis projection and dynamic-colour bits are only set
            // when line marking is on.
            target.U1ItWtCLVU = target.U1ItWtCLVU | 2u;
            DynamicLineProjectionData dynamicLine = (DynamicLineProjectionData)setting.DynamicLineSetting;
            if (dynamicLine.IsXAxisProjection)
            {
                // projectionFlag chooses which bit marks X-axis projection: 16 when true, 4 when
                // false.
                target.U1ItWtCLVU = target.U1ItWtCLVU | (projectionFlag ? 16u : 4u);
            }
            if (dynamicLine.UseDynamicLineColor)
            {
                target.U1ItWtCLVU = target.U1ItWtCLVU | 32u;
            }
        }

        private static SamplingChannelSettingData GetChannelSetting(object channel)
        {
            return (SamplingChannelSettingData)((SamplingChannelConfigureData)channel).ChannelSetting;
        }

        private static ServiceContainer GetServices(object host)
        {
            return (ServiceContainer)((ServiceHost)host).Services;
        }

        /// <summary>
        /// Holds the Guid so MatchesSample can serve as the First predicate; SampleIdMatcher below
        /// does the same job for ResolveDataType.
        /// </summary>
        private sealed class SampleIdFilter
        {
            public Guid sampleId;

            internal bool MatchesSample(DataSampleModel sample)
            {
                return sample.Id == sampleId;
            }
        }

        private sealed class SampleIdMatcher
        {
            public Guid sampleId;

            internal bool MatchesSample(DataSampleModel sample)
            {
                return sample.Id == sampleId;
            }
        }
    }
}
