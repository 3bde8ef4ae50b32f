/*
 * The values skip 3: None is 0, Hidden is 1, ShowInvalidMark is 2 and Disable is 4.
 */
namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    /// <summary>
    ///     无效操作时的动作
    /// </summary>
    public enum InvalidOperationType
    {
        None = 0,
        Hidden = 1,
        ShowInvalidMark = 2,
        Disable = 4,
    }
}
