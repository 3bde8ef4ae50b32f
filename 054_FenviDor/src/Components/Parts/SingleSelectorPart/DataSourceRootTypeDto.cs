using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// Eight source kinds are stored by name. A field left unset means ComponentSetting, the zero
    /// member. Adding a member is harmless; renaming or removing one makes saved projects fail to
    /// load.
    /// </summary>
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
    }
}
