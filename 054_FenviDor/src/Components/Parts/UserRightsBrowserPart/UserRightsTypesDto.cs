using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    /// <summary>
    /// The source of displayed information in the Usage Rights section.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "UserRightsTypes")]
    public enum UserRightsTypesDto
    {
        /// <summary>
        /// Total number of permissions.
        /// </summary>
        [EnumMember(Value = "RightsNo")]
        RightsNo = 0,
        /// <summary>
        /// UserName.
        /// </summary>
        [EnumMember(Value = "UserName")]
        UserName = 1,
        /// <summary>
        /// Permission Level.
        /// </summary>
        [EnumMember(Value = "Permissions")]
        Permissions = 2,
        /// <summary>
        /// "Logout" Button.
        /// </summary>
        [EnumMember(Value = "Logout")]
        Logout = 3,
        /// <summary>
        /// "Change Password" Button.
        /// </summary>
        [EnumMember(Value = "Editable")]
        Editable = 4,
        [EnumMember(Value = "UserDefined")]
        UserDefined,
        [EnumMember(Value = "Low")]
        Low,
        [EnumMember(Value = "Middle")]
        Middle,
        [EnumMember(Value = "High")]
        High
    }
}
