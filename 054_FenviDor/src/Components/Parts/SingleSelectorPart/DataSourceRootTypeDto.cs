/*
 * Lists the thirty-one roots a single selector can draw its items from, each stored by its member
 * text. ComponentSetting, the zero member, is what an unset field becomes. Numeric positions run
 * from 0 to 30, with Local at 30, so inserting members in the middle shifts every later number
 * even though saved files, which match by text, are unaffected.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    [DataContract(Name = "DataSourceRootType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum DataSourceRootTypeDto
    {
        [EnumMember(Value = "ComponentSetting")]
        ComponentSetting,
        [EnumMember(Value = "UserName")]
        UserName,
        [EnumMember(Value = "UserPurview")]
        UserPurview,
        [EnumMember(Value = "LanguageSetting")]
        LanguageSetting,
        [EnumMember(Value = "ProjectAddress")]
        ProjectAddress,
        [EnumMember(Value = "SamplingHistory")]
        SamplingHistory,
        [EnumMember(Value = "AlertAndEventTime")]
        AlertAndEventTime,
        [EnumMember(Value = "RecipeGroupName")]
        RecipeGroupName,
        [EnumMember(Value = "VariableAddress")]
        VariableAddress,
        [EnumMember(Value = "AliasAddress")]
        AliasAddress,
        [EnumMember(Value = "DynamicVariableAddress")]
        DynamicVariableAddress,
        [EnumMember(Value = "AuthorizedAddress")]
        AuthorizedAddress,
        [EnumMember(Value = "AllNumbersBitAddress")]
        AllNumbersBitAddress,
        [EnumMember(Value = "ObtainSampleColumn")]
        ObtainSampleColumn,
        /// <summary>
        /// These six members have non-Latin names and are saved as the same characters, so the
        /// serializer matches them only by that exact text.
        /// </summary>
        [EnumMember(Value = "无数据源")]
        无数据源,
        [EnumMember(Value = "绑定字符文本")]
        绑定字符文本,
        [EnumMember(Value = "工程数据库")]
        工程数据库,
        /// <summary>
        /// The three members starting here share a prefix and differ by a Latin suffix, which is
        /// part of the stored text.
        /// </summary>
        [EnumMember(Value = "绑定字符文本表Text")]
        绑定字符文本表Text,
        [EnumMember(Value = "绑定字符文本表Symbol")]
        绑定字符文本表Symbol,
        [EnumMember(Value = "绑定字符文本表Conditional")]
        绑定字符文本表Conditional,
        [EnumMember(Value = "RelativeFilesList")]
        RelativeFilesList,
        [EnumMember(Value = "PicList")]
        PicList,
        [EnumMember(Value = "MultiLanguagePLCTag")]
        MultiLanguagePLCTag,
        [EnumMember(Value = "PageSelect")]
        PageSelect,
        [EnumMember(Value = "PickUpWindow")]
        PickUpWindow,
        [EnumMember(Value = "AddressBlock")]
        AddressBlock,
        [EnumMember(Value = "Recipe")]
        Recipe,
        [EnumMember(Value = "Crafts")]
        Crafts,
        [EnumMember(Value = "RecipeAddresses")]
        RecipeAddresses,
        [EnumMember(Value = "ControlSetValue")]
        ControlSetValue,
        [EnumMember(Value = "Local")]
        Local
    }
}
