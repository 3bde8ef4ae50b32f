// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer): the control that shows a design
// context, with its zoom viewer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ICSharpCode.WpfDesign.Designer
{
    /// <summary>Shows the root of a design context inside a zoomable viewer.</summary>
    public class DesignSurface : ContentControl
    {
        readonly ScrollViewer zoomControl = new ScrollViewer();
        DesignContext designContext;

        public DesignSurface()
        {
            Content = zoomControl;
        }

        public ScrollViewer ZoomControl { get { return zoomControl; } }

        public DesignContext DesignContext
        {
            get { return designContext; }
            set
            {
                designContext = value;
                if (value == null)
                {
                    zoomControl.Content = null;
                    return;
                }
                var panel = new DesignPanel(value) { Child = value.RootItem == null ? null : value.RootItem.View };
                value.Services.AddService(typeof(ObraFenPanel), panel);
                zoomControl.Content = panel;
            }
        }

        /// <summary>The item and all items below it, parents first.</summary>
        public static IEnumerable<DesignItem> Descendants(DesignItem item)
        {
            if (item == null) yield break;
            yield return item;
            var content = item.ContentProperty;
            if (content == null) yield break;
            foreach (var child in content.CollectionElements.ToArray())
                foreach (var d in Descendants(child)) yield return d;
        }
    }
}
