using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Torvoto.Presentation
{
    /// <summary>
    /// An adorner that lays <see cref="AdornerTemplate"/> over the whole adorned element, with the element's
    /// data context as its content.
    /// </summary>
    public class AdornerWrapper : Adorner
    {
        private readonly ContentPresenter _presenter;

        public AdornerWrapper(UIElement adornedElement)
            : base(adornedElement)
        {
            _presenter = new ContentPresenter();
            var element = adornedElement as FrameworkElement;
            if (element != null)
            {
                _presenter.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding("DataContext") { Source = element });
            }

            AddVisualChild(_presenter);
            IsHitTestVisible = false;
        }

        public DataTemplate AdornerTemplate
        {
            get { return _presenter.ContentTemplate; }
            set { _presenter.ContentTemplate = value; }
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException("index");

            return _presenter;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _presenter.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _presenter.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
