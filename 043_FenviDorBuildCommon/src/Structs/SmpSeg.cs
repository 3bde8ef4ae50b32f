/*
 * Treats a data-sampling segment as a list of references to SmpLog records, giving the list base
 * its element factory, pointer type name and display names.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>数据采样（实时曲线,大数据采样）
    /// </summary>
    public partial class SmpSeg : ReferenceList<SmpLog>
    {
        /// <param name="index">第n个指针，对应的名称</param>
        protected override string GetFieldName(int index)
        {
            // Names are one-based: index 0 becomes 数据采样_1.
            return string.Format("数据采样_{0}", index + 1);
        }


        /// <summary>
        /// 获取指针类型
        /// </summary>
        protected override string GetTypeName()
        {
            return "->SmpLog";
        }

        /// <summary>
        /// 创建对象，由子类来实现
        /// </summary>
        protected override SmpLog CreateObject()
        {
            return new SmpLog();
        }
    }
}
