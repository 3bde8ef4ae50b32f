/*
 * Whether a component change is recorded, using Chinese identifiers: record is 0 and no record is
 * 1.
 */
namespace FenviDor.Hmi.Window
{
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum ComponentRecordChangeType
    {
        [System.ComponentModel.DescriptionAttribute("记录")]
        [UsedImplicitly] 
        记录,

        [System.ComponentModel.DescriptionAttribute("不记录")]
        [UsedImplicitly] 
        不记录
    }
}
