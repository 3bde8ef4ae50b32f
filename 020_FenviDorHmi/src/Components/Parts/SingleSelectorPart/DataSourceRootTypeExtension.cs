/*
 * Converts DataSourceRootType to DataSourceRootTypeDto and back for thirty-one members, including
 * several whose names are written in Chinese characters. Each case maps a member to the same-named
 * member of the other enum, so the mapping holds even if the two enums number their members
 * differently. Both switches list the same thirty-one names, and no two cases return the same
 * target, which makes FromDto the exact inverse of ToDto for every listed member. A value with no
 * case throws InvalidCastException in either direction, and the message carries both the enum type
 * and the value's text.
 */
using System;
using FenviDor.Components.Parts.SingleSelectorPart;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    public static class DataSourceRootTypeExtension
    {
        /// <summary>
        /// Matches by member name rather than casting the integer across, so inserting or
        /// reordering members in either enum does not change which DTO member comes back.
        /// </summary>
        public static DataSourceRootTypeDto ToDto(this DataSourceRootType dataSourceRootType)
        {
            // Because C# forbids duplicate case constants, this switch also requires the
            // thirty-one listed members to hold distinct values. An alias that shares a value with
            // a listed member could not be given its own case.
            switch (dataSourceRootType)
            {
                case DataSourceRootType.ComponentSetting:
                    return DataSourceRootTypeDto.ComponentSetting;
                case DataSourceRootType.UserName:
                    return DataSourceRootTypeDto.UserName;
                case DataSourceRootType.UserPurview:
                    return DataSourceRootTypeDto.UserPurview;
                case DataSourceRootType.LanguageSetting:
                    return DataSourceRootTypeDto.LanguageSetting;
                case DataSourceRootType.ProjectAddress:
                    return DataSourceRootTypeDto.ProjectAddress;
                case DataSourceRootType.SamplingHistory:
                    return DataSourceRootTypeDto.SamplingHistory;
                case DataSourceRootType.AlertAndEventTime:
                    return DataSourceRootTypeDto.AlertAndEventTime;
                case DataSourceRootType.RecipeGroupName:
                    return DataSourceRootTypeDto.RecipeGroupName;
                // The members from VariableAddress onward map name for name like those above. No
                // two cases share a target, so distinct inputs always give distinct DTO members.
                case DataSourceRootType.VariableAddress:
                    return DataSourceRootTypeDto.VariableAddress;
                case DataSourceRootType.AliasAddress:
                    return DataSourceRootTypeDto.AliasAddress;
                case DataSourceRootType.DynamicVariableAddress:
                    return DataSourceRootTypeDto.DynamicVariableAddress;
                case DataSourceRootType.AuthorizedAddress:
                    return DataSourceRootTypeDto.AuthorizedAddress;
                case DataSourceRootType.AllNumbersBitAddress:
                    return DataSourceRootTypeDto.AllNumbersBitAddress;
                case DataSourceRootType.ObtainSampleColumn:
                    return DataSourceRootTypeDto.ObtainSampleColumn;
                // Members with Chinese-character names are valid C# enum names and are matched
                // exactly like the others. If one is renamed in only one of the two enums, this
                // case no longer compiles until both sides agree again.
                case DataSourceRootType.无数据源:
                    return DataSourceRootTypeDto.无数据源;
                case DataSourceRootType.绑定字符文本:
                    return DataSourceRootTypeDto.绑定字符文本;
                case DataSourceRootType.工程数据库:
                    return DataSourceRootTypeDto.工程数据库;
                // The three 绑定字符文本表 members differ only by their Text, Symbol and Conditional
                // suffixes, and each keeps its own DTO counterpart.
                case DataSourceRootType.绑定字符文本表Text:
                    return DataSourceRootTypeDto.绑定字符文本表Text;
                case DataSourceRootType.绑定字符文本表Symbol:
                    return DataSourceRootTypeDto.绑定字符文本表Symbol;
                case DataSourceRootType.绑定字符文本表Conditional:
                    return DataSourceRootTypeDto.绑定字符文本表Conditional;
                case DataSourceRootType.RelativeFilesList:
                    return DataSourceRootTypeDto.RelativeFilesList;
                case DataSourceRootType.PicList:
                    return DataSourceRootTypeDto.PicList;
                case DataSourceRootType.MultiLanguagePLCTag:
                    return DataSourceRootTypeDto.MultiLanguagePLCTag;
                case DataSourceRootType.PageSelect:
                    return DataSourceRootTypeDto.PageSelect;
                case DataSourceRootType.PickUpWindow:
                    return DataSourceRootTypeDto.PickUpWindow;
                case DataSourceRootType.AddressBlock:
                    return DataSourceRootTypeDto.AddressBlock;
                case DataSourceRootType.Recipe:
                    return DataSourceRootTypeDto.Recipe;
                case DataSourceRootType.Crafts:
                    return DataSourceRootTypeDto.Crafts;
                case DataSourceRootType.RecipeAddresses:
                    return DataSourceRootTypeDto.RecipeAddresses;
                case DataSourceRootType.ControlSetValue:
                    return DataSourceRootTypeDto.ControlSetValue;
                // Any member added to DataSourceRootType needs a case here and in FromDto. Without
                // one, converting that member reaches the default and throws.
                case DataSourceRootType.Local:
                    return DataSourceRootTypeDto.Local;
                default:
                    // An undefined value, such as an integer cast to DataSourceRootType, also
                    // lands here, and the thrown message joins the enum type and the value's text.
                    throw new InvalidCastException("unknown type:" + dataSourceRootType.GetType()
                        + "." + dataSourceRootType);
            }
        }

        /// <summary>
        /// Inverse of ToDto over the same thirty-one names, so FromDto(ToDto(x)) returns x for
        /// every member listed there.
        /// </summary>
        public static DataSourceRootType FromDto(this DataSourceRootTypeDto dataSourceRootTypeDto)
        {
            // As in ToDto, the DTO value's number only selects its case; the returned member is
            // chosen by name.
            switch (dataSourceRootTypeDto)
            {

                case DataSourceRootTypeDto.ComponentSetting:
                    return DataSourceRootType.ComponentSetting;
                case DataSourceRootTypeDto.UserName:
                    return DataSourceRootType.UserName;
                case DataSourceRootTypeDto.UserPurview:
                    return DataSourceRootType.UserPurview;
                case DataSourceRootTypeDto.LanguageSetting:
                    return DataSourceRootType.LanguageSetting;
                case DataSourceRootTypeDto.ProjectAddress:
                    return DataSourceRootType.ProjectAddress;
                case DataSourceRootTypeDto.SamplingHistory:
                    return DataSourceRootType.SamplingHistory;
                case DataSourceRootTypeDto.AlertAndEventTime:
                    return DataSourceRootType.AlertAndEventTime;
                case DataSourceRootTypeDto.RecipeGroupName:
                    return DataSourceRootType.RecipeGroupName;
                case DataSourceRootTypeDto.VariableAddress:
                    return DataSourceRootType.VariableAddress;
                case DataSourceRootTypeDto.AliasAddress:
                    return DataSourceRootType.AliasAddress;
                case DataSourceRootTypeDto.DynamicVariableAddress:
                    return DataSourceRootType.DynamicVariableAddress;
                case DataSourceRootTypeDto.AuthorizedAddress:
                    return DataSourceRootType.AuthorizedAddress;
                case DataSourceRootTypeDto.AllNumbersBitAddress:
                    return DataSourceRootType.AllNumbersBitAddress;
                case DataSourceRootTypeDto.ObtainSampleColumn:
                    return DataSourceRootType.ObtainSampleColumn;
                // The DTO members with Chinese-character names return the DataSourceRootType
                // members of identical name.
                case DataSourceRootTypeDto.无数据源:
                    return DataSourceRootType.无数据源;
                case DataSourceRootTypeDto.绑定字符文本:
                    return DataSourceRootType.绑定字符文本;
                case DataSourceRootTypeDto.工程数据库:
                    return DataSourceRootType.工程数据库;
                case DataSourceRootTypeDto.绑定字符文本表Text:
                    return DataSourceRootType.绑定字符文本表Text;
                case DataSourceRootTypeDto.绑定字符文本表Symbol:
                    return DataSourceRootType.绑定字符文本表Symbol;
                case DataSourceRootTypeDto.绑定字符文本表Conditional:
                    return DataSourceRootType.绑定字符文本表Conditional;
                case DataSourceRootTypeDto.RelativeFilesList:
                    return DataSourceRootType.RelativeFilesList;
                case DataSourceRootTypeDto.PicList:
                    return DataSourceRootType.PicList;
                case DataSourceRootTypeDto.MultiLanguagePLCTag:
                    return DataSourceRootType.MultiLanguagePLCTag;
                case DataSourceRootTypeDto.PageSelect:
                    return DataSourceRootType.PageSelect;
                case DataSourceRootTypeDto.PickUpWindow:
                    return DataSourceRootType.PickUpWindow;
                case DataSourceRootTypeDto.AddressBlock:
                    return DataSourceRootType.AddressBlock;
                case DataSourceRootTypeDto.Recipe:
                    return DataSourceRootType.Recipe;
                case DataSourceRootTypeDto.Crafts:
                    return DataSourceRootType.Crafts;
                case DataSourceRootTypeDto.RecipeAddresses:
                    return DataSourceRootType.RecipeAddresses;
                case DataSourceRootTypeDto.ControlSetValue:
                    return DataSourceRootType.ControlSetValue;
                case DataSourceRootTypeDto.Local:
                    return DataSourceRootType.Local;
                default:
                    // A DTO value with no case throws InvalidCastException instead of being mapped
                    // to any default member.
                    throw new InvalidCastException("unknown type:" + dataSourceRootTypeDto.GetType()
                        + "." + dataSourceRootTypeDto);
            }
        }
    }
}
