/*
 * Creates one dashed outline rectangle per factory on first request and hands out its design item,
 * registering it with the component service only if no item exists yet. A marker object shared by
 * the whole type identifies that rectangle later, so any code can tell the ghost apart from user
 * shapes without holding a factory reference.
 */
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GhostRectangles {
    internal class GhostRectangleFactory : DesignItemAccess.ObraFenItemProvider {
        private readonly IComponentService componentService;
	    private Rectangle ghostRectangle;
	    /// <summary>
	    /// One object instance shared by all factories; identity, not value, is what marks a ghost.
	    /// </summary>
	    private static readonly object GhostTag;
	    
        public GhostRectangleFactory(IComponentService componentService) {
            if(componentService == null) throw new System.ArgumentNullException("componentService");
            this.componentService = componentService;
        }
        
        public DesignItem GetDesignItem5() {
            return this.GetGhostDesignItem();
        }

        private DesignItem GetGhostDesignItem() {
            // Built on first call and reused, so every later call maps to the same view.
            if(this.ghostRectangle == null) {
				this.ghostRectangle = CreateGhostRectangle();
            }

            // The lookup comes first, so the rectangle is registered only once, on the first miss.
            return this.componentService.GetDesignItem(this.ghostRectangle) ?? this.componentService.RegisterComponentForDesigner(this.ghostRectangle);
        }

        private static Rectangle CreateGhostRectangle() {
            var rectangle = new Rectangle {
                SnapsToDevicePixels = true,
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeThickness = 1,
                Tag = GhostTag,
                StrokeDashArray = new DoubleCollection { 4, 4 },
                IsHitTestVisible = false,
            };
            // The top z-index draws it above any sibling in a Panel.
            Panel.SetZIndex(rectangle, int.MaxValue);
            return rectangle;
        }

        public static bool IsGhostElement(object o) {
            var element = o as Rectangle;
            // Tag is typed object, so == compares references: only a Rectangle tagged with this
            // exact instance matches.
            return element != null && element.Tag != null && element.Tag == GhostTag;
        }

        /// <summary>
        /// Runs before any member is used, so GhostTag is set before CreateGhostRectangle or
        /// IsGhostElement read it.
        /// </summary>
        static GhostRectangleFactory() {
            GhostTag = new object();
        }
    }
}
