/*
 * Specialises the offset table base for StateItm elements by supplying the pointer type name and a
 * factory for new StateItm objects.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 多状态显示元件
    /// </summary>
    public partial class StateItmOffsTab : ObjectOffsetTab<StateItm>
    {
        /// <summary>
        /// 获取指针类型
        /// </summary>
        protected override string GetTypeName()
        {
            return "->StateItm";
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        protected override StateItm CreateObject()
        {
            return new StateItm();
        }
    }
}
