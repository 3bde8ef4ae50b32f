/*
 * Holds GraphicsCloneData items, each wrapping one root graphic, as a CSLA list object.
 */
using FenviDor.Model;
using System;



namespace FenviDor.GraphicsDesigner
{
    /// <summary>
    /// 多对象克隆数据数据结构集合。
    /// </summary>
    [Serializable]
    public class GraphicsCloneDataCollection : ModelListBase<GraphicsCloneDataCollection, GraphicsCloneData>
    {
        /// <summary>
        /// 创建数据承载。
        /// </summary>
        /// <returns></returns>
        public static GraphicsCloneDataCollection Create()
        {
            // Uses the root data portal, not CreateChild, so the collection is built as a
            // top-level object that owns its child items.
            return Csla.DataPortal.Create<GraphicsCloneDataCollection>();
        }
    }

}
