/*
 * Carries a graphic together with its design item as event data; the constructor rejects null for
 * either, and both properties can only be set there.
 */
using System;
using Torvoto.Annotations;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    public class GraphicDesignItemEventArgs : EventArgs
    {
        [NotNull]
        public IGraphic Graphic { get; private set; }

        [NotNull]
        public DesignItem DesignItem { get; private set; }

        public GraphicDesignItemEventArgs([NotNull] IGraphic graphic, [NotNull] DesignItem designItem)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");
            if (designItem == null) throw new ArgumentNullException("designItem");
            Graphic = graphic;
            DesignItem = designItem;
        }
    }
}
