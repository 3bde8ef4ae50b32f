/*
 * Lists twenty-four operation log kinds, each stored by its member name. UserName and User are
 * separate members with distinct stored text. All is an ordinary member, not a combination, since
 * the enum has no Flags attribute.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.OperateLogPart
{
    [DataContract(Name = "OperateLogTypes",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum OperateLogTypesDto
    {
        /// <summary>
        /// SequenceId is the zero member and so the value of any unset field.
        /// </summary>
        [EnumMember(Value = "SequenceId")]
        SequenceId,
        [EnumMember(Value = "Date")]
        Date,
        [EnumMember(Value = "Time")]
        Time,
        [EnumMember(Value = "UserName")]
        UserName,
        [EnumMember(Value = "OperLog")]
        OperLog,
        [EnumMember(Value = "RowNo")]
        RowNo,
        [EnumMember(Value = "WindowNo")]
        WindowNo,
        [EnumMember(Value = "Action")]
        Action,
        [EnumMember(Value = "Information")]
        Information,
        [EnumMember(Value = "ControlName")]
        ControlName,
        [EnumMember(Value = "Address")]
        Address,
        [EnumMember(Value = "WindowName")]
        WindowName,
        [EnumMember(Value = "User")]
        User,
        /// <summary>
        /// All sits at position 13 and compares as that single value; it does not include the other
        /// members in any bitwise sense.
        /// </summary>
        [EnumMember(Value = "All")]
        All,
        [EnumMember(Value = "Device")]
        Device,
        [EnumMember(Value = "RecipeSet")]
        RecipeSet,
        [EnumMember(Value = "ParamSet")]
        ParamSet,
        [EnumMember(Value = "FileLink")]
        FileLink,
        [EnumMember(Value = "Sample")]
        Sample,
        [EnumMember(Value = "Alarm")]
        Alarm,
        [EnumMember(Value = "AlarmShield")]
        AlarmShield,
        [EnumMember(Value = "FileSave")]
        FileSave,
        [EnumMember(Value = "AlarmWarning")]
        AlarmWarning,
        [EnumMember(Value = "AlarmAffect")]
        AlarmAffect
    }
}
