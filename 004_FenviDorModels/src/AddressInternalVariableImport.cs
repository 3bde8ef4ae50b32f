/*
 * Carries one address's internal variable settings as plain auto-properties, with no validation,
 * defaults or behavior of its own. The min, max, gain, offset, proportion and dead zone values are
 * kept as strings, so any reader of this object must parse them. ReadWriteType and Conversion are
 * bare integers with no enum here.
 */
using System;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Models
{
	/// <summary>
	/// アドレスの内部情報取込クラス
	/// </summary>
	public class AddressInternalVariableImport
    {
        public Int32  TagId { get; set; }

        public AddressMonitorInternalType MonitorInternalTagType { get; set; }

        public String Name { get; set; }

        public AddressType AddressType { get; set; }

        public AddressInfoDto VariableAddress { get; set; }

        public DataType  DataType { get; set; }

        public Int32  DecimalPlace { get; set; }

        public Int32  IntergerPlace { get; set; }

        public Int32  StringLength { get; set; }

        public String  Encode { get; set; }

        public Boolean  IsPossibleHighLow { get; set; }

        public String  GroupName { get; set; }

        public Int32 ReadWriteType { get; set; }
        
        public String  Unit { get; set; }

        public Int32  Conversion { get; set; }

        public String MinValue { get; set; }

        public String MaxValue { get; set; }

        public String GainValue { get; set; }

        public String OffsetValue { get; set; }

        public String MinProportion { get; set; }

        public String MaxProportion { get; set; }

        public String  DeadZone { get; set; }
    }
}
