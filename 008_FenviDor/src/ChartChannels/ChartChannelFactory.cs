/*
 * Turns one sampling channel's configuration into the chart channel parameter block used by the
 * build. It finds the channel's data sample by id, takes the channel's data type from that sample,
 * and fills in style flags, marker colour, pen, limits, statistics addresses and localized names.
 * ToChartChannelParameter drives the whole process. The private helpers resolve the type, pack
 * style bits into _flag, resize addresses whose word width changes, and turn localized text into a
 * text-library string. Every service is taken from the build context that is passed in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using Torvoto.Encoding.Conversion;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using LocalizationTables;
using PenStyleConversion;
using VariableValueConversion;

namespace ChartChannels
{
    internal static class ChartChannelFactory
    {
        /// <summary>
        /// Returns null for a channel that is not in use, or whose 1-based Id is larger than the
        /// sample's channel count. Otherwise it returns a filled parameter. First throws
        /// InvalidOperationException when no data sample has sampleId.
        /// </summary>
        public static ChartChnPrm ToChartChannelParameter(this object channelConfig, object buildContext, Guid sampleId, bool alternateProjection)
        {
            var channel = (SamplingChannelConfigureData)channelConfig;
            if (!channel.IsUse)
            {
                return null;
            }

            var services = ((IBuildContext)buildContext).Services;
            var model = services.DataSampleService().GetDataSamples().First(m => m.Id == sampleId);

            // The sample keeps its channel list in one of two places, chosen by UseSerialAddress.
            // ResolveDataType makes the same choice, so the count checked here matches the list it
            // will index.
            int channelCount = model.PropertyInfo.UseSerialAddress
                ? model.ChannelConfigInfo.ChannelInfos.Count
                : model.NonSerialInfo.ChannelInfos.Count;
            // Channel Id is 1-based. With 4 channels, Id 4 passes and is read at index 3, while Id
            // 5 returns null.
            if (channelCount < channel.Id)
            {
                return null;
            }

            var device = services.HmiProjectService().GetLocalDevice();

            var result = new ChartChnPrm();
            // Style bits are ORed into _flag first. The statistics bit (6) and the text bit (7)
            // are added later without disturbing them.
            ApplyChannelStyleOf(channel, result, alternateProjection);
            result._iChs = (uint)channel.Id;

            DataType dataType = ResolveDataType(buildContext, channel.Id - 1, sampleId);

            var setting = channel.ChannelSetting;
            // When no dot mark is used, the node colour is 0.
            result._nodeColor = (uint)(setting.IsDotMark
                ? (int)Torvoto.Presentation.ColorHelper.ToColor(setting.DotMarkSetting.Color, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                : 0);

            // The address is resized for the channel's data type before conversion, so the
            // converter sees word counts that match that type.
            SetDataType(setting.MinValue.Variable, dataType);
            result._lmts1[0] = VariableConverter.ConvertAddressVariable(setting.MinValue, dataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

            SetDataType(setting.MaxValue.Variable, dataType);
            result._lmts1[1] = VariableConverter.ConvertAddressVariable(setting.MaxValue, dataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

            if (setting.IsLineMark)
            {
                var projection = setting.DynamicLineSetting;
                var lineMark = projection.LineMarkSetting;
                result._pen = PenExtensions.CreatePenFromStyle(
                    lineMark.DashStyleType,
                    (ushort)lineMark.Width,
                    Torvoto.Presentation.ColorHelper.ToColor(lineMark.Color, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()));
                // With a dynamic line colour, the pen colour is compiled from the colour address;
                // otherwise it is a constant variable holding 0.
                result._penColor = (Var)(projection.UseDynamicLineColor
                    ? RegisterCompiler.tLFZMMXjVV(projection.DynamicLineColorAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false)
                    : (object)VarFactory.IntToVar(0));
            }
            else
            {
                // A default pen is still assigned when no line mark is used.
                result._pen = new TPen();
            }

            if (setting.UseStatistics)
            {
                var statistic = setting.StatisticSetting;
                Torvoto.BitHelper.SetBitOn(ref result._flag, 6);
                // SetDataType compares the address's current DataType with the new one. The resize
                // must therefore run before DataType is overwritten on the next lines; in the
                // other order, both types would match and the word counts would stay unchanged.
                SetDataType(statistic.MinValue, dataType);
                SetDataType(statistic.MaxValue, dataType);
                statistic.MinValue.DataType = dataType;
                statistic.MaxValue.DataType = dataType;
                result._min = RegisterCompiler.tLFZMMXjVV(statistic.MinValue, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false);
                result._max = RegisterCompiler.tLFZMMXjVV(statistic.MaxValue, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false);
            }

            // Bit 7 is set once if either the curve name or the unit has at least one language
            // entry.
            bool hasText = false;

            var curveName = (Collection<LocalizedLanguageData>)channel.CurveName;
            if (curveName.Count > 0)
            {
                result._chnName = GetLocalizedText(services, curveName);
                hasText = true;
            }

            var unit = (Collection<LocalizedLanguageData>)channel.Unit;
            if (unit.Count > 0)
            {
                result._unitName = GetLocalizedText(services, unit);
                hasText = true;
            }

            if (hasText)
            {
                Torvoto.BitHelper.SetBitOn(ref result._flag, 7);
            }

            return result;
        }

        /// <summary>
        /// Builds a language-id-to-text table and turns it into a text-library item. Dictionary.Add
        /// throws ArgumentException if two entries share a LanguageId.
        /// </summary>
        private static TStr GetLocalizedText(HmiServiceContainer services, Collection<LocalizedLanguageData> texts)
        {
            var table = new Dictionary<int, string>();
            foreach (var text in texts)
            {
                table.Add(text.LanguageId, text.Text);
            }

            return services.TextLibraryService().GetTStr(
                LocalizationTableBuilder.ToTextLibItem(table, services.TextLibraryContext(), services.LanguageService()));
        }

        /// <summary>
        /// Nothing changes when the address is null, has no DataType yet, or keeps the same
        /// double-word status. Otherwise OccupiedWord and AddressLength are doubled when moving to
        /// a double-word type. When moving away, they are halved and rounded up.
        /// </summary>
        private static void SetDataType(object address, DataType dataType)
        {
            if (address == null)
            {
                return;
            }

            var data = (AddressData)address;
            DataType? current = data.DataType;
            if (!current.HasValue)
            {
                return;
            }

            bool wasDoubleWord = AddressRawData.IsDoubleWordType(current.Value);
            bool isDoubleWord = AddressRawData.IsDoubleWordType(dataType);
            if (wasDoubleWord == isDoubleWord)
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
                // Halving rounds up: 3 becomes 3/2 + 3%2 = 1 + 1 = 2, and 4 becomes 2.
                data.OccupiedWord = data.OccupiedWord / 2 + data.OccupiedWord % 2;
                data.AddressLength = data.AddressLength / 2 + data.AddressLength % 2;
            }
        }

        /// <summary>
        /// Searches the sample list again and reads ChannelType at a 0-based index taken from the
        /// same list whose count the caller checked.
        /// </summary>
        private static DataType ResolveDataType(object buildContext, int index, Guid sampleId)
        {
            var services = ((IBuildContext)buildContext).Services;
            var model = services.DataSampleService().GetDataSamples().First(m => m.Id == sampleId);

            if (model.PropertyInfo.UseSerialAddress)
            {
                return model.ChannelConfigInfo.ChannelInfos[index].ChannelType;
            }

            return model.NonSerialInfo.ChannelInfos[index].ChannelType;
        }

        /// <summary>
        /// Packs the channel's display style into _flag. Bit 0 marks a dot mark and bits 8 and up
        /// hold the point-shape code. The marker size goes from bit 16 upward. Bit 1 marks a line
        /// mark, bit 2 or bit 4 marks X-axis projection, and bit 5 marks a dynamic line colour.
        /// </summary>
        private static void ApplyChannelStyleOf(SamplingChannelConfigureData channel, ChartChnPrm parameter, bool alternateProjection)
        {
            var setting = channel.ChannelSetting;

            if (setting.IsDotMark)
            {
                parameter._flag |= 1u;
                var dotMark = setting.DotMarkSetting;
                // The panel's shape codes by name, as 009's Channel writes them; the default SolidRound
                // is the solid circle.
                switch (dotMark.PointType)
                {
                    // Round adds no shape bits, so its shape code is 0.
                    case PointType.Round:
                        break;
                    case PointType.Rectangle:
                        parameter._flag |= 512u;
                        break;
                    case PointType.Triangle:
                        parameter._flag |= 256u;
                        break;
                    case PointType.SolidTriangle:
                        parameter._flag |= 768u;
                        break;
                    case PointType.空心五边形:
                        parameter._flag |= 1280u;
                        break;
                    case PointType.空心六边形:
                        parameter._flag |= 1024u;
                        break;
                    case PointType.空心星形:
                        parameter._flag |= 1536u;
                        break;
                    case PointType.实心醒目三角形:
                        parameter._flag |= 2304u;
                        break;
                    case PointType.SolidRound:
                    case PointType.实心醒目圆形:
                        parameter._flag |= 2560u;
                        break;
                    case PointType.实心醒目星形:
                        parameter._flag |= 2816u;
                        break;
                    case PointType.实心醒目五边:
                        parameter._flag |= 3072u;
                        break;
                    case PointType.实心时钟指针:
                        parameter._flag |= 1792u;
                        break;
                    case PointType.实心醒目六边:
                        parameter._flag |= 2048u;
                        break;
                    default:
                        // Any point type not listed stops the build with an exception instead of
                        // writing an undefined shape code.
                        throw new InvalidOperationException("未知的标记点类型" + dotMark.PointType.ToString());
                }

                // Example: a Rectangle of size 5 gives 1 | 512 | (5 << 16) = 1 + 512 + 327680 =
                // 328193.
                parameter._flag |= (uint)(dotMark.Size << 16);
            }

            if (!setting.IsLineMark)
            {
                // Without a line mark, the projection and line-colour bits are never set, even if
                // those settings hold values.
                return;
            }

            parameter._flag |= 2u;

            var projection = setting.DynamicLineSetting;
            if (projection.IsXAxisProjection)
            {
                // The caller's alternateProjection flag decides which bit encodes X-axis
                // projection: 16 when true, 4 when false.
                parameter._flag |= alternateProjection ? 16u : 4u;
            }

            if (projection.UseDynamicLineColor)
            {
                parameter._flag |= 32u;
            }
        }
    }
}
