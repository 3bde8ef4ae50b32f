/*
 * Converts history-data channel models from the HMI project into build-time records: a statistics
 * offset table, per-channel statistics addresses, a gain/offset calculation and an alarm range
 * with coloured brushes. Each mapper is an extension method on object that casts its input to the
 * expected model type and its context to IBuildContext, so a wrong type fails with an
 * InvalidCastException. Address and numeric values are resolved through the same five services
 * taken from the build context. MapStatChannelOffsets calls MapStatChannelParam once per simple
 * channel.
 */
using AddressCompiler;
using BuildContexts;
using ConversionHost;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using NumericCharDataType = FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType;

namespace HistoryChannels.Mapping
{
    internal static class ChannelMapper
    {
        public static StatChnPrmOffsTab MapStatChannelOffsets(this object obj, object context)
        {
            var o = (HistoryDataChannelDisplayModel)obj;
            var stats = new StatChnPrmOffsTab();
            // Entries are appended in the model's channel order, so position in References matches
            // position in SimpleHistoryDataChannels.
            foreach (var ch in o.SimpleHistoryDataChannels)
            {
                stats.References.Add(MapStatChannelParam(ch, context));
            }
            return stats;
        }

        public static StatChnPrm MapStatChannelParam(this object obj, object context)
        {
            var o = (SimpleHistoryDataChannelModel)obj;
            // The channel id is always written, even when statistics are off.
            var value = new StatChnPrm() { _iCh = (uint)o.ChannelId };
            // With statistics off, _min, _avg and _max keep the defaults given by the StatChnPrm
            // constructor.
            if (o.UseStatistics)
            {
                var services = ((IBuildContext)context).Services;
                value._min = RegisterCompiler.BuildAddressValue(o.MinAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                value._avg = RegisterCompiler.BuildAddressValue(o.AvgAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                value._max = RegisterCompiler.BuildAddressValue(o.MaxAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }
            return value;
        }

        public static DataCalc MapDataCalc(this object obj, object context)
        {
            var o = (SimpleHistoryDataChannelModel)obj;
            var services = ((IBuildContext)context).Services;
            // The record always has _flag set to 1, whatever the model holds.
            var value = new DataCalc() { _flag = 1 };
            // Slot 0 holds the gain and slot 1 the offset, both converted as Double whether they
            // come from a constant or from an address, as chosen by the value type.
            value._prm[0] = NumericCharBuilder.ConvertNumericCharVar(o.ZoomGainValueType, NumericCharDataType.Double, o.ZoomGainConstant, o.ZoomGainAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            value._prm[1] = NumericCharBuilder.ConvertNumericCharVar(o.ZoomOffsetValueType, NumericCharDataType.Double, o.ZoomOffsetConstant, o.ZoomOffsetAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            return value;
        }

        public static AlarmRange MapAlarmRange(this object obj, object context)
        {
            var o = (SimpleHistoryDataChannelModel)obj;
            var services = ((IBuildContext)context).Services;
            var value = new AlarmRange();
            // Bits 0 and 1 are cleared explicitly, and bits 2 and 3 are set only for the limits
            // that are enabled. For example, with only the upper limit on, bits 0 to 2 are off and
            // bit 3 is on.
            BitHelper.SetBitOff(ref value._flag, 0);
            BitHelper.SetBitOff(ref value._flag, 1);

            if (o.IsLowerLowerLimit)
            {
                BitHelper.SetBitOn(ref value._flag, 2);
            }

            if (o.IsExceedUpperLimit)
            {
                BitHelper.SetBitOn(ref value._flag, 3);
            }

            // Bool channels get no bounds, so _lower and _upper keep their defaults. Every other
            // data type converts both bounds using the channel's own DataType.
            if (o.DataType != DataType.Bool)
            {
                value._lower = NumericCharBuilder.ConvertDataTypeVar(o.MinValueType, o.DataType, o.MinValueConstant, o.MinValueAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                value._upper = NumericCharBuilder.ConvertDataTypeVar(o.MaxValueType, o.DataType, o.MaxValueConstant, o.MaxValueAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }

            // The local device's colour depth and the model's BGR setting decide how each limit
            // colour is encoded.
            var device = services.HmiProjectService().GetLocalDevice();
            if (o.IsLowerLowerLimit)
            {
                // Background and pattern are set to the same converted colour. When the limit is
                // disabled, its brush stays at the default set by the AlarmRange constructor.
                value._lowBrh = new TBrush()
                {
                    _flag = 1,
                    _bk = ColorHelper.ToColor(o.LowerLimitColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(o.LowerLimitColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                };
            }

            if (o.IsExceedUpperLimit)
            {
                value._upBrh = new TBrush()
                {
                    _flag = 1,
                    _bk = ColorHelper.ToColor(o.UpperLimitColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(o.UpperLimitColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                };
            }
            return value;
        }
    }
}
