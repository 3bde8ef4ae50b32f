/*
 * Defines the serialized forms of switch actions: an abstract base contract and concrete contracts
 * for bit functions, data transfers, function keys and formula transfers. Each concrete contract
 * carries its own settings as flat data members. The base's KnownType list lets
 * DataContractSerializer write and read these subclasses wherever the base type is declared. A
 * subclass missing from that list cannot round-trip through a base-typed member. No conversion
 * logic lives here; every type holds plain state.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Carries a contract name but no data members, so it serializes as an element with no content.
    /// </summary>
    [DataContract(Name = "SwitchActionList",
                        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchActionListDto
    {
    }

    /// <summary>
    /// Each KnownType entry registers one concrete contract. A new subclass must be added here, or
    /// deserializing it through a base-typed member fails unless known types are supplied another
    /// way.
    /// </summary>
    [DataContract(Name = "SwitchActionListItemBase",
                        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    [KnownType(typeof(SwitchFormulaTransferInfoDto))]
    [KnownType(typeof(SwitchDataTransferInfoDto))]
    [KnownType(typeof(SwitchBitFuncInfoDto))]
    [KnownType(typeof(SwitchFKeyFuncInfoDto))]
    [KnownType(typeof(SwitchWindowFuncInfoDto))]
    [KnownType(typeof(SwitchWordFuncInfoDto))]
    public abstract class SwitchActionListItemBaseDto
    {
        /// <summary>
        /// DataContractSerializer creates instances without running constructors, so this empty
        /// constructor only matters for subclasses built in code.
        /// </summary>
        protected SwitchActionListItemBaseDto()
        {
        }
    }

    /// <summary>
    /// Action, Content and ShortContent recur in each subclass here but are declared separately, so
    /// each is a distinct data member of its own contract.
    /// </summary>
    [DataContract(Name = "SwitchBitFuncInfo",
                        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchBitFuncInfoDto : SwitchActionListItemBaseDto
    {
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(Name = "FuncType", EmitDefaultValue = false)]
        public SwitchBitFuncTypeDto FuncType { get; set; }

        /// <summary>
        /// A PulseWidth of 0 is not written and reads back as 0.
        /// </summary>
        [DataMember(Name = "PulseWidth", EmitDefaultValue = false)]
        public double PulseWidth { get; set; }

        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public AddressInfoDto Address { get; set; }

        [DataMember(Name = "ShortContent", EmitDefaultValue = false)]
        public string ShortContent { get; set; }
    }

    [DataContract(Name = "SwitchDataTransferInfo",
        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchDataTransferInfoDto : SwitchActionListItemBaseDto
    {
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(Name = "SwitchDataTransferDataType", EmitDefaultValue = false)]
        public SwitchDataTransferDataTypeDto SwitchDataTransferDataType { get; set; }

        /// <summary>
        /// Both RegisterCountVariableWord and RegisterCountConstant are stored independently of
        /// this type value; nothing here clears the one that does not apply.
        /// </summary>
        [DataMember(Name = "SwitchDataTransferRegisterCountType", EmitDefaultValue = false)]
        public SwitchDataTransferRegisterCountTypeDto SwitchDataTransferRegisterCountType { get; set; }

        [DataMember(Name = "RegisterCountVariableWord", EmitDefaultValue = false)]
        public AddressInfoDto RegisterCountVariableWord { get; set; }

        [DataMember(Name = "RegisterCountConstant", EmitDefaultValue = false)]
        public double RegisterCountConstant { get; set; }

        /// <summary>
        /// Source and aim each keep separate word and bit addresses. All four are independent, and
        /// a null one is simply omitted from the output.
        /// </summary>
        [DataMember(Name = "SourceAddressWord", EmitDefaultValue = false)]
        public AddressInfoDto SourceAddressWord { get; set; }

        [DataMember(Name = "SourceAddressBit", EmitDefaultValue = false)]
        public AddressInfoDto SourceAddressBit { get; set; }

        [DataMember(Name = "AimAddressWord", EmitDefaultValue = false)]
        public AddressInfoDto AimAddressWord { get; set; }

        [DataMember(Name = "AimAddressBit", EmitDefaultValue = false)]
        public AddressInfoDto AimAddressBit { get; set; }

        [DataMember(Name = "ShortContent", EmitDefaultValue = false)]
        public string ShortContent { get; set; }

        /// <summary>
        /// Members without an Order are written first, alphabetically; then the Order 1 members
        /// IsTransferByTwoWay and Version, alphabetically; then the Order 2 members.
        /// </summary>
        [DataMember(Name = "IsTransferByTwoWay", EmitDefaultValue = false, Order = 1)]
        public bool IsTransferByTwoWay { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// Data lacking the Order 2 members reads back with false here and the enum default for
        /// TransportDataType.
        /// </summary>
        [DataMember(Name = "IsUseTransportDatatype", EmitDefaultValue = false, Order = 2)]
        public bool IsUseTransportDatatype { get; set; }

        /// <summary>
        /// The serialized name TransferDataTypeDto differs from the property name. The property can
        /// be renamed without affecting stored data, but changing the Name string cannot.
        /// </summary>
        [DataMember(Name = "TransferDataTypeDto", EmitDefaultValue = false, Order = 2)]
        public TransferDataTypeDto TransportDataType { get; set; }

    }

    /// <summary>
    /// Many mode-specific settings are stored side by side, and none is cleared based on another,
    /// so unrelated settings keep whatever values they were given.
    /// </summary>
    [DataContract(Name = "SwitchFKeyFuncInfo",
        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchFKeyFuncInfoDto : SwitchActionListItemBaseDto
    {
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        [DataMember(Name = "Function", EmitDefaultValue = false)]
        public SwitchFunctionTypeDto Function { get; set; }

        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(Name = "KeyboardFuncType", EmitDefaultValue = false)]
        public SwitchKeyboardFuncTypeDto KeyboardFuncType { get; set; }

        [DataMember(Name = "Key", EmitDefaultValue = false)]
        public String Key { get; set; }

        [DataMember(Name = "CursorDirection", EmitDefaultValue = false)]
        public SwitchCursorDirectionDto CursorDirection { get; set; }

        [DataMember(Name = "TextSelectionType", EmitDefaultValue = false)]
        public SwitchTextSelectionTypeDto TextSelectionType { get; set; }

        [DataMember(Name = "TextManipulationType", EmitDefaultValue = false)]
        public SwitchTextManipulationTypeDto TextManipulationType { get; set; }

        [DataMember(Name = "MapKeyboardFunction", EmitDefaultValue = false)]
        public SwitchMapKeyboardFunctionDto MapKeyboardFunction { get; set; }

        /// <summary>
        /// A Guid.Empty MacroSetting is omitted on write and reads back as Guid.Empty.
        /// </summary>
        [DataMember(Name = "MacroSetting", EmitDefaultValue = false)]
        public Guid MacroSetting { get; set; }

        /// <summary>
        /// DisplayGroupBegin and DisplayGroupEnd are stored independently; nothing here checks that
        /// Begin does not exceed End.
        /// </summary>
        [DataMember(Name = "DisplayGroupBegin", EmitDefaultValue = false)]
        public int DisplayGroupBegin { get; set; }

        [DataMember(Name = "DisplayGroupEnd", EmitDefaultValue = false)]
        public int DisplayGroupEnd { get; set; }

        [DataMember(Name = "SwitchFKeySystemType", EmitDefaultValue = false)]
        public SwitchFKeySystemTypeDto SwitchFKeySystemType { get; set; }

        [DataMember(Name = "ImportExportType", EmitDefaultValue = false)]
        public SwitchImportExportTypeDto ImportExportType { get; set; }

        [DataMember(Name = "ExtendedMemoryType", EmitDefaultValue = false)]
        public SwitchExtendedMemoryTypeDto ExtendedMemoryType { get; set; }

        [DataMember(Name = "PrintColorType", EmitDefaultValue = false)]
        public SwitchPrintColorTypeDto PrintColorType { get; set; }

        [DataMember(Name = "PrintScaling", EmitDefaultValue = false)]
        public double PrintScaling { get; set; }

        [DataMember(Name = "PrintPositionType", EmitDefaultValue = false)]
        public SwitchPrintPositionTypeDto PrintPositionType { get; set; }

        [DataMember(Name = "PrintOrientation", EmitDefaultValue = false)]
        public SwitchPrintOrientationDto PrintOrientation { get; set; }

        /// <summary>
        /// Each print flag is omitted when false, so only enabled options appear in the serialized
        /// element.
        /// </summary>
        [DataMember(Name = "AutoPaperFeedIsEnabled", EmitDefaultValue = false)]
        public bool AutoPaperFeedIsEnabled { get; set; }

        [DataMember(Name = "TextPrintIsEnabled", EmitDefaultValue = false)]
        public bool TextPrintIsEnabled { get; set; }

        [DataMember(Name = "WatchHandPrintIsEnabled", EmitDefaultValue = false)]
        public bool WatchHandPrintIsEnabled { get; set; }

        [DataMember(Name = "TrendChartPrintIsEnabled", EmitDefaultValue = false)]
        public bool TrendChartPrintIsEnabled { get; set; }

        [DataMember(Name = "BitmapPrintIsEnabled", EmitDefaultValue = false)]
        public bool BitmapPrintIsEnabled { get; set; }

        [DataMember(Name = "VectorPrintIsEnabled", EmitDefaultValue = false)]
        public bool VectorPrintIsEnabled { get; set; }

        [DataMember(Name = "BgColorPrintIsEnabled", EmitDefaultValue = false)]
        public bool BgColorPrintIsEnabled { get; set; }

        [DataMember(Name = "ShortContent", EmitDefaultValue = false)]
        public string ShortContent { get; set; }

        [DataMember(Name = "SpecifiedFileType", EmitDefaultValue = false)]
        public SwitchSpecifiedFileTypeDto SpecifiedFileType { get; set; }

        [DataMember(Name = "SpecifiedFileName", EmitDefaultValue = false)]
        public string SpecifiedFileName { get; set; }
    }

    /// <summary>
    /// Formula-side locations are stored as Guids, while PLC-side ones are AddressInfoDto values.
    /// </summary>
    [DataContract(Name = "SwitchFormulaTransferInfo",
        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchFormulaTransferInfoDto : SwitchActionListItemBaseDto
    {
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        [DataMember(Name = "FormulaTransfer", EmitDefaultValue = false)]
        public SwitchFormulaTransferTypeDto FormulaTransfer { get; set; }

        [DataMember(Name = "FormulaSourceAddress", EmitDefaultValue = false)]
        public Guid FormulaSourceAddress { get; set; }

        [DataMember(Name = "PLCAddress", EmitDefaultValue = false)]
        public AddressInfoDto PLCAddress { get; set; }

        [DataMember(Name = "PLCSourceAddress", EmitDefaultValue = false)]
        public AddressInfoDto PLCSourceAddress { get; set; }

        [DataMember(Name = "FormulaAddress", EmitDefaultValue = false)]
        public Guid FormulaAddress { get; set; }

        /// <summary>
        /// NoticeAddress is stored whatever this flag holds; a false flag does not clear it here.
        /// </summary>
        [DataMember(Name = "IsNoticeAddress", EmitDefaultValue = false)]
        public bool IsNoticeAddress { get; set; }

        [DataMember(Name = "NoticeAddress", EmitDefaultValue = false)]
        public AddressInfoDto NoticeAddress { get; set; }

        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(Name = "ShortContent", EmitDefaultValue = false)]
        public string ShortContent { get; set; }

    }
}
