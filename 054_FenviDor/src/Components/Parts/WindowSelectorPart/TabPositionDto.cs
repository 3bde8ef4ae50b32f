using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.WindowSelectorPart
{
    /// <summary>
    /// The position of the window selector's tab.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TabPosition")]
    public enum TabPositionDto
    {
        /// <summary>
        /// Tabbed up Window Selector.
        /// </summary>
        [EnumMember(Value = "Top")]
        Top = 0,
        /// <summary>
        /// Tabbed down Window Selector.
        /// </summary>
        [EnumMember(Value = "Bottom")]
        Bottom = 1,
        /// <summary>
        /// Left tabbed Window Selector.
        /// </summary>
        [EnumMember(Value = "Left")]
        Left = 2,
        /// <summary>
        /// Right tabbed Window Selector.
        /// </summary>
        [EnumMember(Value = "Right")]
        Right = 3,
    }
}
