/*
 * Gives a graphic the ability to hold child graphics, and adds recursive lookup, XAML export and
 * loading and saving of the children. A data portal create builds an empty child collection. A
 * fetch replaces that collection only when the transfer object carries a list. A save writes the
 * collection into the transfer object, creating the list if it is null, before delegating to the
 * base save. Lookups walk nested containers depth first and return the first match.
 */
using Csla;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形元素容器基类
    /// </summary>
    /// <typeparam name="T">子类类型</typeparam>
    [Serializable]
    public abstract class GraphicContainerBase<T> : GraphicBase<T>, IGraphicContainer where T : GraphicContainerBase<T>
    {
        #region 图形列表

        /// <summary>
        /// 图形列表
        /// </summary>
        public static readonly PropertyInfo<GraphicsCollection> GraphicsesProperty =
            RegisterProperty<GraphicsCollection>(c => c.Graphicses, RelationshipTypes.Child);

        /// <summary>
        /// 图形列表
        /// </summary>
        public GraphicsCollection Graphicses
        {
            get { return GetProperty(GraphicsesProperty); }
            private set { SetProperty(GraphicsesProperty, value); }
        }

        #endregion

        #region 数据门户调用

        /// <summary>
        /// 创建子对象回调方法
        /// </summary>
        /// <remarks>默认创建图形列表对象。</remarks>
        protected override void Child_Create()
        {
            // Bypassing property checks lets the private setter assign the new collection during
            // creation without running authorization or business rules.
            using (BypassPropertyChecks)
            {
                Graphicses = GraphicsCollection.CreateAsChild();
            }
            // The base create runs after the collection exists, so base logic already sees a
            // non-null Graphicses.
            base.Child_Create();
        }

        /// <summary>
        /// 获取视图Xaml
        /// </summary>
        /// <returns><see cref="XElement"/></returns>
        public override XElement GetViewXaml()
        {
            var element = base.GetViewXaml();
            foreach (var graphic in Graphicses)
            {
                // Every child must implement IGraphicsView. Child XAML is appended under the base
                // element in collection order.
                element.Add((graphic as IGraphicsView).GetViewXaml());
            }
            return element;
        }

        /// <summary>
        /// 按主键查找指定图形，支持递归。
        /// </summary>
        /// <param name="id">主键</param>
        /// <param name="graphicsType">图形类型</param>
        /// <returns>指定图形</returns>
        public IGraphic FindGraphics(Guid id, Type graphicsType)
        {
            return this.FindGraphicsInternal(id, graphicsType, this);
        }

        private IGraphic FindGraphicsInternal(Guid UniqueId, Type graphicsType, IGraphicContainer container)
        {
            // Only children whose runtime type is exactly graphicsType are kept, so subclasses are
            // not matched. Every container is also kept so that it can be searched. A container is
            // only descended into and is never itself matched by id.
            var graphics = container.Graphicses.Where(t => t.GetType() == graphicsType || t is IGraphicContainer);
            IGraphic graphic = null;
            foreach (var g in graphics)
            {
                if (g is IGraphicContainer)
                {
                    // The first hit inside a nested container ends the search. For a container
                    // holding [B (a container), C], a search for C's id first descends into B,
                    // gets null, then tests C.
                    graphic = FindGraphicsInternal(UniqueId, graphicsType, g as IGraphicContainer);
                    if (graphic != null) return graphic;
                }
                else if (g.UniqueId == UniqueId) return g;
            }
            return null;
        }

        /// <summary>
        /// 按主键查找指定图形，支持递归。
        /// </summary>
        /// <param name="componentId">标识主键</param>
        /// <returns><see cref="IGraphic"/></returns>
        [CanBeNull]
        public IGraphic Find(Guid componentId)
        {
            // The id goes through the component identifier check before any search starts.
            Hmi.IdentifierConstraint.Component.CheckIdArgument(componentId, "componentId");
            return FindInternal(componentId, this);
        }

        private IGraphic FindInternal(Guid id, IGraphicContainer container)
        {
            IGraphic graphic = null;
            // This walk has no type filter. As with FindGraphicsInternal, containers are only
            // searched and are never returned themselves.
            foreach (var g in container.Graphicses)
            {
                if (g is IGraphicContainer)
                {
                    graphic = FindInternal(id, g as IGraphicContainer);
                    if (graphic != null)
                    {
                        return graphic;
                    }
                }
                else if (g.UniqueId == id)
                {
                    return g;
                }
            }
            return null;
        }

        /// <summary>
        /// 数据填充回调方法
        /// </summary>
        /// <param name="graphicsContainerBaseDto">数据传输对象</param>
        protected void Child_Fetch(GraphicsContainerBaseDto graphicsContainerBaseDto)
        {
            if (graphicsContainerBaseDto == null)
            {
                throw new ArgumentNullException("graphicsContainerBaseDto");
            }
            using (BypassPropertyChecks)
            {
                // When the transfer object has no graphics list, the current collection is left as
                // it is.
                if (graphicsContainerBaseDto.Graphicses != null)
                {
                    Graphicses = GraphicsCollection.FetchAsChild(graphicsContainerBaseDto.Graphicses);
                }
            }
            // Container data is loaded before the base fetch fills in the inherited graphic
            // properties.
            base.Child_Fetch(graphicsContainerBaseDto);
        }

        /// <summary>
        /// 保存数据回调方法
        /// </summary>
        /// <param name="graphicsContainerBaseDto">数据传输对象</param>
        public void Save(GraphicsContainerBaseDto graphicsContainerBaseDto)
        {
            if (graphicsContainerBaseDto == null)
            {
                throw new ArgumentNullException("graphicsContainerBaseDto");
            }
            if (Graphicses != null)
            {
                if (graphicsContainerBaseDto.Graphicses == null)
                {
                    // A missing list is created with a capacity equal to the child count before
                    // the collection writes into it.
                    graphicsContainerBaseDto.Graphicses = new List<GraphicsBaseDto>(this.Graphicses.Count);
                }
                // The container's UniqueId, as a string, is passed with the list so that each
                // saved child can be tied to this container.
                Graphicses.Save(graphicsContainerBaseDto.Graphicses, UniqueId.ToString());
            }
            base.Save(graphicsContainerBaseDto);
        }

        #endregion

        #region 模型

        /// <summary>
        /// This explicit implementation exposes the same child collection as graphic models for
        /// IGraphicContainerModel consumers.
        /// </summary>
        System.Collections.Generic.IEnumerable<IGraphicModel> IGraphicContainerModel.Graphics
        {
            get { return Graphicses; }
        }

        #endregion
    }
}
