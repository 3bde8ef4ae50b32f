/*
 * Keeps a graphic, the design item it belongs to, a container's graphic list, a storage and a
 * binder in step, and records each change as an undoable edit when a transaction is open.
 * Subclasses call the protected add, remove and detach methods and supply the edit names. Those
 * methods check their arguments, update the container, add an edit to
 * Reversible.Transaction.Current if one exists, and then call the private Attach or Detach. The
 * nested edit classes call the same Attach and Detach when they are reversed, so every storage and
 * binder change goes through one path.
 */
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using ICSharpCode.WpfDesign;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GraphicsBinding
{
    internal abstract class GraphicBindingBase
    {
        /// <summary>
        /// The constructor sets all three collaborators once and rejects null, so they are never
        /// null afterwards.
        /// </summary>
        protected readonly IGraphicBinder Binder;
        protected readonly IGraphicsProvider Provider;
        protected readonly IGraphicsStorage Storage;

        /// <summary>
        /// Undo record for an add. The first Reverse detaches the graphic, the next one reattaches
        /// it, and so on alternately. It returns itself, so one object serves as both the undo and
        /// the redo edit. Reversing touches only storage and binder, never the container's graphic
        /// list.
        /// </summary>
        private class AddGraphicEdit : Reversible.Edit
        {
            private readonly DesignItem designItem;

            private readonly IGraphic graphic;

            private readonly string name;

            private readonly GraphicBindingBase owner;

            /// <summary>
            /// True while the add is undone. Each call to Reverse flips it.
            /// </summary>
            private bool reversed;

            public AddGraphicEdit(GraphicBindingBase owner, DesignItem designItem, IGraphic graphic, string name)
            {
                this.owner = owner;
                this.designItem = designItem;
                this.graphic = graphic;
                this.name = name;
            }

            private void InvokeAttach()
            {
                owner.Attach(graphic, designItem);
            }

            private void InvokeDetach()
            {
                owner.Detach(graphic, designItem);
            }

            public override string Name
            {
                get { return name; }
            }

            public override Reversible.Edit Reverse()
            {
                if (!reversed)
                {
                    InvokeDetach();
                    reversed = true;
                }
                else
                {
                    InvokeAttach();
                    reversed = false;
                }
                return this;
            }
        }

        /// <summary>
        /// Mirror of AddGraphicEdit for a removal: the first Reverse reattaches the graphic, the
        /// second detaches it again. The container's list is likewise left alone.
        /// </summary>
        private class RemoveGraphicEdit : Reversible.Edit
        {
            private readonly DesignItem designItem;

            private readonly IGraphic graphic;

            private readonly string name;

            private readonly GraphicBindingBase owner;

            private bool reversed;

            public RemoveGraphicEdit(GraphicBindingBase owner, DesignItem designItem, IGraphic graphic, string name)
            {
                this.owner = owner;
                this.designItem = designItem;
                this.graphic = graphic;
                this.name = name;
            }

            private void InvokeDetach()
            {
                owner.Detach(graphic, designItem);
            }

            private void InvokeAttach()
            {
                owner.Attach(graphic, designItem);
            }

            public override string Name
            {
                get { return name; }
            }

            public override Reversible.Edit Reverse()
            {
                if (!reversed)
                {
                    InvokeAttach();
                    reversed = true;
                }
                else
                {
                    InvokeDetach();
                    reversed = false;
                }
                return this;
            }
        }

        protected GraphicBindingBase(IGraphicsProvider provider, IGraphicsStorage storage, IGraphicBinder binder)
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
            Provider = provider;
            Storage = storage;
            Binder = binder;
        }

        protected void AddGraphic2(IGraphicContainer containerInfo, IGraphic graphic, DesignItem designItem)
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
            // The graphic is added only if no entry shares its UniqueId, so adding it twice leaves
            // a single list entry. Attach still runs either way. Both sides are cast to
            // IGraphicModel, so an object that does not implement it throws InvalidCastException.
            if (containerInfo.Graphicses.All(x => ((IGraphicModel)x).UniqueId != ((IGraphicModel)graphic).UniqueId))
            {
                containerInfo.Graphicses.Add(graphic);
            }
            // The edit is registered before Attach runs, and only while a transaction is open.
            // Without a transaction the add is applied but cannot be undone.
            if (Reversible.Transaction.Current != null)
            {
                Reversible.Transaction.Current.AddEdit(new AddGraphicEdit(this, designItem, graphic, GetAddEditName()));
            }
            Attach(graphic, designItem);
        }

        protected void RemoveGraphic2(IGraphicContainer containerInfo, IGraphic graphic)
        {
            if (containerInfo == null)
            {
                throw new ArgumentNullException("containerInfo");
            }
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }
            // The design item comes from the provider rather than from the caller. If none is
            // found, ArgumentNullException is thrown before anything changes.
            DesignItem designItem = Provider.GetDesignItem(graphic);
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            if (Reversible.Transaction.Current != null)
            {
                Reversible.Transaction.Current.AddEdit(new RemoveGraphicEdit(this, designItem, graphic, GetRemoveEditName()));
            }
            // Storage and binder are released first. Then the graphic leaves the container's list
            // and ClearDelete is called on that list.
            Detach(graphic, designItem);
            containerInfo.Graphicses.Remove(graphic);
            containerInfo.Graphicses.ClearDelete();
        }

        /// <summary>
        /// Does the same as RemoveGraphic2 but starts from the design item. The provider maps the
        /// item to its graphic, and a missing graphic throws before any edit is recorded.
        /// </summary>
        protected void DetachGraphic(IGraphicContainer containerInfo, DesignItem designItem)
        {
            if (containerInfo == null)
            {
                throw new ArgumentNullException("containerInfo");
            }
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            IGraphic graphic = Provider.GetGraphic(designItem);
            if (graphic == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (Reversible.Transaction.Current != null)
            {
                Reversible.Transaction.Current.AddEdit(new RemoveGraphicEdit(this, designItem, graphic, GetRemoveEditName()));
            }
            Detach(graphic, designItem);
            containerInfo.Graphicses.Remove(graphic);
            containerInfo.Graphicses.ClearDelete();
        }

        /// <summary>
        /// The graphic is stored before it is bound. Detach removes it from storage and unbinds it
        /// in that same order.
        /// </summary>
        private void Attach(IGraphic graphic, DesignItem designItem)
        {
            Storage.AddGraphic(graphic, designItem);
            Binder.BindGraphic(graphic, designItem);
        }

        private void Detach(IGraphic graphic, DesignItem designItem)
        {
            Storage.RemoveGraphic(graphic, designItem);
            Binder.UnbindGraphic(graphic, designItem);
        }

        /// <summary>
        /// Supplies the name of each recorded add or remove edit. It is called only while a
        /// transaction is open, once per edit.
        /// </summary>
        protected abstract string GetAddEditName();

        protected abstract string GetRemoveEditName();
    }
}
