// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer): the control that shows a design
// context, with its zoom viewer and a background layer behind the designed elements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ICSharpCode.WpfDesign.Designer
{
    /// <summary>Shows the root of a design context on a design panel, over a background layer, inside a zoom viewer.</summary>
    public class DesignSurface : ContentControl
    {
        readonly ZoomScrollViewer zoomControl = new ZoomScrollViewer();
        readonly Grid layers = new Grid();
        readonly ContentControl backgroundLayer = new ContentControl();
        DesignPanel designPanel;
        DesignContext designContext;

        public DesignSurface()
        {
            layers.Children.Add(backgroundLayer);
            zoomControl.Content = layers;
            Content = zoomControl;
        }

        public ZoomScrollViewer ZoomControl { get { return zoomControl; } }

        /// <summary>Shown behind the designed elements.</summary>
        public ContentControl BackgroundLayer { get { return backgroundLayer; } }

        public DesignContext DesignContext
        {
            get { return designContext; }
            set
            {
                if (designPanel != null)
                {
                    designPanel.Context.Services.Tool.CurrentTool.Deactivate(designPanel);
                    designPanel.Child = null;
                    layers.Children.Remove(designPanel);
                    designPanel = null;
                }
                designContext = value;
                if (value == null) return;
                designPanel = new DesignPanel(value) { Child = value.RootItem == null ? null : value.RootItem.View };
                value.Services.AddService(typeof(ObraFenPanel), designPanel);
                layers.Children.Add(designPanel);
                var tools = value.Services.GetService<IToolService>() as Services.ToolService;
                if (tools != null) tools.Activate(designPanel);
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
