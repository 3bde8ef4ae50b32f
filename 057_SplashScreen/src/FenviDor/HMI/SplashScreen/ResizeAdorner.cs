/*
 * Overlays a ResizeChrome on a content control through the WPF adorner layer. The chrome is bound
 * to the adorned item as its data context and is arranged to fill whatever bounds the adorner
 * gets.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace FenviDor.HMI.SplashScreen
{
    internal class ResizeAdorner : Adorner
    {
        private ResizeChrome chrome;
        private VisualCollection visuals;

        public ResizeAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            SnapsToDevicePixels = true;
            chrome = new ResizeChrome();
            chrome.DataContext = designerItem;
            // The collection is the adorner's only child list, which VisualChildrenCount and
            // GetVisualChild expose so the chrome renders.
            visuals = new VisualCollection(this);
            visuals.Add(chrome);
        }

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }
    }
}
