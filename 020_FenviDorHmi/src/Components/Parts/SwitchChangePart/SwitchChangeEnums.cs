/*
 * Enumerations for switch-change parts. Most members carry a ResourceKey string;
 * SwitchChangeIllegalInputType, SwitchChangeTextSourceUsingType and ButtonTask carry none.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SwitchChangePart
{
    public enum SwitchType
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchChangePart.SwitchType.Open")]
        Open,

        [ResourceKey("FenviDor.Components.Parts.SwitchChangePart.SwitchType.Close")]
        Close,

        [ResourceKey("FenviDor.Components.Parts.SwitchChangePart.SwitchType.Not")]
        Not,

        [ResourceKey("FenviDor.Components.Parts.SwitchChangePart.SwitchType.Reset")]
        Reset,
        // A task button (027's SwitchChangeBitViewModel): it carries no switch action.
        ButtonTask
    }

    public enum SwitchWordType
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchChangePart.SwitchWordType.Add")]
        Add,

        [ResourceKey("FenviDor.Components.Parts.SwitchChangePart.SwitchWordType.Subtract")]
        Subtract
    }

    /// <summary>
    /// Has the same two member names as InvalidInputActions, but carries no resource keys and is a
    /// distinct type, so a value of one becomes the other only through an explicit cast.
    /// </summary>
    public enum SwitchChangeIllegalInputType
    {
        ShowErrorState,

        KeepCurrentState
    }

    public enum SwitchChangeType
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchChangePart.SwitchChangeType.Bit")]
        Bit,

        [ResourceKey("FenviDor.Components.Parts.SwitchChangePart.SwitchChangeType.Word")]
        Word
    }

    /// <summary>
    /// Has the same three names in the same order as TagTextSourceUsingType, so a cast between the
    /// two keeps TextLib at 0, Tag at 1 and None at 2.
    /// </summary>
    public enum SwitchChangeTextSourceUsingType
    {
        TextLib,

        Tag,

        None
    }
}
