/*
 * Attaches graphics to design items and detaches them, keeping a container's graphic list, a
 * storage and a binder in step. When a transaction is open, each change is also recorded as an
 * undoable edit. Attaching adds the graphic to the container only if no graphic with the same
 * UniqueId is already there, records the edit, then stores and binds it. Detaching records the
 * edit first, then removes and unbinds, then removes from the container list and calls
 * ClearDelete. The edits reverse by flipping a flag, so repeated Reverse calls alternate undo and
 * redo, and they only touch storage and binder, never the container list.
 */
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using Reversible;
using System;
using System.Linq;

namespace GraphicsDesignEditing
{
    internal abstract class GraphicEditorBase
    {
        protected readonly IGraphicBinder binder;
        protected readonly IGraphicsProvider provider;
        protected readonly IGraphicsStorage storage;
        /// <summary>
        /// Supplies the name given to each attach edit recorded in the current transaction.
        /// </summary>
        protected abstract string AddEditName();
        /// <summary>
        /// Supplies the name given to each detach edit recorded in the current transaction.
        /// </summary>
        protected abstract string RemoveEditName();
        /// <summary>
        /// All three dependencies are used on every attach and detach path, so a null one is
        /// rejected here rather than failing later.
        /// </summary>
        protected GraphicEditorBase(IGraphicsProvider provider, IGraphicsStorage storage, IGraphicBinder binder)
        {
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
            this.provider = provider;
            this.storage = storage;
            this.binder = binder;
        }

        protected void AttachGraphic(IGraphicContainer containerInfo, IGraphic graphic, DesignItem designItem)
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
            // Duplicates are judged by UniqueId, not by reference: if the list already holds a
            // graphic with the same id, nothing is added, but the graphic is still stored, bound
            // and recorded below.
            if (containerInfo.Graphicses.All((IGraphic x) => x.UniqueId != graphic.UniqueId))
            {
                containerInfo.Graphicses.Add(graphic);
            }
            // Without an open transaction the change still happens but leaves no edit, so it
            // cannot be undone.
            if (Transaction.Current != null)
            {
                Transaction.Current.AddEdit(new AttachGraphicEdit(this, designItem, graphic, AddEditName()));
            }
            AddAndBindGraphic(graphic, designItem);
        }

        protected void DetachGraphic(IGraphicContainer containerInfo, IGraphic graphic)
        {
            if (containerInfo == null)
            {
                throw new ArgumentNullException("containerInfo");
            }
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }
            // The design item is looked up from the graphic; if the provider has none, an
            // ArgumentNullException is thrown before any edit is recorded or anything is removed.
            DesignItem designItem = provider.GetDesignItem(graphic);
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            if (Transaction.Current != null)
            {
                Transaction.Current.AddEdit(new DetachGraphicEdit(this, designItem, graphic, RemoveEditName()));
            }
            // Storage and binding are undone before the graphic leaves the container list, the
            // reverse order of AttachGraphic.
            RemoveAndUnbindGraphic(graphic, designItem);
            containerInfo.Graphicses.Remove(graphic);
            containerInfo.Graphicses.ClearDelete();
        }

        /// <summary>
        /// Same steps as DetachGraphic, but starting from the design item and resolving the graphic
        /// through the provider.
        /// </summary>
        protected void DetachGraphicItem(IGraphicContainer containerInfo, DesignItem designItem)
        {
            if (containerInfo == null)
            {
                throw new ArgumentNullException("containerInfo");
            }
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            // A design item with no graphic throws here, before any edit is recorded.
            IGraphic graphics = provider.GetGraphic(designItem);
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (Transaction.Current != null)
            {
                Transaction.Current.AddEdit(new DetachGraphicEdit(this, designItem, graphics, RemoveEditName()));
            }
            RemoveAndUnbindGraphic(graphics, designItem);
            containerInfo.Graphicses.Remove(graphics);
            containerInfo.Graphicses.ClearDelete();
        }

        /// <summary>
        /// Shared by AttachGraphic and by both edit classes, so undo and redo repeat exactly the
        /// storage and binder steps of a live attach.
        /// </summary>
        private void AddAndBindGraphic(IGraphic graphic, DesignItem designItem)
        {
            storage.AddGraphic(graphic, designItem);
            binder.BindGraphic(graphic, designItem);
        }

        private void RemoveAndUnbindGraphic(IGraphic graphic, DesignItem designItem)
        {
            storage.RemoveGraphic(graphic, designItem);
            binder.UnbindGraphic(graphic, designItem);
        }

        /// <summary>
        /// Created after the attach, so the first Reverse undoes it by detaching, the next redoes
        /// it, and so on.
        /// </summary>
        private class AttachGraphicEdit : Edit
        {
            private readonly DesignItem designItem;
            private readonly IGraphic graphic;
            private readonly string name;
            private readonly GraphicEditorBase editor;
            /// <summary>
            /// False while the attach is in effect; each Reverse flips it.
            /// </summary>
            private bool reversed;

            public AttachGraphicEdit(GraphicEditorBase editor, DesignItem designItem, IGraphic graphic, string name)
            {
                this.designItem = designItem;
                this.graphic = graphic;
                this.name = name;
                this.editor = editor;
            }
            private void DoAttach()
            {
                editor.AddAndBindGraphic(graphic, designItem);
            }
            private void DoDetach()
            {
                editor.RemoveAndUnbindGraphic(graphic, designItem);
            }

            public override string Name
            {
                get
                {
                    return name;
                }
            }

            public override Edit Reverse()
            {
                if (!reversed)
                {
                    DoDetach();
                    reversed = true;
                }
                else
                {
                    DoAttach();
                    reversed = false;
                }
                // Returns itself, so the same object serves as both the undo and the redo edit.
                return this;
            }
        }


        /// <summary>
        /// Created after the detach, so the first Reverse undoes it by re-attaching, the next
        /// detaches again.
        /// </summary>
        private class DetachGraphicEdit : Edit
        {
            private readonly DesignItem designItem;
            private readonly IGraphic graphic;
            private readonly string name;
            private readonly GraphicEditorBase editor;
            /// <summary>
            /// False while the detach is in effect, true after an undo has re-attached the graphic.
            /// </summary>
            private bool reversed;

            public DetachGraphicEdit(GraphicEditorBase graphicsGroupBinder, DesignItem designItem, IGraphic graphic, string name)
            {
                this.designItem = designItem;
                this.graphic = graphic;
                this.name = name;
                editor = graphicsGroupBinder;
            }

            private void DoDetach()
            {
                editor.RemoveAndUnbindGraphic(graphic, designItem);
            }

            private void DoAttach()
            {
                editor.AddAndBindGraphic(graphic, designItem);
            }

            public override string Name
            {
                get
                {
                    return name;
                }
            }

            public override Edit Reverse()
            {
                if (reversed)
                {
                    DoDetach();
                    reversed = false;
                }
                else
                {
                    DoAttach();
                    reversed = true;
                }
                return this;
            }
        }
    }

}
