/*
 * Keeps graphic entities, their design items, the graphics storage and the binder in step, so that
 * adding or removing a graphic also updates all four and can be undone. Insertion puts the graphic
 * into a container's collection, then registers and binds it. Removal unregisters and unbinds it,
 * then takes it out of the collection. If a transaction is current, each change is first recorded
 * there as a reversible edit. Those edits replay the change through the same DoAddCommand and
 * DoRemoveCommand helpers, which touch only storage and binding and not the container collection.
 */
using System;
using System.Linq;
using FenviDor.GraphicsDesign;
using Reversible;
using ICSharpCode.WpfDesign;

namespace GraphicsDesignBinding
{
    /// <summary>
    /// 定义基本图形处理命令。无命令行为以及无可视实例。
    /// </summary>
    abstract class GraphicsDesignBase
    {
        /// <summary>
        /// Set once by the constructor and guaranteed non-null afterwards, so subclasses and the
        /// nested edit classes can use them without checks.
        /// </summary>
        protected readonly IGraphicsProvider Provider;
        protected readonly IGraphicsStorage Storage;
        protected readonly IGraphicBinder Binder;

        /// <summary>
        /// 由子类初始化该编辑命令对象。
        /// </summary>
        /// <param name="provider">图形数据提供对象。</param>
        /// <param name="storage">图形存贮仓库对象。</param>
        /// <param name="binder">图绑定交换对象。</param>
        protected GraphicsDesignBase(
            IGraphicsProvider provider,
            IGraphicsStorage storage,
            IGraphicBinder binder)
        {
            // All three collaborators are checked before any is assigned, so a failed construction
            // leaves no half-built object.
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }
            if (storage == null)
            {
                throw new ArgumentNullException("storage");
            }
            if (binder == null)
            {
                throw new ArgumentNullException("binder");
            }
            this.Provider = provider;
            this.Storage = storage;
            this.Binder = binder;
        }

        /// <summary>
        /// 定义添加图形并绑定。若当前事务不为空，则同时记录添加的编辑操作。
        /// </summary>
        /// <param name="containerInfo">容器信息。</param>
        /// <param name="graphic">图形实体。</param>
        /// <param name="designItem">关联设计对象。</param>
        protected void InsertGraphic(
            IGraphicContainer containerInfo,
            IGraphic graphic, 
            DesignItem designItem)
        {
            if (containerInfo == null)
            {
                throw new ArgumentNullException("containerInfo");
            }
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            // The collection gets the graphic only if no entry shares its UniqueId, so inserting
            // the same graphic twice keeps one entry. The storage and binder calls below still run
            // on every call.
            if (containerInfo.Graphicses.All(x => x.UniqueId != graphic.UniqueId))
            {
                containerInfo.Graphicses.Add(graphic);
            }
            // The edit is created with its reversed flag false, so the first Reverse call on it
            // will undo this insertion. Without a current transaction, the change is applied but
            // cannot be undone.
            if (Transaction.Current != null)
            {
                Transaction.Current
                    .AddEdit(new GraphicInsertEdit(this, designItem, graphic, GetInsertLabel()));
            }
            // Storage registration and binding happen after the collection update and after the
            // edit is recorded.
            DoAddCommand(graphic, designItem);
        }

        /// <summary>
        /// 定义从指定图形集合移除图形对象并解绑的编辑操作。
        /// </summary>
        /// <param name="containerInfo">包含图形集合并能提供编辑操作后处理方法的容器的信息。</param>
        /// <param name="graphic">图形实体。</param>
        protected void RemoveGraphic2(
            IGraphicContainer containerInfo,
            IGraphic graphic)
        {
            DesignItem designItem;
            if (containerInfo == null)
            {
                throw new ArgumentNullException("containerInfo");
            }
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }
            // The design item comes from the provider rather than from the caller, so the graphic
            // must already have a design item there. A null result is reported as an
            // ArgumentNullException naming designItem.
            designItem = Provider.GetDesignItem(graphic);
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            // Recorded before anything changes. Undoing this edit re-adds and re-binds the graphic
            // through DoAddCommand.
            if (Transaction.Current != null)
            {
                Transaction.Current
                    .AddEdit(new GraphicRemoveEdit(this, designItem, graphic, GetRemoveLabel()));
            }
            // Storage and binding are released first, while the graphic is still in the
            // collection. It is then removed, and ClearDelete is called on the collection as the
            // final step.
            DoRemoveCommand(graphic, designItem);
            containerInfo.Graphicses.Remove(graphic);
            containerInfo.Graphicses.ClearDelete();
        }

        /// <summary>
        /// 定义从指定图形集合移除设计对象所对应的图形并解绑的编辑操作。
        /// </summary>
        /// <param name="containerInfo">包含图形集合并能提供编辑操作后处理方法的容器的信息。</param>
        /// <param name="designItem">要移除的图形的设计对象。</param>
        protected void RemoveGraphicByItem(
            IGraphicContainer containerInfo,
            DesignItem designItem)
        {
            IGraphic graphic;
            if (containerInfo == null)
            {
                throw new ArgumentNullException("containerInfo");
            }
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            // Mirror of RemoveGraphic2: here the caller supplies the design item, and the graphic
            // is looked up from the provider. A missing graphic throws before any edit is recorded
            // or any state changes.
            graphic = Provider.GetGraphic(designItem);
            if (graphic == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (Transaction.Current != null)
            {
                Transaction.Current
                    .AddEdit(new GraphicRemoveEdit(this, designItem, graphic, GetRemoveLabel()));
            }
            // Same order as RemoveGraphic2: unregister and unbind, remove from the collection,
            // then call ClearDelete.
            DoRemoveCommand(graphic, designItem);
            containerInfo.Graphicses.Remove(graphic);
            containerInfo.Graphicses.ClearDelete();
        }

        /// <summary>
        /// 定义添加图形并做绑定的实际操作。
        /// </summary>
        /// <param name="addedGraphic">添加的图形。</param>
        /// <param name="designItem">对应图形的设计对象。</param>
        private void DoAddCommand(IGraphic addedGraphic, DesignItem designItem)
        {
            //绑定。
            Storage.AddGraphic(addedGraphic, designItem);
            //建立图形和视图对象联系。
            Binder.BindGraphic(addedGraphic, designItem);
        }

        /// <summary>
        /// 定义移除图形并做解绑的实际操作。
        /// </summary>
        /// <param name="removedGraphic">移除的图形。</param>
        /// <param name="designItem">对应图形的设计对象。</param>
        private void DoRemoveCommand(IGraphic removedGraphic, DesignItem designItem)
        {
            //取消绑定。
            Storage.RemoveGraphic(removedGraphic, designItem);
            //取消建立图形和视图对象联系。
            Binder.UnbindGraphic(removedGraphic, designItem);
        }

        /// <summary>
        /// 作为子类，必须重载该方法以作为编辑命令中元素添加操作的命令名称。
        /// </summary>
        protected abstract string GetInsertLabel();

        /// <summary>
        /// 作为子类，必须重载该方法以作为编辑命令中元素删除操作的命令名称。
        /// </summary>
        protected abstract string GetRemoveLabel();

        /// <summary>
        /// 图形添加的可逆编辑操作。
        /// </summary>
        private class GraphicInsertEdit : Edit
        {
            /// <summary>
            /// Captures everything needed to replay the insertion later, including the owner, whose
            /// private helpers it calls.
            /// </summary>
            private readonly DesignItem designItem;
            private readonly IGraphic graphic;
            private readonly string name;
            private readonly GraphicsDesignBase owner;
            /// <summary>
            /// True while the insertion is undone. It starts false because the edit is recorded
            /// when the insertion happens.
            /// </summary>
            private bool reversed;

            public GraphicInsertEdit(
                GraphicsDesignBase owner,
                DesignItem designItem,
                IGraphic graphic,
                string name)
            {
                this.owner = owner;
                this.designItem = designItem;
                this.graphic = graphic;
                this.name = name;
            }

            /// <summary>
            /// Re-applies only storage registration and binding; the container collection is left
            /// as it is.
            /// </summary>
            private void Redo()
            {
                owner.DoAddCommand(graphic, designItem);
            }

            private void Undo()
            {
                owner.DoRemoveCommand(graphic, designItem);
            }

            public override string Name
            {
                get { return name; }
            }

            /// <summary>
            /// Toggles between undone and done on each call. For example, the first call removes
            /// the graphic from storage and unbinds it (reversed becomes true), and the second call
            /// adds and binds it again (reversed becomes false). Returning this lets the same
            /// object act as its own inverse.
            /// </summary>
            public override Edit Reverse()
            {
                if (!reversed)
                {
                    Undo();
                    reversed = true;
                }
                else
                {
                    Redo();
                    reversed = false;
                }
                return this;
            }
        }

        /// <summary>
        /// 图形移除的可逆编辑操作。
        /// </summary>
        private class GraphicRemoveEdit : Edit
        {
            /// <summary>
            /// Same captured state as the insert edit, but the meanings of Redo and Undo are
            /// swapped.
            /// </summary>
            private readonly DesignItem designItem;
            private readonly IGraphic graphic;
            private readonly string name;
            private readonly GraphicsDesignBase owner;
            /// <summary>
            /// True while the removal is undone, meaning the graphic is bound again.
            /// </summary>
            private bool reversed;

            public GraphicRemoveEdit(
                GraphicsDesignBase owner,
                DesignItem designItem,
                IGraphic graphic,
                string name)
            {
                this.owner = owner;
                this.designItem = designItem;
                this.graphic = graphic;
                this.name = name;
            }

            /// <summary>
            /// Redoing a removal unregisters and unbinds the graphic again.
            /// </summary>
            private void Redo()
            {
                owner.DoRemoveCommand(graphic, designItem);
            }

            private void Undo()
            {
                // Undoing a removal re-registers and re-binds the graphic. It is not put back into
                // the container collection.
                owner.DoAddCommand(graphic, designItem);
            }

            public override string Name
            {
                get { return name; }
            }

            /// <summary>
            /// The first call restores the removed graphic's storage and binding, and the next call
            /// removes them again, alternating from then on.
            /// </summary>
            public override Edit Reverse()
            {
                if (!reversed)
                {
                    Undo();
                    reversed = true;
                }
                else
                {
                    Redo();
                    reversed = false;
                }
                return this;
            }
        }
    }
}
