/*
 * Maps a history data table column model into the two build records used at runtime: LstChnPrm
 * channel parameters and ListItmInf list item info. ToChannelParams packs alignment, lead-zero,
 * text-kind, hex display, calculation and alarm settings into _flag. It also fills digit counts,
 * channel index, scaling and alarm range, reading the column model, the paired channel model and
 * the current project's data sample configuration. ToListItemInfo packs table type, channel id,
 * enabled state and column width into its own _flag, and resolves the title string and font-color
 * brush through the build context's services. Most helpers cast an object argument to one concrete
 * type and read or write one member, so a wrong argument type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using HmiDataType = FenviDor.Hmi.DataType;

namespace HistoryTableExport
{
    /// <summary>
    /// Extension methods on object: the model must be a HistoryDataTableModel and the channel a
    /// SimpleHistoryDataChannelModel, as the helper casts require.
    /// </summary>
    internal static class HistoryDataTableMapper
    {
        /// <summary>
        /// Builds the channel parameter record for one column. String columns and time-serial
        /// sources return early, leaving bit 13 and _alm unset. The model's Integer can be changed
        /// as a side effect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LstChnPrm ToChannelParams(this object model, FontAlignment alignment, bool isSecondaryText, bool isPrimaryText, object channel, object context, bool isExtendedText, Guid dataSourceId)
        {
            // Captures dataSourceId for the FirstOrDefault predicate used further down.
            DataSourceFilter filter = new DataSourceFilter();
            filter.dataSourceId = dataSourceId;
            try
            {
                LstChnPrm w = new LstChnPrm();
                // The low bits of _flag hold alignment: Left adds nothing (0), Right adds 1 and
                // Center adds 2. Any other enum value throws, with the value appended to the
                // message.
                switch (alignment)
                {
                    case FontAlignment.Right:
                        w._flag |= 1u;
                        break;
                    case FontAlignment.Left:
                        w._flag |= 0u;
                        break;
                    case FontAlignment.Center:
                        w._flag |= 2u;
                        break;
                    default:
                        throw new InvalidOperationException((string)ConcatStrings("对齐方式数据异常:", alignment.ToString()));
                }

                // The bit value 16 marks lead-zero padding.
                if (ReadUseLeadZero(model))
                {
                    w._flag |= 16u;
                }

                // Text columns get no digit counts. Instead, 32 marks primary text, otherwise 64
                // marks secondary text (primary wins if both flags are true), and 128 marks
                // extended text independently of the other two.
                if (ReadDataType(model) == HmiDataType.TStr)
                {
                    if (isPrimaryText)
                    {
                        w._flag |= 32u;
                    }
                    else if (isSecondaryText)
                    {
                        w._flag |= 64u;
                    }
                    if (isExtendedText)
                    {
                        w._flag |= 128u;
                    }
                }
                else if (ReadIsDisplayDataType(channel))
                {
                    // When the channel overrides the display type, the channel's own integer value
                    // sets the digit count, and _nDecs keeps its default.
                    w._nInts = (uint)ReadIntegerValue(channel);
                }
                else
                {
                    // For these types the model's Integer is raised by one, so Integer 5 gives
                    // _nInts 6; other types use Integer unchanged.
                    if (ReadDataType(model) == HmiDataType.Int || ReadDataType(model) == HmiDataType.Bit || ReadDataType(model) == HmiDataType.Float || ReadDataType(model) == HmiDataType.TBinary || ReadDataType(model) == HmiDataType.String)
                    {
                        w._nInts = (uint)(ReadInteger(model) + 1);
                    }
                    else
                    {
                        // A zero Integer is written back to the model as 1 before use, so the
                        // model changes and _nInts becomes 1 rather than 0 on this path.
                        if (ReadInteger(model) == 0)
                        {
                            WriteInteger(model, 1);
                        }
                        w._nInts = (uint)ReadInteger(model);
                    }
                    // _nDecs is copied only on this path, not on the text or display-type paths
                    // above.
                    w._nDecs = (uint)ReadDecimal(model);
                }

                // The channel index is set for every column, text columns included.
                w._iChs = (uint)ReadChannelId(model);

                // Hex display types write a code into _flag through BitHelper.SetBits with
                // arguments 8 and 3: 2 for Hex6 and EngHex6, 1 for Hex8 and EngHex8, and nothing
                // for other types.
                if (ReadIsDisplayDataType(channel))
                {
                    NumericCharDataType displayType = ReadDisplayDataType(channel);
                    if (displayType == NumericCharDataType.Hex6 || displayType == NumericCharDataType.EngHex6)
                    {
                        Torvoto.BitHelper.SetBits(ref w._flag, 8, 3, 2);
                    }
                    else if (displayType == NumericCharDataType.Hex8 || displayType == NumericCharDataType.EngHex8)
                    {
                        Torvoto.BitHelper.SetBits(ref w._flag, 8, 3, 1);
                    }
                }

                // Bit 11 marks a calculated channel; its scaling record comes from
                // ChannelParamMapper.CreateZoomDataCalc with the channel and context.
                if (ReadUseCalculate(channel))
                {
                    Torvoto.BitHelper.SetBitOn(ref w._flag, 11);
                    w._calc = (DataCalc)ResolveDataCalc(channel, context);
                }

                bool isTimeSerial = false;
                // Walks from the current project's HMI config down to its data sample list, then
                // takes the first entry whose Id equals dataSourceId, or null if none matches.
                DataSampleInfo sampleInfo = ((IEnumerable<DataSampleInfo>)ReadDataSampleInfos(ReadDataSampleConfigInfo(ReadHmiConfigInfo(GetCurrentProject())))).FirstOrDefault(new Func<DataSampleInfo, bool>(filter.MatchesDataSource));
                // A source counts as time-serial only if it exists, does not use serial
                // addressing, and has a non-serial address type of TimeSerial; otherwise
                // isTimeSerial stays false.
                if (sampleInfo != null && !ReadUseSerialAddress(ReadPropertyInfo(sampleInfo)))
                {
                    isTimeSerial = ReadAddressType(ReadNonSerialInfo(sampleInfo)) == FenviDor.Hmi.Address.AddressType.TimeSerial;
                }

                // Text and time-serial columns return here without the alarm bit or alarm range.
                if (ReadDataType(model) == HmiDataType.TStr || isTimeSerial)
                {
                    return w;
                }

                // All other columns get bit 13 plus an alarm range built from the channel and
                // context.
                Torvoto.BitHelper.SetBitOn(ref w._flag, 13);
                w._alm = (AlarmRange)ResolveAlarmRange(channel, context);
                return w;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the header record for one column: type and channel code, enabled state, width,
        /// title text and a font-color brush.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ListItmInf ToListItemInfo(this object model, bool useTitleDescription, object context, bool isEnabled = true)
        {
            ListItmInf g = new ListItmInf();
            // The local device is fetched only for its ColorBits, which the font color conversion
            // below uses.
            FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice)FetchLocalDevice(GetDeviceContainer(ReadServices(context)));
            HistoryDataTableTypes tableType = ReadHistoryDataTableType(model);
            // Table type code in _flag: Alarm adds nothing, Datetime adds 15, ImpDatetime 0,
            // Operator 2 and SplitData 1. Any other value throws with the type appended.
            switch (tableType)
            {
                case HistoryDataTableTypes.Alarm:
                    break;
                case HistoryDataTableTypes.Datetime:
                    g._flag |= 15u;
                    break;
                case HistoryDataTableTypes.ImpDatetime:
                    g._flag |= 0u;
                    break;
                default:
                    throw new InvalidOperationException((string)ConcatStrings("显示项目列别异常:", ReadHistoryDataTableType(model).ToString()));
                case HistoryDataTableTypes.Operator:
                    g._flag |= 2u;
                    break;
                case HistoryDataTableTypes.SplitData:
                    g._flag |= 1u;
                    break;
            }

            // A nonzero ChannelId is stored offset by 100, and its binary string decides the
            // layout. Up to 8 digits (ChannelId+100 at most 255), the value is ORed in whole:
            // ChannelId 50 gives 150, binary 10010110, ORed directly. This OR shares low bits with
            // the type code above.
            if (ReadChannelId(model) != 0)
            {
                string channelBits = (string)ToBaseString(ReadChannelId(model) + 100, 2);
                if (GetStringLength(channelBits) <= 8)
                {
                    g._flag |= (uint)(ReadChannelId(model) + 100);
                }
                else
                {
                    // Longer values split into the low 8 binary digits and the rest. ChannelId 200
                    // gives 300, binary 100101100, so lowBits 00101100 (44) is ORed in and
                    // highBits 1 goes to SetBits with arguments 24 and 8.
                    string highBits = (string)GetSubstring(channelBits, 0, GetStringLength(channelBits) - 8);
                    string lowBits = (string)GetSubstring(channelBits, GetStringLength(channelBits) - 8, 8);
                    // Convert.ToUInt16 throws OverflowException on more than 16 digits. The high
                    // part reaches that once ChannelId+100 is at least 2^24, or is negative, since
                    // a negative value yields 32 digits.
                    g._flag |= ParseUInt16Radix(lowBits, 2);
                    Torvoto.BitHelper.SetBits(ref g._flag, 24, 8, (int)ParseUInt16Radix(highBits, 2));
                }
            }
            else
            {
                g._flag |= 0u;
            }

            // Disabled items set bit 8.
            if (!isEnabled)
            {
                Torvoto.BitHelper.SetBitOn(ref g._flag, 8);
            }
            // Column width is written through SetBits with arguments 16 and 8.
            Torvoto.BitHelper.SetBits(ref g._flag, 16, 8, ReadColumnWidth(model));

            // With useTitleDescription, ResolveTitleTextId turns the model's
            // TitleDescribeCollection into a text id, using the text library data and language
            // service, and that id is looked up in the TextLibrary2. Otherwise TitleTxtLibId is
            // looked up directly.
            g._str = (TStr)(useTitleDescription
                ? ((TextLibraries.TextLibrary2)GetTextResourceSource(ReadServices(context))).GetTStr(LocalizationKeys.ResolveTitleTextId(((HistoryDataTableModel)model).TitleDescribeCollection, ReadTitleKey(ReadServices(context)), ReadTitleIndex(ReadServices(context))))
                : LookupTStr(GetTextResourceSource(ReadServices(context)), ReadTitleTxtLibId(model)));
            // Background and pattern colors are converted the same way from FontColor, using the
            // device's ColorBits and the build service's UseBgrForCurrentModel result.
            g._brh = new TBrush
            {
                _flag = 1u,
                _bk = ToColorValue(ReadFontColor(model), ReadColorBits(localDevice), IsBuildServiceReady(GetBuildService())),
                _pat = ToColorValue(ReadFontColor(model), ReadColorBits(localDevice), IsBuildServiceReady(GetBuildService())),
            };
            return g;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b)
        {
            // String concatenation treats a null operand as empty, so a null value still yields a
            // message.
            return ((string)a) + ((string)b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadUseLeadZero(object a)
        {
            return ((HistoryDataTableModel)a).IsUseLeadZero;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static HmiDataType ReadDataType(object a)
        {
            return ((HistoryDataTableModel)a).DataType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsDisplayDataType(object a)
        {
            return ((SimpleHistoryDataChannelModel)a).IsDisplayDataType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadIntegerValue(object a)
        {
            return ((SimpleHistoryDataChannelModel)a).IntgerValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadInteger(object a)
        {
            return ((HistoryDataTableModel)a).Integer;
        }

        /// <summary>
        /// The only helper that writes to the model; ToChannelParams uses it to replace a zero
        /// Integer with 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteInteger(object a, int b)
        {
            ((HistoryDataTableModel)a).Integer = b;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadDecimal(object a)
        {
            return ((HistoryDataTableModel)a).Decimal;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadChannelId(object a)
        {
            return ((HistoryDataTableModel)a).ChannelId;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static NumericCharDataType ReadDisplayDataType(object a)
        {
            return ((SimpleHistoryDataChannelModel)a).DisplayDataType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadUseCalculate(object a)
        {
            return ((SimpleHistoryDataChannelModel)a).UseCalculate;
        }

        /// <summary>
        /// Delegates to ChannelParamMapper.CreateZoomDataCalc; the caller casts the result to
        /// DataCalc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveDataCalc(object a, object b)
        {
            return HistoryChannelMapping.ChannelParamMapper.CreateZoomDataCalc(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentProject()
        {
            // The static current project is the root of the data sample search in ToChannelParams.
            return FenviDor.Project.FsProjectService.CurrentProject;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadHmiConfigInfo(object a)
        {
            return ((FenviDor.Project.FsProject)a).HMIConfigInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDataSampleConfigInfo(object a)
        {
            return ((HMIConfigInfo)a).DataSampleConfigInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDataSampleInfos(object a)
        {
            return ((DataSampleConfigInfo)a).DataSampleInfos;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadPropertyInfo(object a)
        {
            return ((DataSampleInfo)a).PropertyInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadUseSerialAddress(object a)
        {
            return ((DataSamplePropertyInfo)a).UseSerialAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadNonSerialInfo(object a)
        {
            return ((DataSampleInfo)a).NonSerialInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Address.AddressType ReadAddressType(object a)
        {
            return ((DataSampleChannelNonSerialInfo)a).AddressType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveAlarmRange(object a, object b)
        {
            return HistoryChannelMapping.ChannelParamMapper.CreateAlarmRange(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadServices(object a)
        {
            return ((BuildContexts.BuildContext)a).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceContainer(object a)
        {
            // Returns GetHmiProjectBuilder(), which FetchLocalDevice then casts to
            // IReadonlyDeviceService.
            return ((DeviceHosting.StudioServiceContainer)a).GetHmiProjectBuilder();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchLocalDevice(object a)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)a).GetLocalDevice();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static HistoryDataTableTypes ReadHistoryDataTableType(object a)
        {
            return ((HistoryDataTableModel)a).HistoryDataTableType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToBaseString(int a, int b)
        {
            // With base 2, Convert.ToString gives binary digits without leading zeros; a negative
            // value gives its 32-digit two's complement form.
            return Convert.ToString(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object a)
        {
            return ((string)a).Length;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSubstring(object a, int b, int c)
        {
            // Substring throws ArgumentOutOfRangeException if the range leaves the string; callers
            // derive both arguments from the string's length.
            return ((string)a).Substring(b, c);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ParseUInt16Radix(object a, int b)
        {
            // Parses a binary digit string into a ushort; ToListItemInfo calls it with radix 2
            // only.
            return Convert.ToUInt16((string)a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadColumnWidth(object a)
        {
            return ((HistoryDataTableModel)a).ColumnWidth;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTextResourceSource(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetTextLibService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid ReadTitleTxtLibId(object a)
        {
            return ((HistoryDataTableModel)a).TitleTxtLibId;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LookupTStr(object a, Guid b)
        {
            return ((TextLibraries.TextLibrary2)a).GetTStr(b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadTitleKey(object a)
        {
            // Supplies the text library data passed to ResolveTitleTextId.
            return ((DeviceHosting.StudioServiceContainer)a).GetTextLibraryData();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadTitleIndex(object a)
        {
            // Supplies the language service instance passed to ResolveTitleTextId.
            return ((DeviceHosting.StudioServiceContainer)a).GetLanguageServiceInstance();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadFontColor(object a)
        {
            return ((HistoryDataTableModel)a).FontColor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadColorBits(object a)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)a).ColorBits;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildService()
        {
            return FenviDor.Build.BuildService.Instance;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuildServiceReady(object a)
        {
            // Returns UseBgrForCurrentModel(), which is passed to ToColorValue as its third
            // argument.
            return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object a, int b, bool c)
        {
            // FontColor is cast to string and converted by ColorHelper.ToColor with the device
            // color depth and the BGR choice.
            return Torvoto.Presentation.ColorHelper.ToColor((string)a, b, c);
        }

        /// <summary>
        /// Holds the data source id for the FirstOrDefault predicate in ToChannelParams.
        /// </summary>
        private sealed class DataSourceFilter
        {
            public Guid dataSourceId;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesDataSource(DataSampleInfo c)
            {
                return IsSameGuid(ReadSampleId(c), dataSourceId);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static Guid ReadSampleId(object a)
            {
                return ((DataSampleInfo)a).Id;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsSameGuid(Guid a, Guid b)
            {
                // Guid equality compares values, so separate instances carrying the same id match.
                return a == b;
            }
        }
    }
}
