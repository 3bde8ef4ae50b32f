using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    /// <summary>
    /// The mouse starts the type of operation.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "MouseActionTypes")]
    public enum MouseActionTypesDto
    {
        /// <summary>
        /// Click is 0, so it is the default mouse action.
        /// </summary>
        [EnumMember(Value = "Click")]
        Click = 0,
        [EnumMember(Value = "DoubleClick")]
        DoubleClick = 1,
    }
}
