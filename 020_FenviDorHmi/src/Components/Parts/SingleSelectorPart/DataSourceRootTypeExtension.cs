using System;
using FenviDor.Components.Parts.SingleSelectorPart;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// Maps the selector's data-source kinds between the editor enumeration and its transfer-object
    /// enumeration, matching members by name rather than by numeric value.
    /// </summary>
    public static class DataSourceRootTypeExtension
    {
        /// <summary>
        /// Each member returns the transfer member of the same name. A value outside the listed
        /// members, such as an integer cast to the enum, reaches the default branch and throws.
        /// </summary>
        public static DataSourceRootTypeDto ToDto(this DataSourceRootType dataSourceRootType)
        {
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
                default:
                    // The message carries the enum type name and the value, so an unlisted integer
                    // such as 42 shows up as that number.
                    throw new InvalidCastException("unknown type:" + dataSourceRootType.GetType()
                        + "." + dataSourceRootType);
            }
        }

        /// <summary>
        /// This is the reverse of ToDto, so a round trip returns the starting member for all eight
        /// kinds. A new member must be added to both switches, or the round trip fails for it.
        /// </summary>
        public static DataSourceRootType FromDto(this DataSourceRootTypeDto dataSourceRootTypeDto)
        {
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
                // Transfer values from outside, such as a file, that match no listed member end
                // here and throw rather than falling back to a default kind.
                default:
                    throw new InvalidCastException("unknown type:" + dataSourceRootTypeDto.GetType()
                        + "." + dataSourceRootTypeDto);
            }
        }
    }
}
