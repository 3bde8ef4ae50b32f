/*
 * Shared fields of an action-list item: the SwitchActionType, the function type and a Content
 * string.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions
{
    public interface ISwitchActionListItemBaseModel
    {
        SwitchActionType Action { get; }

        SwitchFunctionType Function { get; }

        string Content { get; }
    }
}
