/*
 * Prepares a design surface before exposing it: the zoom control stops taking keyboard focus and
 * the surface rejects drag-and-drop, then the configured surface is kept for read-only access.
 */
using System;
using ICSharpCode.WpfDesign.Designer;

namespace DesignSurfaceSetup
{
    internal class SurfaceInitializer
    {
        private DesignSurface designSurface;

        public SurfaceInitializer(DesignSurface designSurface)
        {
            if (designSurface == null)
            {
                throw new ArgumentNullException(nameof(designSurface));
            }

            designSurface.ZoomControl.Focusable = false;
            designSurface.AllowDrop = false;

            DesignSurface = designSurface;
        }

        public DesignSurface DesignSurface
        {
            get { return designSurface; }
            private set { designSurface = value; }
        }
    }
}
