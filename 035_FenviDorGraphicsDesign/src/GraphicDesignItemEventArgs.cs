/*
 * Event data that pairs a graphic with its WPF designer item. The constructor rejects null for
 * either one, so handlers can read both properties without checking for null.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
    public class GraphicDesignItemEventArgs : EventArgs
    {
        [NotNull]
        public IGraphic Graphic { get; private set; }

        [NotNull]
        public ICSharpCode.WpfDesign.DesignItem DesignItem { get; private set; }

        public GraphicDesignItemEventArgs([NotNull] IGraphic graphic, [NotNull] ICSharpCode.WpfDesign.DesignItem designItem)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");
            if (designItem == null) throw new ArgumentNullException("designItem");
            
            this.Graphic = graphic;
            this.DesignItem = designItem;
        }
    }
}
