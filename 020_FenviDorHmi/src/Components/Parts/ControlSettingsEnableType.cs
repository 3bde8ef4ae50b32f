/*
 * Always is the zero value, so an unset enable type means the component is always operable.
 */
namespace FenviDor.Hmi.Components.Parts
{
    /// <summary>
    ///     表示组件的可操作性为始终可操作，还是根据设定条件来判定。计划用在多个组件中。
    /// </summary>
    public enum ControlSettingsEnableType
    {
        Always = 0,
        Condition = 1
    }
}
