/*
 * Wraps one root graphic as a CSLA child business object, so several such wrappers can be gathered
 * in a clone collection. CreateAsChild sends the graphic through the child data portal, which
 * calls Child_Create to store it through the private setter.
 */
using FenviDor.GraphicsDesign;
using FenviDor.Model;
using System;


using System.Windows;

namespace FenviDor.GraphicsDesigner
{
    /// <summary>
    /// 多对象克隆数据数据结构。
    /// </summary>
    [Serializable]
    public class GraphicsCloneData : ModelBase<GraphicsCloneData>
    {
        /// <summary>
        /// 图形属性名。
        /// </summary>
        public static readonly Csla.PropertyInfo<IGraphic> GraphicsProperty = RegisterProperty<IGraphic>(c => c.Graphic, Csla.RelationshipTypes.Child);
        /// <summary>
        /// 获取或设置克隆的图形根对象。
        /// </summary>
        public IGraphic Graphic
        {
            // Reads and writes go through the registered CSLA property, so the child relationship
            // declared above applies to the stored graphic.
            get { return GetProperty(GraphicsProperty); }
            private set { SetProperty(GraphicsProperty, value); }
        }
        /// <summary>
        /// 创建子对象。
        /// </summary>
        /// <param name="graphic">根图形。</param>
        public static GraphicsCloneData CreateAsChild(IGraphic graphic)
        {
            // The child data portal passes this argument on to Child_Create.
            return Csla.DataPortal.CreateChild<GraphicsCloneData>(graphic);
        }

        /// <summary>
        /// 创建子对象。
        /// </summary>
        /// <param name="graphic">根图形。</param>
        protected void Child_Create(IGraphic graphic)
        {
            Graphic = graphic;
        }
    }

}
