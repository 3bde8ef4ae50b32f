/*
 * Holds one row of alert-and-event data entirely as text. Every property is an auto-implemented
 * string with a public getter and setter, so the type does no parsing, conversion or validation of
 * its own. Because the class is internal, only code in the same assembly can create or fill it,
 * and any flag, number or address stored here must be converted by whoever reads it.
 */
namespace FenviDor.HMI.ImportExport
{
    /// <summary>
    /// csv文件里的一行数据记录是对应的都是该类
    /// </summary>
    internal class SimpleAlertAndEventItem
    {
        #region public properties

        /// <summary>
        /// Like every property here, Sn is null on a new instance until it is assigned, so readers
        /// must handle null as well as empty text.
        /// </summary>
        public string Sn { get; set; }
        public string GroupSerialId { get; set; }
        public string UrgencyLevelType { get; set; }
        public string LanguageTextA { get; set; }
        public string LanguageTextB { get; set; }
        public string ConditionMode { get; set; }
        /// <summary>
        /// The Condition-prefixed properties form one address group; its PLC identifier is kept
        /// apart from them, in ConditionPlcId further down.
        /// </summary>
        public string ConditionDeviceAlias { get; set; }
        public string ConditionRegName { get; set; }
        public string ConditionRegisterTypes { get; set; }
        public string ConditionStationNo { get; set; }
        public string ConditionIsUseStationNoIndex { get; set; }
        public string ConditionMainAddress { get; set; }
        public string ConditionSubAddress { get; set; }
        public string ConditionBlockAddress { get; set; }
        public string ConditionDataType { get; set; }
        public string ConditionSpeed { get; set; }
        public string ConditionUseWordAsBit { get; set; }
        public string BitConditionOn { get; set; }
        public string ConditionIsUseIndexAddress { get; set; }
        public string IndexAddressOffset { get; set; }
        /// <summary>
        /// There are two operator/value pairs, A and B, each with its own UseVar text, and
        /// WordConditionRelationship sits between them as plain text.
        /// </summary>
        public string OperatorA { get; set; }
        public string ValueA { get; set; }
        public string ValueAUseVar { get; set; }
        public string WordConditionRelationship { get; set; }
        public string OperatorB { get; set; }
        public string ValueB { get; set; }
        public string ValueBUseVar { get; set; }
        public string IsBuzzer { get; set; }
        public string IsOverTime { get; set; }
        public string Duration { get; set; }
        /// <summary>
        /// The StationAddress, IndexAddress, VariableA and VariableB groups share a similar but not
        /// identical set of fields: only the station and index groups carry a DataType.
        /// </summary>
        public string StationAddressDeviceAlias { get; set; }
        public string StationAddressRegName { get; set; }
        public string StationAddressRegisterTypes { get; set; }
        public string StationAddressStationNo { get; set; }
        public string StationAddressMainAddress { get; set; }
        public string StationAddressBlockAddress { get; set; }
        public string StationAddressDataType { get; set; }
        public string IndexAddressDeviceAlias { get; set; }
        public string IndexAddressRegName { get; set; }
        public string IndexAddressRegisterTypes { get; set; }
        public string IndexAddressStationNo { get; set; }
        public string IndexAddressMainAddress { get; set; }
        public string IndexAddressBlockAddress { get; set; }
        public string IndexAddressDataType { get; set; }
        public string VariableADeviceAlias { get; set; }
        public string VariableARegName { get; set; }
        public string VariableAddressRegisterTypes { get; set; }
        public string VariableAStationNo { get; set; }
        public string VariableAMainAddress { get; set; }
        public string VariableABlockAddress { get; set; }

        public string VariableBDeviceAlias { get; set; }
        public string VariableBRegName { get; set; }
        /// <summary>
        /// Property names are used exactly as spelled, so any code that maps columns to properties
        /// by name must match this spelling.
        /// </summary>
        public string VariableBddressRegisterTypes { get; set; }
        public string VariableBStationNo { get; set; }
        public string VariableBMainAddress { get; set; }
        public string VariableBBlockAddress { get; set; }

        /// <summary>
        /// The PLC identifier for each address group is collected in this block rather than placed
        /// beside its group.
        /// </summary>
        public string ConditionPlcId { get; set; }
        public string StationAddressPlcId { get; set; }
        public string IndexAddressPlcId { get; set; }
        public string VariableAPlcId { get; set; }
        public string VariableBPlcId { get; set; }
        public string ConditionAddressWidth { get; set; }
        /// <summary>
        /// Version is just another text column; nothing in this class compares or checks it.
        /// </summary>
        public string Version { get; set; }

        #endregion public properties
    }
}
