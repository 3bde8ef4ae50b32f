/*
 * Per-channel history settings: channel id, data type and address string, a statistics switch with
 * min/max limits and result addresses, and a display calculation with gain and offset.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Components.Parts.HistoryDataPart {
    public interface ISimpleHistoryDataChannelModel {
        int ChannelId { get; }
        DataType DataType { get; }
        string ChannelAddress { get; }
        bool UseStatistics { get; }
        /// <summary>
        /// Each NumericCharValueType member here sits with a double constant and an address, one
        /// for each of its Constant and Variable choices.
        /// </summary>
        NumericCharValueType MinValueType { get; }
        NumericCharValueType MaxValueType { get; }
        double MinValueConstant { get; }
        IWritableAddress MinValueAddress { get; }
        double MaxValueConstant { get; }
        IWritableAddress MaxValueAddress { get; }
        /// <summary>
        /// MinAddress, MaxAddress and AvgAddress are separate from the min/max value limits above
        /// and belong to the statistics switch.
        /// </summary>
        IWritableAddress MinAddress { get; }
        IWritableAddress MaxAddress { get; }
        IWritableAddress AvgAddress { get; }
        bool UseCalculate { get; }
        NumericCharDataType DisplayDataType { get; }
        NumericCharValueType ZoomGainValueType { get; }
        double ZoomGainConstant { get; }
        IWritableAddress ZoomGainAddress { get; }
        NumericCharValueType ZoomOffsetValueType { get; }
        double ZoomOffsetConstant { get; }
        IWritableAddress ZoomOffsetAddress { get; }

    }
}
