/*
 * Converts one sampling channel's configuration into a ChannelMarkData record. The record holds a
 * flag word, colours, a line style and the resolved min/max and statistic addresses.
 * BuildChannelMark looks up the data sample by id and checks that the channel exists in it. It
 * then fills in the flag word through ApplyPointMarkSettings and gets the channel's data type from
 * ResolveChannelDataType. Each min/max address is resized with SetAddressDataType before it is
 * resolved, so that its word size matches that data type.
 */
using Fjy6en7jLgfr4715i1C;
using FkJ0SnjPI0CugnSfAP;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.DotMarkSetting;
using FenviDor.Hmi.Models.Components.Common.LineMarkSetting;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Configurations.DataSample;
using RGocOA2n0G9qplUkOsG;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using CAO5ZO5sj3ryqm5CYIR;
using XZOX6RdAkT5Hma8QmIB;
using AlHvZr4kFjnT1GUwSCn;
using KtyUkamwBYCdD969tEn;
using iAZpJyXkuBRKwquRQr;
using Options;

namespace SamplingChannelBinding
{
    internal static class ChannelConfigMapper
    {
        /// <summary>
        /// Returns null when the channel is disabled or its 1-based Id is beyond the sample's
        /// channel list; otherwise returns a filled record. First throws InvalidOperationException
        /// if no data sample has the given sampleId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ChannelMarkData BuildChannelMark(this object _this, object parameterObj, Guid sampleId, bool triggerAction)
        {
            var configData = (SamplingChannelConfigureData)_this;
            if (configData.IsUse is false) return null;
            var services = (BuildServices)((BuildContext)parameterObj).Services;
            var dataSample = ((IDataSampleProvider)services.zsV2MCFNGa).GetDataSamples().First(t => t.Id == sampleId);
            // The serial and non-serial layouts keep separate channel lists, so the bound check
            // must use the list that ResolveChannelDataType will later index. Example: 4 channels
            // and Id 5 gives null, while Id 4 passes and later reads index 3.
            if (dataSample.PropertyInfo.UseSerialAddress is false)
            {
                if (dataSample.NonSerialInfo.ChannelInfos.Count < configData.Id)
                {
                    return null;
                }
            }
            else if (dataSample.ChannelConfigInfo.ChannelInfos.Count < configData.Id)
            {
                return null;
            }

            var localDevice = (ILocalDevice)((IReadonlyDeviceService)services.kMe2rQavWU).GetLocalDevice();
            var setting = (SamplingChannelSettingData)configData.ChannelSetting;

            var r = new ChannelMarkData();
            // Sets the flag bits for dot mark, line mark, projection and dynamic colour before the
            // statistics bit is added further down. It throws for an unknown point type.
            ApplyPointMarkSettings(_this, r, triggerAction);
            r.w1FxTqoTTV = (uint)configData.Id;

            var dataType = ResolveChannelDataType(parameterObj, configData.Id - 1, sampleId);
            // The dot colour is converted with the local device's colour depth and reverse
            // setting; without a dot mark the colour is 0.
            r.JEcxZQJK9C = setting.IsDotMark ? ColorHelper.ToColor((string)((DotMarkSettingData)setting.DotMarkSetting).Color, localDevice.ColorBits, localDevice.ReverseColor) : 0u;

            // Resizes the min variable's address for the channel type before it is resolved, so
            // the instruction reads the right number of words. Slot 0 receives the min and slot 1
            // the max.
            SetAddressDataType(((VariableData)setting.MinValue).Variable, dataType);
            r.KPMxYRbj7w[0] = InstructionFactory.uOZm0FDcoh(setting.MinValue, dataType, services.Vf62tl3mVZ, services.kMe2rQavWU, services.kYj2sWSZXH, services.XRE20Y47gP);
            SetAddressDataType(((VariableData)setting.MaxValue).Variable, dataType);
            r.KPMxYRbj7w[1] = InstructionFactory.uOZm0FDcoh(setting.MaxValue, dataType, services.Vf62tl3mVZ, services.kMe2rQavWU, services.kYj2sWSZXH, services.XRE20Y47gP);

            // With a line mark, the dash style, width and colour come from the line mark settings.
            // The line colour is read from an address when dynamic colour is on, and is otherwise
            // the boxed value 0. Without a line mark, a new ChannelPointData is assigned instead.
            if (setting.IsLineMark)
            {
                var dynamicLine = (DynamicLineProjectionData)setting.DynamicLineSetting;
                var lineMark = (LineMarkSettingData)dynamicLine.LineMarkSetting;
                r.iWix8s1EBN = DashStyleFactory.h8HKFgux3e(lineMark.DashStyleType, (ushort)lineMark.Width, ColorHelper.ToColor((string)lineMark.Color, localDevice.ColorBits, localDevice.ReverseColor));
                if (dynamicLine.UseDynamicLineColor)
                {
                    r.RyNxM6Vuim = AddressResolver.i3r6ywbQGo(dynamicLine.DynamicLineColorAddress, services.Vf62tl3mVZ, services.kMe2rQavWU, services.kYj2sWSZXH, services.XRE20Y47gP);
                }
                else
                {
                    r.RyNxM6Vuim = ValueBoxer.oT0GOKhRCC(0);
                }
            }
            else
            {
                r.iWix8s1EBN = new ChannelPointData();
            }

            if (setting.UseStatistics)
            {
                var statistic = (SamplingChannelStatisticData)setting.StatisticSetting;
                // Bit 6 (value 64) marks that statistics are present, next to the low bits set by
                // ApplyPointMarkSettings.
                BitHelper.SetBitOn(ref r.kvIxak6xms, 6);
                // SetAddressDataType compares the address's current DataType with the target type.
                // It must therefore run before the two assignments below overwrite that DataType;
                // in the other order the types would already match and no resize would happen.
                SetAddressDataType(statistic.MinValue, dataType);
                SetAddressDataType(statistic.MaxValue, dataType);
                ((AddressData)statistic.MinValue).DataType = dataType;
                ((AddressData)statistic.MaxValue).DataType = dataType;
                r.MLexpduaWb = AddressResolver.i3r6ywbQGo(statistic.MinValue, services.Vf62tl3mVZ, services.kMe2rQavWU, services.kYj2sWSZXH, services.XRE20Y47gP);
                r.Bi6xlblKDd = AddressResolver.i3r6ywbQGo(statistic.MaxValue, services.Vf62tl3mVZ, services.kMe2rQavWU, services.kYj2sWSZXH, services.XRE20Y47gP);
            }

            return r;
        }

        /// <summary>
        /// Changes OccupiedWord and AddressLength only when the address moves between double-word
        /// and non-double-word types. Going to double-word doubles both values (2 becomes 4). Going
        /// back halves them and rounds up (3 becomes 2, 1 stays 1). It does nothing for a null
        /// address or a null DataType.
        /// </summary>
        private static void SetAddressDataType(object address, DataType dataType)
        {
            if (address == null) return;
            var metaData = ((AddressData)address).DataType;
            if (metaData == null) return;
            bool currentIsDoubleWord = AddressRawData.IsDoubleWordType(metaData.Value);
            bool targetIsDoubleWord = AddressRawData.IsDoubleWordType(dataType);
            if (currentIsDoubleWord == targetIsDoubleWord) return;
            if (targetIsDoubleWord)
            {
                ((AddressData)address).OccupiedWord = ((AddressData)address).OccupiedWord * 2;
                ((AddressData)address).AddressLength = ((AddressData)address).AddressLength * 2;
            }
            else
            {
                ((AddressData)address).OccupiedWord = ((AddressData)address).OccupiedWord / 2 + ((AddressData)address).OccupiedWord % 2;
                ((AddressData)address).AddressLength = ((AddressData)address).AddressLength / 2 + ((AddressData)address).AddressLength % 2;
            }
        }

        /// <summary>
        /// Takes a 0-based index, which the caller computes as Id - 1. It picks the serial or
        /// non-serial channel list by the same UseSerialAddress flag that the caller used for its
        /// bound check.
        /// </summary>
        private static DataType ResolveChannelDataType(object parameterObj, int channelIndex, Guid sampleId)
        {
            var services = (BuildServices)((BuildContext)parameterObj).Services;
            var dataSample = ((IDataSampleProvider)services.zsV2MCFNGa).GetDataSamples().First(t => t.Id == sampleId);
            if (dataSample.PropertyInfo.UseSerialAddress)
            {
                return dataSample.ChannelConfigInfo.ChannelInfos[channelIndex].ChannelType;
            }
            else
            {
                return dataSample.NonSerialInfo.ChannelInfos[channelIndex].ChannelType;
            }
        }

        /// <summary>
        /// Takes the record as object and casts it to ChannelMarkData, then ORs bits into
        /// kvIxak6xms without clearing any that are already set.
        /// </summary>
        private static void ApplyPointMarkSettings(object _this, object o, bool triggerAction)
        {
            var setting = (SamplingChannelSettingData)((SamplingChannelConfigureData)_this).ChannelSetting;
            var data = (ChannelMarkData)o;
            if (setting.IsDotMark)
            {
                data.kvIxak6xms |= 1u;
                var pointType = ((DotMarkSettingData)setting.DotMarkSetting).PointType;
                // Each shape value is a multiple of 256 from 256 to 3072, so it fills bits 8 to
                // 11. Circle adds nothing and so leaves those bits as 0. The Size shifted by 16
                // then sits above the shape bits.
                switch (pointType)
                {
                    case PointType.Circle:
                        break;
                    case PointType.X:
                        data.kvIxak6xms |= 512u;
                        break;
                    case PointType.RectSolid:
                        data.kvIxak6xms |= 256u;
                        break;
                    case PointType.Plus:
                        data.kvIxak6xms |= 768u;
                        break;
                    case PointType.Circle_2:
                        data.kvIxak6xms |= 1280u;
                        break;
                    case PointType.RectSolid_2:
                        data.kvIxak6xms |= 1024u;
                        break;
                    case PointType.Plus_2:
                        data.kvIxak6xms |= 1536u;
                        break;
                    case PointType.CircleSolid:
                        data.kvIxak6xms |= 2304u;
                        break;
                    case PointType.XSolid:
                        data.kvIxak6xms |= 2560u;
                        break;
                    case PointType.RectEmpty:
                        data.kvIxak6xms |= 2816u;
                        break;
                    case PointType.Triangle:
                        data.kvIxak6xms |= 3072u;
                        break;
                    case PointType.TriangleSolid:
                        data.kvIxak6xms |= 1792u;
                        break;
                    case PointType.CircleEmpty:
                        data.kvIxak6xms |= 2048u;
                        break;
                    default:
                        throw new InvalidOperationException("未知的标记点类型" + pointType.ToString());
                }
                data.kvIxak6xms |= (uint)(((DotMarkSettingData)setting.DotMarkSetting).Size << 16);//将point解析到前2字节里面
            }
            if (setting.IsLineMark)
            {
                // Bit 1 (value 2) marks a line mark. X-axis projection sets value 16 when
                // triggerAction is true and value 4 when it is false. Value 32 marks a line colour
                // taken from an address, which matches the RyNxM6Vuim choice in BuildChannelMark.
                data.kvIxak6xms |= 2u;
                var dynamicLine = (DynamicLineProjectionData)setting.DynamicLineSetting;
                if (dynamicLine.IsXAxisProjection)
                {
                    data.kvIxak6xms |= triggerAction ? 16u : 4u;
                }
                if (dynamicLine.UseDynamicLineColor)
                {
                    data.kvIxak6xms |= 32u;
                }
            }
        }
    }
}
