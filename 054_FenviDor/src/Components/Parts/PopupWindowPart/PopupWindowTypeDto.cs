/*
 * Chooses whether a popup window uses BitTrigger or WordSetting, stored by name. BitTrigger is the
 * default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.PopupWindowPart
{
    [DataContract(Name = "PopupWindowType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum PopupWindowTypeDto
    {
        [EnumMember(Value = "BitTrigger")]
        BitTrigger,
        [EnumMember(Value = "WordSetting")]
        WordSetting,
    }
}
