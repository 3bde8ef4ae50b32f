/*
 * Converts a history data table model into the packed structures the build output uses:
 * per-channel display and alarm settings, and per-column header items. GetListChRTMsg packs
 * alignment, leading-zero, colour and display-format options into bit flags. It fills integer and
 * decimal digit counts, and adds calculation and alarm-range blocks when they apply. GetListItmInf
 * packs the row type, channel code, empty-title bit and column width into one flag word. It also
 * resolves the title text and font colour brush through the build context's services.
 */
using System;
using System.Linq;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Project;
using BuildContexts;
using HistoryChannels.Mapping;
using LocalizationTables;
using TextLibrary;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace HistoryDataBuilding
{
    internal static class HistoryDataHelper
    {
        /// <summary>
        /// AlmMaxViewModel must be non-null because its display and calculation settings are read
        /// on every path, while AlmMinViewModel is only passed on to the channel mapper. The alarm
        /// block is appended last, so returning early for strings and bit addresses leaves bit 13
        /// clear and _alm unset.
        /// </summary>
        public static LstChnPrm GetListChRTMsg(this HistoryDataTableModel hm, FontAlignment fAlign/*对齐*/, bool isAllRed/*是否全变色*/
            , bool isPartRed/*部分变色*/, SimpleHistoryDataChannelModel AlmMaxViewModel/*最大*/, object AlmMinViewModel /*最小*/
            , bool isOrderDisPlayType, Guid addressId/*静态读取地址变量组id*/)
        {
            try
            {
                LstChnPrm info = new LstChnPrm();
                // Center adds no bits, so it is the default alignment in the low two bits; any
                // alignment outside these three throws.
                switch (fAlign)
                {
                    case FontAlignment.Left:
                        info._flag |= 1u;
                        break;
                    case FontAlignment.Center:
                        info._flag |= 0u;
                        break;
                    case FontAlignment.Right:
                        info._flag |= 2u;
                        break;
                    default:
                        throw new System.InvalidOperationException("对齐方式数据异常:" + fAlign.ToString());
                }

                if (hm.IsUseLeadZero)
                {
                    info._flag |= 16u;
                }

                // The colour and order bits apply only to strings, and part colouring takes
                // precedence when both colour options are set. Strings get no digit counts.
                if (hm.DataType == DataType.String)
                {
                    if (isPartRed)//部分变色
                    {
                        info._flag |= 32u;
                    }
                    else if (isAllRed)//全变色
                    {
                        info._flag |= 64u;
                    }

                    if (isOrderDisPlayType) info._flag |= 128u;
                }
                else if (AlmMaxViewModel.IsDisplayDataType)
                {
                    // With a display format such as hex or binary, the digit count comes from the
                    // format settings and _nDecs stays unset.
                    info._nInts = (uint)AlmMaxViewModel.IntgerValue;
                }
                else
                {
                    if (hm.DataType == DataType.Int16
                        || hm.DataType == DataType.Int32
                        || hm.DataType == DataType.Float
                        || hm.DataType == DataType.Double
                        || hm.DataType == DataType.Int64)
                    {
                        // Signed and floating types reserve one extra integer digit, so Integer 3
                        // gives _nInts 4.
                        info._nInts = (uint)(hm.Integer + 1);
                    }
                    else
                    {
                        if (hm.Integer == 0)
                        {
                            // For other types a zero digit count is raised to 1, and this also
                            // changes the model itself, so later readers of hm.Integer see 1.
                            hm.Integer = 1;
                        }
                        info._nInts = (uint)hm.Integer;
                    }

                    info._nDecs = (uint)hm.Decimal;
                }

                info._iChs = (uint)hm.ChannelId;

                if (AlmMaxViewModel.IsDisplayDataType)
                {
                    NumericCharPart.NumericCharDataType displayType = AlmMaxViewModel.DisplayDataType;
                    // Binary formats set value 2 in the field at bit 8, hex formats set 1. Any
                    // other display type leaves it 0.
                    if (displayType == NumericCharPart.NumericCharDataType.Binary16
                        || displayType == NumericCharPart.NumericCharDataType.Binary32)
                    {
                        BitHelper.SetBits(ref info._flag, 8, 3, 2);
                    }
                    else if (displayType == NumericCharPart.NumericCharDataType.Hex16
                        || displayType == NumericCharPart.NumericCharDataType.Hex32)
                    {
                        BitHelper.SetBits(ref info._flag, 8, 3, 1);
                    }
                }

                // Bit 11 tells the consumer that a _calc block is present.
                if (AlmMaxViewModel.UseCalculate)
                {
                    BitHelper.SetBitOn(ref info._flag, 11);
                    info._calc = ChannelMapper.MapDataCalc(AlmMaxViewModel, AlmMinViewModel);
                }

                bool isBitAddress = false;
                // The sample configuration is looked up by id in the current project. When there
                // is no match, or the entry uses serial addresses, the address counts as not a bit
                // address, so the alarm range is still written.
                DataSampleInfo ds = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(p => p.Id == addressId);
                if (ds != null && !ds.PropertyInfo.UseSerialAddress)
                {
                    isBitAddress = ds.NonSerialInfo.AddressType == AddressType.Bit;
                }

                if (hm.DataType == DataType.String || isBitAddress)
                {
                    return info;
                }

                BitHelper.SetBitOn(ref info._flag, 13);
                info._alm = ChannelMapper.MapAlarmRange(AlmMaxViewModel, AlmMinViewModel);

                return info;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region 历史数据表格界面元素

        /// <summary>
        /// isTitle chooses whether the text comes from the title description collection or from the
        /// stored text library id. When isEmptTitle is false, bit 8 is set.
        /// </summary>
        public static ListItmInf GetListItmInf(this HistoryDataTableModel hm, bool isTitle, IBuildContext mruWizardService
            , bool isEmptTitle = true)
        { 
            ListItmInf listItmInf = new ListItmInf();
            ILocalDevice device = mruWizardService.Services.HmiProjectService().GetLocalDevice();
            // Row-type codes go into the low bits and are ORed with the channel code below. Date
            // uses 1, Time 2, RowNo 0, Series 15, and Channel adds nothing.
            switch (hm.HistoryDataTableType)
            {
                case HistoryDataTableTypes.Series:
                    listItmInf._flag |= 15u;
                    break;
                case HistoryDataTableTypes.RowNo:
                    listItmInf._flag |= 0u;
                    break;
                case HistoryDataTableTypes.Date:
                    listItmInf._flag |= 1u;
                    break;
                case HistoryDataTableTypes.Time:
                    listItmInf._flag |= 2u;
                    break;
                case HistoryDataTableTypes.Channel:
                    break;
                default:
                    throw new System.InvalidOperationException("显示项目列别异常:" + hm.HistoryDataTableType.ToString());

            }

            // The channel code is ChannelId plus 100, and 0 means no channel. If the code fits in
            // 8 bits it is ORed straight in: ChannelId 5 gives 105. Otherwise the low 8 bits go to
            // the bottom of the flag and the remaining high bits go to bits 24 and up. For
            // example, ChannelId 200 gives 300, binary 100101100, so the low part is 44 and the
            // high part is 1.
            if (hm.ChannelId != 0)
            {
                string title = Convert.ToString(hm.ChannelId + 100, 2);
                if (title.Length > 8)
                {
                    string high = title.Substring(0, title.Length - 8);
                    string low = title.Substring(title.Length - 8, 8);
                    listItmInf._flag |= Convert.ToUInt16(low, 2);
                    BitHelper.SetBits(ref listItmInf._flag, 24, 8, Convert.ToUInt16(high, 2));
                }
                else
                {
                    listItmInf._flag |= (uint)(hm.ChannelId + 100);
                }
            }
            else
            {
                listItmInf._flag |= 0u;
            }

            if (!isEmptTitle)
            {
                BitHelper.SetBitOn(ref listItmInf._flag, 8);
            }

            // The column width shares the word with the other fields, at bit 16, after the channel
            // and empty-title bits.
            BitHelper.SetBits(ref listItmInf._flag, 16, 8, hm.ColumnWidth);
            listItmInf._str = isTitle
                ? mruWizardService.Services.TextLibraryService().GetTStr(LocalizationTableBuilder.ToTextLibItem(hm.TitleDescribeCollection,
                    mruWizardService.Services.TextLibraryContext(), mruWizardService.Services.LanguageService()))
                : mruWizardService.Services.TextLibraryService().GetTStr(hm.TitleTxtLibId);
            // The background and pattern both use the font colour, converted for the device's
            // colour depth and the current model's BGR or RGB byte order.
            listItmInf._brh = new TBrush()
            {
                _flag = 1,
                _bk = ColorHelper.ToColor(hm.FontColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _pat = ColorHelper.ToColor(hm.FontColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
            };

            return listItmInf;
        }
        

        #endregion
    }
}
