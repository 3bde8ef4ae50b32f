using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 条件控制表达式引用列表
    /// </summary>
    [Serializable]
    public partial class CondLogicOffsTab : ObjectOffsetTab<CondLogic> {

    }
}
