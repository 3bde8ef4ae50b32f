/*
 * Builds two output records for a history-data table: a DisplayFormat for one channel's value
 * cells and an ElementStyle for a column header. Both are extension methods on object that cast
 * their arguments to the table and channel models, then pack their choices into a Flags bitfield
 * with OR and BitHelper calls. BuildPartStyle also looks up the current project's data-sample
 * entry whose Id equals dataSourceId. BuildHeaderStyle takes the local device and the text library
 * from the build context's services. An enum value outside the handled cases throws
 * InvalidOperationException.
 */
using System;
using System.Linq;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.HMI;
using FenviDor.Project;
using FenviDor.Spy.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts;
using System.Runtime.CompilerServices;

namespace HistoryDataDisplay
{
    /// <summary>
    /// 历史数据构建
    /// </summary>
    internal static class ChannelStyleHelper
    {
        /// <summary>
        /// 构建历史数据通道显示格式
        /// </summary>
        /// <param name="dataModel">数据模型</param>
        /// <param name="fontAlignment">字体对齐方式</param>
        /// <param name="isBit">是否单列</param>
        /// <param name="isMultiColor">是否多色显示</param>
        /// <param name="channelModel">通道数据模型</param>
        /// <param name="valueContext">数值计算上下文</param>
        /// <param name="visibility">是否可见</param>
        /// <param name="dataSourceId">数据源ID</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DisplayFormat BuildPartStyle(this object dataModel,
            FontAlignment fontAlignment,
            Boolean isBit,
            Boolean isMultiColor, Object channelModel, Object valueContext,
            Boolean visibility,
            Guid dataSourceId)
        {
            // The casts throw InvalidCastException when the caller passes some other model type.
            var tableModel = (HistoryDataTableModel)dataModel;
            var channel = (SimpleHistoryDataChannelModel)channelModel;
            var part = new DisplayFormat();

            switch (fontAlignment)
            {
                case FontAlignment.Left:
                    part.Flags |= 1u;
                    break;
                // Right alignment ORs zero, so it leaves the alignment bits clear, while Left sets
                // 1 and Center sets 2.
                case FontAlignment.Right:
                    part.Flags |= 0u;
                    break;
                case FontAlignment.Center:
                    part.Flags |= 2u;
                    break;
                default:
                    throw new InvalidOperationException("对齐方式数据异常:" + fontAlignment);
            }

            if (tableModel.IsUseLeadZero)
            {
                part.Flags |= 16u;
            }

            // String columns get no digit counts; multi-color takes precedence over isBit, so both
            // true sets only 32. Visibility sets 128 only for string columns.
            if (tableModel.DataType == DataType.String)
            {
                if (isMultiColor)
                {
                    part.Flags |= 32u;
                }
                else if (isBit)
                {
                    part.Flags |= 64u;
                }

                if (visibility)
                {
                    part.Flags |= 128u;
                }
            }
            else if (channel.IsDisplayDataType)
            {
                part.IntegerDigits = (UInt32)channel.IntgerValue;
            }
            else
            {
                // Signed integer types get one extra integer digit: Integer 5 on an Int32 column
                // gives 6, while any other non-string type keeps 5.
                Boolean isSigned = tableModel.DataType == DataType.Int16
                    || tableModel.DataType == DataType.Int32
                    || tableModel.DataType == DataType.Int64;
                part.IntegerDigits = (UInt32)(isSigned ? tableModel.Integer + 1 : tableModel.Integer);
                part.DecimalDigits = (UInt32)tableModel.Decimal;
            }

            part.ChannelId = (UInt32)tableModel.ChannelId;

            // The field BitHelper sets here gets 2 for signed hex or binary and 1 for either float
            // size; every other display type leaves it as set above.
            if (channel.IsDisplayDataType)
            {
                switch (channel.DisplayDataType)
                {
                    case NumericCharPart.NumericCharDataType.SignedHex:
                    case NumericCharPart.NumericCharDataType.SignedBin:
                        BitHelper.SetBits(ref part.Flags, 8, 3, 2);
                        break;
                    case NumericCharPart.NumericCharDataType.Float4Bytes:
                    case NumericCharPart.NumericCharDataType.Float8Bytes:
                        BitHelper.SetBits(ref part.Flags, 8, 3, 1);
                        break;
                    default:
                        break;
                }
            }

            // Bit 11 marks that a source value follows, and it is only resolved when the channel
            // uses a calculation.
            if (channel.UseCalculate)
            {
                BitHelper.SetBitOn(ref part.Flags, 11);
                part.SourceValue = ValueHelper.ResolveSourceValue(channelModel, valueContext);
            }

            Boolean isBitAddress = false;
            // The sample source is found by Id in the current project's configuration, so
            // dataSourceId must name an entry there.
            DataSampleInfo sampleInfo = ((FsProject)FsProjectService.CurrentProject).HMIConfigInfo
                .DataSampleConfigInfo.DataSampleInfos
                .FirstOrDefault(info => info.Id == dataSourceId);
            // Only sources without a serial address are checked for bit addressing; serial-address
            // sources count as non-bit.
            if (!sampleInfo.PropertyInfo.UseSerialAddress)
            {
                isBitAddress = sampleInfo.NonSerialInfo.AddressType == AddressType.Bit;
            }

            // Bit 13 and the display value are added only for numeric columns read from non-bit
            // addresses.
            if (tableModel.DataType != DataType.String && !isBitAddress)
            {
                BitHelper.SetBitOn(ref part.Flags, 13);
                part.DisplayValue = ValueHelper.ResolveDisplayValue(channelModel, valueContext);
            }

            return part;
        }

        /// <summary>
        /// 构建历史数据表头样式
        /// </summary>
        /// <param name="dataModel"></param>
        /// <param name="useDescribeTitle"></param>
        /// <param name="buildContext"></param>
        /// <param name="isVisible"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ElementStyle BuildHeaderStyle(this object dataModel,
            Boolean useDescribeTitle,
            Object buildContext,
            Boolean isVisible = true)
        {
            var tableModel = (HistoryDataTableModel)dataModel;
            var services = (BuildServices)((Options.BuildContext)buildContext).Services;
            var part = new ElementStyle();
            ILocalDevice localDevice = ((IReadonlyDeviceService)services.ServiceProvider).GetLocalDevice();

            // Index ORs 15, TimeGroup ORs zero, and ChannelAlarmOverLimit adds nothing, so the
            // last two leave these bits unchanged.
            switch (tableModel.HistoryDataTableType)
            {
                case HistoryDataTableTypes.Index:
                    part.Flags |= 15u;
                    break;
                case HistoryDataTableTypes.TimeGroup:
                    part.Flags |= 0u;
                    break;
                case HistoryDataTableTypes.Channel:
                    part.Flags |= 1u;
                    break;
                case HistoryDataTableTypes.ChannelAlarmWarn:
                    part.Flags |= 2u;
                    break;
                case HistoryDataTableTypes.ChannelAlarmOverLimit:
                    break;
                default:
                    throw new InvalidOperationException("显示项目列别异常:" +
                        tableModel.HistoryDataTableType);
            }

            // The channel code is ChannelId plus 100 in binary. For ChannelId 200, 300 is
            // 100101100: the low eight digits 00101100 (44) go into the low byte, and the
            // remaining high part 1 goes through SetBits at 24. Results of 255 or less are ORed
            // directly.
            if (tableModel.ChannelId != 0)
            {
                String defaultInfo = Convert.ToString(tableModel.ChannelId + 100, 2);
                if (defaultInfo.Length > 8)
                {
                    String highBits = defaultInfo.Substring(0, defaultInfo.Length - 8);
                    String lowBits = defaultInfo.Substring(defaultInfo.Length - 8, 8);
                    part.Flags |= Convert.ToUInt16(lowBits, 2);
                    BitHelper.SetBits(ref part.Flags, 24, 8, Convert.ToUInt16(highBits, 2));
                }
                else
                {
                    part.Flags |= (UInt32)(tableModel.ChannelId + 100);
                }
            }
            else
            {
                part.Flags |= 0u;
            }

            // Bit 8 marks a hidden column, so it is set only when isVisible is false.
            if (!isVisible)
            {
                BitHelper.SetBitOn(ref part.Flags, 8);
            }

            // The column width goes into the field at bit 16 after the channel code, so a channel
            // code that reaches that field shares it with the width.
            BitHelper.SetBits(ref part.Flags, 16, 8, tableModel.ColumnWidth);

            // With useDescribeTitle the title text comes from the describe collection's entry for
            // the services' TitleKey and TitleIndex; otherwise it comes from the fixed
            // TitleTxtLibId text.
            part.Title = useDescribeTitle
                ? ((ITextLibraryHost)services.ResourceCollection)
                    .GetTStr(tableModel.TitleDescribeCollection
                                .GetTitileDescribeByGuid(services.TitleKey, services.TitleIndex))
                : ((ITextLibraryHost)services.ResourceCollection).GetTStr(tableModel.TitleTxtLibId);

            // Both border colors come from the table's font color, converted for the local
            // device's color depth and reverse-color setting.
            part.Colors = new BorderColors()
            {
                ColorType = 1u,
                PrimaryColor =
                    ColorHelper.ToColor(tableModel.FontColor,
                                        localDevice.ColorBits,
                                        localDevice.ReverseColor),
                SecondaryColor =
                    ColorHelper.ToColor(tableModel.FontColor,
                                        localDevice.ColorBits,
                                        localDevice.ReverseColor),
            };
            return part;
        }
    }
}
