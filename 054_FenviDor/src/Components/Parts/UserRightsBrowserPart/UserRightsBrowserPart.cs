/*
 * Declares the data contracts for a user-rights browser part. UserRightsBrowserInfoDto combines
 * table drawing, display settings, a query block and a normal-property block, and the normal block
 * carries the list of UserRightsItemDto rows plus font tables keyed by int. No member computes or
 * validates anything, so enable flags and the addresses or values they go with are kept side by
 * side without being checked against each other. All members omit default values when written, and
 * a few in the normal block use Order to fix where they appear.
 */
namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using FenviDor.Components.Common.BrowseMode;
    using FenviDor.Models.HMI;

    /// <summary>
    /// Holds two flags and two addresses; the addresses are written whenever they are non-null,
    /// even when IsUsedQuery is false.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "UserRightQueryPropertyInfo")]
    public class UserRightQueryPropertyInfoDto
    {
        [DataMember(Name = "IsUsedQuery", EmitDefaultValue = false)]
        public bool IsUsedQuery { get; set; }

        [DataMember(Name = "UserQuery", EmitDefaultValue = false)]
        public bool UserQuery { get; set; }

        [DataMember(Name = "QueryTriggerBit", EmitDefaultValue = false)]
        public AddressInfoDto QueryTriggerBit { get; set; }

        [DataMember(Name = "QueryRegister", EmitDefaultValue = false)]
        public AddressInfoDto QueryRegister { get; set; }
    }

    /// <summary>
    /// Derived from ComponentBaseDto, so the base contract's members are written before these four.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "UserRightsBrowserInfo")]
    public class UserRightsBrowserInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "TableDrawing", EmitDefaultValue = false)]
        public TableDrawingInfoDto TableDrawing { get; set; }

        [DataMember(Name = "UserRightsNormalPropertyInfo", EmitDefaultValue = false)]
        public UserRightsNormalPropertyInfoDto UserRightsNormalPropertyInfo { get; set; }

        [DataMember(Name = "UserRightQueryPropertyInfo", EmitDefaultValue = false)]
        public UserRightQueryPropertyInfoDto UserRightQueryPropertyInfo { get; set; }

        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }
    }

    /// <summary>
    /// Declares no members, so an instance serializes only as an empty element with this contract
    /// name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "UserRightsItemCollection")]
    public class UserRightsItemCollectionDto
    {
    }

    /// <summary>
    /// Each row stores a Language and LanguageName pair, a DefaultString, a TitleDescriptionId and
    /// an int-keyed TitleDescribeCollection, and nothing in this class keeps them consistent. A
    /// data contract serializer writes the Dictionary as a list of key and value pairs, and omits
    /// it when null.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "UserRightsItem")]
    public class UserRightsItemDto
    {
        [DataMember(Name = "IsUse", EmitDefaultValue = false)]
        public bool IsUse { get; set; }

        /// <summary>
        /// A DefaultIndex of 0 is not written and an absent element reads back as 0, so 0 and
        /// missing look the same.
        /// </summary>
        [DataMember(Name = "DefaultIndex", EmitDefaultValue = false)]
        public int DefaultIndex { get; set; }

        [DataMember(Name = "Language", EmitDefaultValue = false)]
        public string Language { get; set; }

        [DataMember(Name = "LanguageName", EmitDefaultValue = false)]
        public string LanguageName { get; set; }

        [DataMember(Name = "TitleDescriptionId", EmitDefaultValue = false)]
        public Guid TitleDescriptionId { get; set; }

        [DataMember(Name = "UserRightsType", EmitDefaultValue = false)]
        public UserRightsTypesDto UserRightsType { get; set; }

        [DataMember(Name = "DefaultString", EmitDefaultValue = false)]
        public string DefaultString { get; set; }

        [DataMember(Name = "TitleDescribeCollection", EmitDefaultValue = false)]
        public Dictionary<int, string> TitleDescribeCollection { get; set; }
    }

    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "UserRightsNormalPropertyInfo")]
    public class UserRightsNormalPropertyInfoDto
    {
        [DataMember(Name = "Window", EmitDefaultValue = false)]
        public Guid Window { get; set; }

        [DataMember(Name = "UseScrollBar", EmitDefaultValue = false)]
        public bool UseScrollBar { get; set; }

        [DataMember(Name = "UseTouchGesture", EmitDefaultValue = false)]
        public bool UseTouchGesture { get; set; }

        [DataMember(Name = "ShowTitle", EmitDefaultValue = false)]
        public bool ShowTitle { get; set; }

        [DataMember(Name = "UseLabel", EmitDefaultValue = false)]
        public bool UseLabel { get; set; }

        [DataMember(Name = "IsListFontSameAsTitle", EmitDefaultValue = false)]
        public bool IsListFontSameAsTitle { get; set; }

        [DataMember(Name = "DisplayLanguage", EmitDefaultValue = false)]
        public int DisplayLanguage { get; set; }

        /// <summary>
        /// ContentOverflowScrollStep and ContentOverflowScrollSpeed are kept beside
        /// ContentOverflowAction whichever action is set; their ints have no range check here.
        /// </summary>
        [DataMember(Name = "ContentOverflowAction", EmitDefaultValue = false)]
        public ContentOverflowActionDto ContentOverflowAction { get; set; }

        [DataMember(Name = "ContentOverflowScrollStep", EmitDefaultValue = false)]
        public int ContentOverflowScrollStep { get; set; }

        [DataMember(Name = "ContentOverflowScrollSpeed", EmitDefaultValue = false)]
        public int ContentOverflowScrollSpeed { get; set; }

        [DataMember(Name = "RowSpacing", EmitDefaultValue = false)]
        public int RowSpacing { get; set; }

        [DataMember(Name = "ColumnSpacing", EmitDefaultValue = false)]
        public int ColumnSpacing { get; set; }

        [DataMember(Name = "UseViewDetailInfo", EmitDefaultValue = false)]
        public bool UseViewDetailInfo { get; set; }

        [DataMember(Name = "MouseActionType", EmitDefaultValue = false)]
        public MouseActionTypesDto MouseActionType { get; set; }

        [DataMember(Name = "UserRightsItems", EmitDefaultValue = false)]
        public List<UserRightsItemDto> UserRightsItems { get; set; }

        [DataMember(Name = "PageNavigation", EmitDefaultValue = false)]
        public string PageNavigation { get; set; }

        /// <summary>
        /// Both font tables map an int key to a FontInfoDto; the keys carry no meaning inside this
        /// class, and a null table is omitted.
        /// </summary>
        [DataMember(Name = "TableFontCollection", EmitDefaultValue = false)]
        public Dictionary<int, FontInfoDto> TableFontCollection { get; set; }

        [DataMember(Name = "TitleFontCollection", EmitDefaultValue = false)]
        public Dictionary<int, FontInfoDto> TitleFontCollection { get; set; }

        /// <summary>
        /// Members with an Order are written after all unordered ones, sorted by Order and then by
        /// name. ScrollBarWidth and Version therefore follow the alphabetically sorted unordered
        /// members, and BrowseMode comes last. The serializer expects this sequence when reading,
        /// so changing an Order moves the element, and data in the old position is no longer
        /// matched.
        /// </summary>
        [DataMember(Name = "ScrollBarWidth", EmitDefaultValue = false, Order = 1)]
        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// Version is an ordinary int member; nothing in this class reads or compares it, and 0 is
        /// not written.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        [DataMember(Name = "BrowseMode", EmitDefaultValue = false, Order = 2)]
        public BrowseModeDto BrowseMode { get; set; }
    }
}
