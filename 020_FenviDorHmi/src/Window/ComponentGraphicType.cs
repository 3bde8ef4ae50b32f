/*
 * Kinds of components with graphics, numbered explicitly 0 to 3: switch, numeric, selector and
 * sliding. The Description strings give short English labels. Because the numbers are set
 * explicitly, reordering the members keeps each value.
 */
using Torvoto.Annotations;
using FenviDor.Validation;

namespace FenviDor.Hmi.Window {
    [CheckTypePublic, CheckMemberPublic]
    public enum ComponentGraphicType {
        //old:开关组件
        [System.ComponentModel.DescriptionAttribute(@"Switch")]
        [UsedImplicitly]
        Switch = 0,

        //old:数值组件
        [System.ComponentModel.DescriptionAttribute(@"Numeric")]
        [UsedImplicitly]
        NumericChar = 1,

        //old:选择器组件
        [System.ComponentModel.DescriptionAttribute(@"Selector")]
        [UsedImplicitly]
        SingleSelector = 2,

        //old:滑动选择组件
        [System.ComponentModel.DescriptionAttribute(@"Sliding")]
        [UsedImplicitly]
        Sliding = 3,
    }
}
