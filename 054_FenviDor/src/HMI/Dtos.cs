/*
 * Declares data contracts for settings and model items: sample channels, e-mail and OPC UA
 * settings, MQTT monitor points, recipe groups, PLC addresses and Ethernet connection lists. Apart
 * from one factory method, the types hold no logic, and their serialized shape comes from the
 * DataContract and DataMember names rather than the class names. The types nest into each other:
 * AddressDto holds an AddressRawDto, which again holds AddressDto instances for station and index
 * addresses. The e-mail and Ethernet contracts carry lists of child contracts. Every member sets
 * EmitDefaultValue to false, and Order values move some members after the unordered ones.
 */
namespace FenviDor.Hmi
{
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// The data contract serializers write members in a fixed order: base type members first, then
    /// members without Order in alphabetical order, then members in rising Order. Here that gives
    /// Address, ChannelType, Comment, OccupiedWordCount, WordCount and then Version, and reading
    /// expects elements in that same sequence.
    /// </summary>
    [DataContract(Name = "DataSampleChannelNonSerialItem", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class DataSampleChannelNonSerialItemDto
    {
        /// <summary>
        /// With EmitDefaultValue false, a null Address writes no element at all, and a document
        /// without this element reads back as null.
        /// </summary>
        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.AddressInfoDto Address { get; set; }

        [DataMember(Name = "ChannelType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataTypeDto ChannelType { get; set; }

        [DataMember(Name = "WordCount", EmitDefaultValue = false)]
        public int WordCount { get; set; }

        [DataMember(Name = "OccupiedWordCount", EmitDefaultValue = false)]
        public int OccupiedWordCount { get; set; }

        [DataMember(Name = "Comment", EmitDefaultValue = false)]
        public string Comment { get; set; }

        /// <summary>
        /// Order = 1 places Version after all unordered members. A zero Version is not written, so
        /// a document that lacks the element reads back as version 0.
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }
    }
}
namespace FenviDor.Hmi
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// Members declared by XmlFileModelBaseDto come before these in the serialized form. The
    /// contract name EmailConfigInfo, not the class name, must match the element in stored
    /// documents.
    /// </summary>
    [DataContract(Name = "EmailConfigInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class EmailConfigInfoDto : FenviDor.Model.XmlFileModelBaseDto
    {
        /// <summary>
        /// A false UseEmail is left out of the output, so a document with no UseEmail element reads
        /// as false.
        /// </summary>
        [DataMember(Name = "UseEmail", EmitDefaultValue = false)]
        public bool UseEmail { get; set; }

        [DataMember(Name = "Server", EmitDefaultValue = false)]
        public string Server { get; set; }

        [DataMember(Name = "Port", EmitDefaultValue = false)]
        public int Port { get; set; }

        [DataMember(Name = "Account", EmitDefaultValue = false)]
        public string Account { get; set; }

        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "UseServerVerification", EmitDefaultValue = false)]
        public bool UseServerVerification { get; set; }

        [DataMember(Name = "ServerVerificationType", EmitDefaultValue = false)]
        public ServerVerificationTypeDto ServerVerificationType { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "SenderMail", EmitDefaultValue = false)]
        public string SenderMail { get; set; }

        [DataMember(Name = "IsOutput", EmitDefaultValue = false)]
        public bool IsOutput { get; set; }

        [DataMember(Name = "SendStatus", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.AddressInfoDto SendStatus { get; set; }

        [DataMember(Name = "ReturnStatus", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.AddressInfoDto ReturnStatus { get; set; }

        /// <summary>
        /// Each ReceiverItemDto in this list is written as a nested ReceiverItem element. A null
        /// list writes nothing and reads back as null, while an empty list is still written as an
        /// empty element, so callers must handle both states.
        /// </summary>
        [DataMember(Name = "ReceiverItems", EmitDefaultValue = false)]
        public List<ReceiverItemDto> ReceiverItems { get; set; }

        /// <summary>
        /// CurrentReceiverGroup and Version share Order 1, so they follow all unordered members and
        /// are sorted alphabetically between themselves: CurrentReceiverGroup first, then Version.
        /// </summary>
        [DataMember(Name = "CurrentReceiverGroup", Order = 1, EmitDefaultValue = false)]
        public int CurrentReceiverGroup { get; set; }

        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }
    }
}
namespace FenviDor.Hmi
{
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// Declares no members of its own, so only the members inherited from GraphicsDashStyleBaseDto
    /// are serialized, under the contract name GraphicsDashStyleInfo.
    /// </summary>
    [DataContract(Name = "GraphicsDashStyleInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class ExtendedGraphicsDashStyleDto : FenviDor.Components.Graphicses.GraphicsDashStyleBaseDto
    {
    }
}
namespace FenviDor.Hmi
{
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// The contract name repeats the class name including its Dto suffix, so renaming the class is
    /// harmless but changing this Name breaks reading existing documents.
    /// </summary>
    [DataContract(Name = "MqttAddressMonitorPointInfoDto", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class MqttAddressMonitorPointInfoDto
    {
        [DataMember(Name = "TagId", EmitDefaultValue = false)]
        public string TagId { get; set; }

        [DataMember(Name = "MonitorInternalTagTypeDto", EmitDefaultValue = false)]
        public AddressMonitorInternalTypeDto MonitorInternalTagTypeDto { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "AddressType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.AddressTypeDto AddressType { get; set; }

        [DataMember(Name = "VariableAddress", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.AddressInfoDto VariableAddress { get; set; }

        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataTypeDto DataType { get; set; }

        [DataMember(Name = "DecimalPlace", EmitDefaultValue = false)]
        public int DecimalPlace { get; set; }

        [DataMember(Name = "IntergerPlace", EmitDefaultValue = false)]
        public int IntergerPlace { get; set; }

        [DataMember(Name = "StringLength", EmitDefaultValue = false)]
        public int StringLength { get; set; }

        [DataMember(Name = "Encoding", EmitDefaultValue = false)]
        public string Encoding { get; set; }

        [DataMember(Name = "ReadWriteType", EmitDefaultValue = false)]
        public int ReadWriteType { get; set; }

        [DataMember(Name = "Unit", EmitDefaultValue = false)]
        public string Unit { get; set; }

        [DataMember(Name = "Conversion", EmitDefaultValue = false)]
        public int Conversion { get; set; }

        /// <summary>
        /// The limits, proportions, gain and offset are kept as strings, so this contract does no
        /// numeric parsing or range checking. Only a null string is left out, and an empty string
        /// is still written.
        /// </summary>
        [DataMember(Name = "MinValue", EmitDefaultValue = false)]
        public string MinValue { get; set; }

        [DataMember(Name = "MaxValue", EmitDefaultValue = false)]
        public string MaxValue { get; set; }

        [DataMember(Name = "MinProportion", EmitDefaultValue = false)]
        public string MinProportion { get; set; }

        [DataMember(Name = "MaxProportion", EmitDefaultValue = false)]
        public string MaxProportion { get; set; }

        [DataMember(Name = "GainValue", EmitDefaultValue = false)]
        public string GainValue { get; set; }

        [DataMember(Name = "OffsetValue", EmitDefaultValue = false)]
        public string OffsetValue { get; set; }

        /// <summary>
        /// A DeadZone of 0m is left out when writing, so a missing element and a zero dead zone
        /// cannot be told apart after reading.
        /// </summary>
        [DataMember(Name = "DeadZone", EmitDefaultValue = false)]
        public decimal DeadZone { get; set; }

        [DataMember(Name = "GroupName", EmitDefaultValue = false)]
        public string GroupName { get; set; }
    }
}
namespace FenviDor.Hmi
{
    using FenviDor.Model;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Torvoto.Annotations;

    /// <summary>
    /// OPC UA server settings. They sit on top of XmlFileModelBaseDto, whose members come first in
    /// serialized form.
    /// </summary>
    [DataContract(Name = "OPCUAConfigInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class OPCUAConfigInfoDto : FenviDor.Model.XmlFileModelBaseDto
    {
        [DataMember(Name = "UseOPCUA", EmitDefaultValue = false)]
        public bool UseOPCUA { get; set; }

        /// <summary>
        /// Guid.Empty equals the default of Guid, so an unset ServerId is omitted and reads back as
        /// Guid.Empty.
        /// </summary>
        [DataMember(Name = "ServerId", EmitDefaultValue = false)]
        public System.Guid ServerId { get; set; }

        [DataMember(Name = "NetServiceName", EmitDefaultValue = false)]
        public string NetServiceName { get; set; }

        [DataMember(Name = "StandardName", EmitDefaultValue = false)]
        public string StandardName { get; set; }

        [DataMember(Name = "Desciption", EmitDefaultValue = false)]
        public string Desciption { get; set; }

        [DataMember(Name = "ServerUrl", EmitDefaultValue = false)]
        public string ServerUrl { get; set; }

        [DataMember(Name = "ServerName", EmitDefaultValue = false)]
        public string ServerName { get; set; }

        [DataMember(Name = "ServerPort", EmitDefaultValue = false)]
        public int ServerPort { get; set; }

        [DataMember(Name = "EnableUser", EmitDefaultValue = false)]
        public bool EnableUser { get; set; }

        [DataMember(Name = "Username", EmitDefaultValue = false)]
        public string Username { get; set; }

        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }

        /// <summary>
        /// Always returns a freshly constructed instance: flags false, port 0, strings null and
        /// ServerId Guid.Empty. Because every own member equals its default, serializing the result
        /// writes none of this type's own members.
        /// </summary>
        [NotNull()]
        public static OPCUAConfigInfoDto Default()
        {
            // Every call returns a new object, so callers may change the result without affecting
            // other users of Default.
            return new OPCUAConfigInfoDto();
        }
    }
}
namespace FenviDor.Hmi
{
    using System.Collections.Generic;
    using System.Text;
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// Has no data members, so an instance serializes as an empty ReceiverItemCollection element.
    /// The list actually used is EmailConfigInfoDto.ReceiverItems.
    /// </summary>
    [DataContract(Name = "ReceiverItemCollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class ReceiverItemCollectionDto
    {
    }
}
namespace FenviDor.Hmi
{
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// One entry in the receiver list. A GroupSerialId of 0 and an IsUse of false are both omitted
    /// when writing and come back as the same defaults.
    /// </summary>
    [DataContract(Name = "ReceiverItem", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class ReceiverItemDto
    {
        [DataMember(Name = "GroupSerialId", EmitDefaultValue = false)]
        public int GroupSerialId { get; set; }

        [DataMember(Name = "IsUse", EmitDefaultValue = false)]
        public bool IsUse { get; set; }

        [DataMember(Name = "ReceiverMail", EmitDefaultValue = false)]
        public string ReceiverMail { get; set; }
    }
}
namespace FenviDor.Hmi.Formula
{
    using System.Runtime.Serialization;
    using FenviDor.Components.Common;
    using FenviDor.Model;

    /// <summary>
    /// A recipe group column's format and limits. MinLimit and MaxLimit reference VariableDto
    /// values while InputMinValue and InputMaxValue hold strings, and this contract does not tie
    /// either pair to IsNumericalLimit.
    /// </summary>
    [DataContract(Name = "ReciptGroupDataInfoDto", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class ReciptGroupDataInfoDto
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public System.Guid Id { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "SerialNumber", EmitDefaultValue = false)]
        public int SerialNumber { get; set; }

        [DataMember(Name = "IntergerPlace", EmitDefaultValue = false)]
        public int IntergerPlace { get; set; }

        [DataMember(Name = "DecimalPlace", EmitDefaultValue = false)]
        public int DecimalPlace { get; set; }

        [DataMember(Name = "IsLeadZero", EmitDefaultValue = false)]
        public bool IsLeadZero { get; set; }

        /// <summary>
        /// A null limit variable is omitted, so readers must expect null when the document has no
        /// MinLimit or MaxLimit element.
        /// </summary>
        [DataMember(Name = "MinLimit", EmitDefaultValue = false)]
        public VariableDto MinLimit { get; set; }

        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataTypeDto DataType { get; set; }

        [DataMember(Name = "MaxLimit", EmitDefaultValue = false)]
        public VariableDto MaxLimit { get; set; }

        /// <summary>
        /// These stay as strings with no parsing here, so any conversion to a number happens in
        /// code that reads the contract.
        /// </summary>
        [DataMember(Name = "InputMinValue", EmitDefaultValue = false)]
        public string InputMinValue { get; set; }

        [DataMember(Name = "InputMaxValue", EmitDefaultValue = false)]
        public string InputMaxValue { get; set; }

        [DataMember(Name = "IsNumericalLimit", EmitDefaultValue = false)]
        public bool IsNumericalLimit { get; set; }
    }
}
namespace FenviDor.Hmi.Address
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Runtime.Serialization;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using Torvoto.Annotations;

    /// <summary>
    /// For the data contract serializers the DataContract attribute decides the shape. Serializable
    /// only matters to serializers that walk fields.
    /// </summary>
    [Serializable()]
    [DataContract(Name = "Address", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class AddressDto
    {
        [DataMember(Name = "AddressType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.AddressTypeDto AddressType { get; set; }

        [DataMember(Name = "IsLabelAddress", EmitDefaultValue = false)]
        public bool IsLabelAddress { get; set; }

        /// <summary>
        /// For a nullable Guid the default is null, not Guid.Empty. A label id set to Guid.Empty is
        /// therefore still written, unlike RecipeId below, where Guid.Empty is omitted.
        /// </summary>
        [DataMember(Name = "AddressLabelId", EmitDefaultValue = false)]
        public System.Nullable<System.Guid> AddressLabelId { get; set; }

        /// <summary>
        /// Raw can itself hold AddressDto instances, so an address forms a tree. The default
        /// serializer writes shared instances once per reference and throws on a cycle.
        /// </summary>
        [DataMember(Name = "Raw", EmitDefaultValue = false)]
        [CanBeNull()]
        public AddressRawDto Raw { get; set; }

        [DataMember(Name = "Speed", EmitDefaultValue = false)]
        public System.Nullable<FenviDor.Models.HMI.SpeedTypeDto> Speed { get; set; }

        [DataMember(Name = "UseIndex", EmitDefaultValue = false)]
        public bool UseIndex { get; set; }

        /// <summary>
        /// An index address is a full nested AddressDto with its own Raw and IndexAddress, so
        /// nesting can go any number of levels deep.
        /// </summary>
        [DataMember(Name = "IndexAddress", EmitDefaultValue = false)]
        [CanBeNull()]
        public AddressDto IndexAddress { get; set; }

        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public System.Nullable<FenviDor.Models.HMI.DataTypeDto> DataType { get; set; }

        /// <summary>
        /// Members with Order 1 (Offset, UseOffset, WordOffset) follow all unordered members
        /// alphabetically. After them come Order 2 (AddressLength, Version) and then Order 3
        /// (OccupiedWord).
        /// </summary>
        [DataMember(Name = "Offset", Order = 1, EmitDefaultValue = false)]
        public int Offset { get; set; }

        [DataMember(Name = "UseOffset", Order = 1, EmitDefaultValue = false)]
        public bool UseOffset { get; set; }

        /// <summary>
        /// An AddressLength of 0 is not written, so documents lacking the element read back with
        /// length 0.
        /// </summary>
        [DataMember(Name = "AddressLength", Order = 2, EmitDefaultValue = false)]
        public int AddressLength { get; set; }

        [DataMember(Name = "Version", Order = 2, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// OccupiedWord has the highest Order here and so is always the last element of an Address.
        /// </summary>
        [DataMember(Name = "OccupiedWord", Order = 3, EmitDefaultValue = false)]
        public int OccupiedWord { get; set; }

        [DataMember(Name = "IndexPosition", EmitDefaultValue = false)]
        public System.Int32 IndexPosition { get; set; }

        [DataMember(Name = "IsDataTypeVisibility", EmitDefaultValue = false)]
        public bool IsDataTypeVisibility { get; set; }

        [DataMember(Name = "CharInputAddressLength", EmitDefaultValue = false)]
        public string CharInputAddressLength { get; set; }

        [DataMember(Name = "CharInputWordCount", EmitDefaultValue = false)]
        public int CharInputWordCount { get; set; }

        [DataMember(Name = "VisIsNumericChar", EmitDefaultValue = false)]
        public bool VisIsNumericChar { get; set; }

        [DataMember(Name = "IsFormula", EmitDefaultValue = false)]
        public bool IsFormula { get; set; }

        /// <summary>
        /// A RecipeId of Guid.Empty is omitted because Guid.Empty is the default of a non-nullable
        /// Guid.
        /// </summary>
        [DataMember(Name = "RecipeId", EmitDefaultValue = false)]
        public System.Guid RecipeId { get; set; }

        [DataMember(Name = "IsFormulaIsVisibilit", EmitDefaultValue = false)]
        public bool IsFormulaIsVisibilit { get; set; }

        [DataMember(Name = "UnionKey", EmitDefaultValue = false)]
        public string UnionKey { get; set; }

        [DataMember(Name = "RecipeAddress", EmitDefaultValue = false)]
        public string RecipeAddress { get; set; }

        [DataMember(Name = "RecipeDataId", EmitDefaultValue = false)]
        public System.Guid RecipeDataId { get; set; }

        [DataMember(Name = "RecipePath", EmitDefaultValue = false)]
        public string RecipePath { get; set; }

        [DataMember(Name = "WordOffset", Order = 1, EmitDefaultValue = false)]
        public int WordOffset { get; set; }

        [DataMember(Name = "UseTagByteReference", EmitDefaultValue = false)]
        public bool UseTagByteReference { get; set; }
    }
}
namespace FenviDor.Hmi.Address
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Runtime.Serialization;
    using FenviDor.Models.HMI;
    using FenviDor.Model;
    using Torvoto.Annotations;
    using FenviDor.HMIWizard;

    /// <summary>
    /// The raw device-level part of an address, referenced from AddressDto.Raw. It loops back to
    /// AddressDto through StationAddress and NewSubAddressIndex.
    /// </summary>
    [Serializable()]
    [DataContract(Name = "AddressRaw", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class AddressRawDto
    {
        /// <summary>
        /// Being nullable, DeviceId is omitted only when null. A value of Guid.Empty is still
        /// written.
        /// </summary>
        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public System.Nullable<System.Guid> DeviceId { get; set; }

        [DataMember(Name = "StationNo", EmitDefaultValue = false)]
        public int StationNo { get; set; }

        [DataMember(Name = "UseStationAddress", EmitDefaultValue = false)]
        public bool UseStationAddress { get; set; }

        /// <summary>
        /// Read together with UseStationAddress, but the two are stored separately, and nothing
        /// here clears one when the other changes.
        /// </summary>
        [DataMember(Name = "StationAddress", EmitDefaultValue = false)]
        [CanBeNull()]
        public AddressDto StationAddress { get; set; }

        [DataMember(Name = "UseWordRegisterAsBit", EmitDefaultValue = false)]
        public bool UseWordRegisterAsBit { get; set; }

        /// <summary>
        /// With a nullable uint, a RegisterId of 0 is written, and only a missing id (null) is left
        /// out.
        /// </summary>
        [DataMember(Name = "RegisterId", EmitDefaultValue = false)]
        public System.Nullable<uint> RegisterId { get; set; }

        [DataMember(Name = "AddressWidth", EmitDefaultValue = false)]
        public System.Nullable<AddressWidthTypeDto> AddressWidth { get; set; }

        [DataMember(Name = "FomulaId", EmitDefaultValue = false)]
        public System.Nullable<System.Guid> FomulaId { get; set; }

        [DataMember(Name = "FormulaRegisterType", EmitDefaultValue = false)]
        public System.Nullable<FenviDor.Models.HMI.FormulaRegisterTypeDto> FormulaRegisterType { get; set; }

        [DataMember(Name = "SubAddressIndex", EmitDefaultValue = false)]
        public uint SubAddressIndex { get; set; }

        [DataMember(Name = "MainAddress", EmitDefaultValue = false)]
        public uint MainAddress { get; set; }

        [DataMember(Name = "SubAddress", EmitDefaultValue = false)]
        public uint SubAddress { get; set; }

        [DataMember(Name = "TagName", EmitDefaultValue = false)]
        public string TagName { get; set; }

        /// <summary>
        /// NewSubAddressIndexType, NewSubAddressIndex and Version share Order 1 and sort
        /// alphabetically, so NewSubAddressIndex comes before NewSubAddressIndexType.
        /// </summary>
        [DataMember(Name = "NewSubAddressIndexType", Order = 1, EmitDefaultValue = false)]
        public FenviDor.Models.HMI.NumberTypeDto NewSubAddressIndexType { get; set; }

        [DataMember(Name = "NewSubAddressIndex", Order = 1, EmitDefaultValue = false)]
        public AddressDto NewSubAddressIndex { get; set; }

        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// Length alone has Order 2, so it is written last in an AddressRaw element.
        /// </summary>
        [DataMember(Name = "Length", Order = 2, EmitDefaultValue = false)]
        public int Length { get; set; }

        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataTypeDto DataType { get; set; }

        [DataMember(Name = "IsFilterReadOnly", EmitDefaultValue = false)]
        public bool IsFilterReadOnly { get; set; }
    }
}
namespace FenviDor.HMIWizard
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// Groups the HMI, Ethernet PLC and internet PLC entries of a connection setup into three
    /// independent lists. Each list that is null is omitted, and an empty one is written as an
    /// empty element.
    /// </summary>
    [DataContract(Name = "EthernetConnectionInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class EthernetConnectionInfoDto
    {
        /// <summary>
        /// Each element is serialized as an EthernetHMIInfo contract. Callers must handle a null
        /// list after reading a document that has no entries.
        /// </summary>
        [DataMember(Name = "EthernetHMIInfos", EmitDefaultValue = false)]
        public List<EthernetHMIInfoDto> EthernetHMIInfos { get; set; }

        [DataMember(Name = "EthernetPLCInfos", EmitDefaultValue = false)]
        public List<EthernetPLCInfoDto> EthernetPLCInfos { get; set; }

        [DataMember(Name = "InternetPLCInfos", EmitDefaultValue = false)]
        public List<InternetPLCInfoDto> InternetPLCInfos { get; set; }
    }
}
namespace FenviDor.HMIWizard
{
    using System.Text;
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// Has no data members and serializes as an empty EthernetHMICollection element. The entries
    /// are carried in EthernetConnectionInfoDto.EthernetHMIInfos.
    /// </summary>
    [DataContract(Name = "EthernetHMICollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class EthernetHMICollectionDto
    {
    }
}
namespace FenviDor.HMIWizard
{
    using System;
    using System.Runtime.Serialization;
    using FenviDor.Model;
    using FenviDor.Models.HMI;

    /// <summary>
    /// Shares IPAddressInputInfo, FlexLINK and DeviceId members with EthernetPLCInfoDto, but the
    /// two types are distinct contracts and are not interchangeable.
    /// </summary>
    [DataContract(Name = "EthernetHMIInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class EthernetHMIInfoDto
    {
        [DataMember(Name = "IPAddressInputInfo", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.IPAddressInputInfoDto IPAddressInputInfo { get; set; }

        /// <summary>
        /// IPPort here is a NumberInfoDto, while EthernetPLCInfoDto uses DataInfoDto under the same
        /// element name, so copying a port between the two needs a conversion.
        /// </summary>
        [DataMember(Name = "IPPort", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.NumberInfoDto IPPort { get; set; }

        [DataMember(Name = "FlexLINKInfo", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataInfoDto FlexLINKInfo { get; set; }

        [DataMember(Name = "FlexLINKPort", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataInfoDto FlexLINKPort { get; set; }

        /// <summary>
        /// DeviceId is not nullable, so Guid.Empty is treated as unset and omitted when writing.
        /// </summary>
        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public System.Guid DeviceId { get; set; }

        [DataMember(Name = "HMIID", EmitDefaultValue = false)]
        public int HMIID { get; set; }

        [DataMember(Name = "DeviceAlias", EmitDefaultValue = false)]
        public string DeviceAlias { get; set; }

        [DataMember(Name = "HMIAddressSource", EmitDefaultValue = false)]
        public HMIAddressSourcesDto HMIAddressSource { get; set; }
    }
}
namespace FenviDor.HMIWizard
{
    using System.Text;
    using System.Runtime.Serialization;
    using FenviDor.Model;

    [DataContract(Name = "EthernetPLCCollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class EthernetPLCCollectionDto
    {
    }
}
namespace FenviDor.HMIWizard
{
    using System;
    using System.Text;
    using System.Runtime.Serialization;
    using FenviDor.Model;
    using FenviDor.Models.HMI;

    /// <summary>
    /// One PLC connection. Serial-port, station and broadcast settings sit next to the network
    /// fields, and AdvanceSetting and Version follow all of them because of Order 1.
    /// </summary>
    [DataContract(Name = "EthernetPLCInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class EthernetPLCInfoDto
    {
        [DataMember(Name = "IPAddressInputInfo", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.IPAddressInputInfoDto IPAddressInputInfo { get; set; }

        /// <summary>
        /// This is the DataInfoDto form of the port, unlike the NumberInfoDto used by
        /// EthernetHMIInfoDto.
        /// </summary>
        [DataMember(Name = "IPPort", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataInfoDto IPPort { get; set; }

        [DataMember(Name = "FlexLINKInfo", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataInfoDto FlexLINKInfo { get; set; }

        [DataMember(Name = "FlexLINKPort", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataInfoDto FlexLINKPort { get; set; }

        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public System.Guid DeviceId { get; set; }

        [DataMember(Name = "COMPortID", EmitDefaultValue = false)]
        public int COMPortID { get; set; }

        [DataMember(Name = "COMPortName", EmitDefaultValue = false)]
        public string COMPortName { get; set; }

        [DataMember(Name = "PLCID", EmitDefaultValue = false)]
        public int PLCID { get; set; }

        [DataMember(Name = "PLCName", EmitDefaultValue = false)]
        public string PLCName { get; set; }

        [DataMember(Name = "DeviceAlias", EmitDefaultValue = false)]
        public string DeviceAlias { get; set; }

        [DataMember(Name = "UseBroadCast", EmitDefaultValue = false)]
        public bool UseBroadCast { get; set; }

        [DataMember(Name = "DefaultStation", EmitDefaultValue = false)]
        public int DefaultStation { get; set; }

        [DataMember(Name = "UseAddressStation", EmitDefaultValue = false)]
        public bool UseAddressStation { get; set; }

        /// <summary>
        /// The station-number address is stored together with UseAddressStation and DefaultStation.
        /// Each member is serialized independently of the others.
        /// </summary>
        [DataMember(Name = "AddressOfStationNo", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.AddressInfoDto AddressOfStationNo { get; set; }

        [DataMember(Name = "BoradCastNO", EmitDefaultValue = false)]
        public int BoradCastNO { get; set; }

        [DataMember(Name = "HMIAddressSource", EmitDefaultValue = false)]
        public HMIAddressSourcesDto HMIAddressSource { get; set; }

        /// <summary>
        /// AdvanceSetting and Version share Order 1, so AdvanceSetting is written before Version
        /// and both come after all unordered members.
        /// </summary>
        [DataMember(Name = "AdvanceSetting", Order = 1, EmitDefaultValue = false)]
        public PortInfoDto AdvanceSetting { get; set; }

        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }
    }
}
namespace FenviDor.HMIWizard
{
    using System.Text;
    using System.Runtime.Serialization;
    using FenviDor.Model;

    /// <summary>
    /// Has no data members and serializes as an empty EthernetServiceCollection element.
    /// </summary>
    [DataContract(Name = "EthernetServiceCollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class EthernetServiceCollectionDto
    {
    }
}
