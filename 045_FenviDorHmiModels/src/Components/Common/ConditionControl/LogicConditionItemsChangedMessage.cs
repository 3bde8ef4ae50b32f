/*
 * An empty class with no members, so the type alone carries the message.
 */
namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    public class LogicConditionItemsChangedMessage
    {
    }
}
