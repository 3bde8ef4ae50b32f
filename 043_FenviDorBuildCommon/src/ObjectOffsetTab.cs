/*
 * Names each entry of a ReferenceList "_offs[i]". The reading of the count and the relative
 * offsets is inherited unchanged.
 */
using System;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 对象设置表.
    /// </summary>
    /// <typeparam name="T">引用的类型.</typeparam>
    public abstract partial class ObjectOffsetTab<T> : ReferenceList<T> 
        where T : StructBase
    {
        /// <summary>
        /// 根据索引获取字段名.
        /// </summary>
        protected override string GetFieldName(int index)
        {
            return string.Format("_offs[{0}]", index);
        }
    }
}
