/*
 * Text is 0, so a field left at its default value means Text, not None.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 标记的闪烁类型
    /// </summary>
    public enum TagFlickerType
    {
        Text,
        Graphic,
        None,
    }
}
