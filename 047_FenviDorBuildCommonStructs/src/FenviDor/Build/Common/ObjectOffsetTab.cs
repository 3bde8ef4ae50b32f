/*
 * Reference list whose offset fields are named "_offs[0]", "_offs[1]" and so on.
 */
namespace FenviDor.Build.Common
{
    /// <summary>
    /// 对象引用表基类
    /// </summary>
    internal abstract class ObjectOffsetTab<T> : ReferenceList<T> where T : StructBase
    {
        protected override string GetFieldName(int index)
        {
            return string.Format("_offs[{0}]", index);
        }
    }
}
