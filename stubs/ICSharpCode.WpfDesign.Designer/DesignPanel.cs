// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer): the panel that holds the designed
// root element and finds the design item under the mouse.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ICSharpCode.WpfDesign.Designer
{
    /// <summary>Holds the root view of a design context; registered as its design panel.</summary>
    public class DesignPanel : Decorator, ObraFenPanel
    {
        public DesignPanel(DesignContext context)
        {
            Context = context;
            IsAdornerLayerHitTestVisible = true;
            AllowDrop = true;
        }

        public DesignContext Context { get; private set; }

        /// <summary>Whether the adorners take hits; the stand-in keeps the setting (it lays out no adorner layer of its own).</summary>
        public bool IsAdornerLayerHitTestVisible { get; set; }

        /// <summary>The design item of the topmost element at the position; the root item where none is hit and the surface counts.</summary>
        public DesignPanelHitTestResult HitTest(Point mousePosition, bool testAdorners, bool testDesignSurface)
        {
            var result = DesignPanelHitTestResult.NoHit;
            var view = Context.Services.View;
            VisualTreeHelper.HitTest(this, null, r =>
            {
                var model = view == null ? null : view.GetModel(r.VisualHit);
                if (model == null) return HitTestResultBehavior.Continue;
                result = new DesignPanelHitTestResult(r.VisualHit as Visual) { ModelHit = model };
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(mousePosition));
            if (result.ModelHit == null && testDesignSurface && Context.RootItem != null)
                result = new DesignPanelHitTestResult(this) { ModelHit = Context.RootItem };
            return result;
        }
    }
}
