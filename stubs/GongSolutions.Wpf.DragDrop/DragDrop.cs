// Stand-in for GongSolutions.Wpf.DragDrop, drop side: an element marked IsDropTarget asks its DropHandler (else its
// DataContext) through IDropTarget whether and how a drag may drop, shows the adorner it names, and hands it the drop.
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        void DragOver(DropInfo dropInfo);
        void Drop(DropInfo dropInfo);
    }

    /// <summary>What is being dragged over which element, and the handler's answer.</summary>
    public class DropInfo
    {
        public DropInfo(object sender, DragEventArgs e)
        {
            DragEventArgs = e;
            VisualTarget = sender as UIElement;
            var formats = e.Data.GetFormats();
            Data = formats.Length == 0 ? null : e.Data.GetData(formats[0]);
            DropPosition = VisualTarget == null ? new Point() : e.GetPosition(VisualTarget);
            Effects = DragDropEffects.None;
        }

        public object Data { get; private set; }
        public DragEventArgs DragEventArgs { get; private set; }
        public UIElement VisualTarget { get; private set; }
        public Point DropPosition { get; private set; }
        public DragDropEffects Effects { get; set; }
        /// <summary>The type of DropTargetAdorner to show while over the target; null for none.</summary>
        public Type DropTargetAdorner { get; set; }
    }

    public abstract class DropTargetAdorner : Adorner
    {
        protected DropTargetAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        public DropInfo DropInfo { get; set; }
    }

    /// <summary>A line across the target at the drop position.</summary>
    public class DropTargetInsertionAdorner : DropTargetAdorner
    {
        public DropTargetInsertionAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (DropInfo == null)
            {
                return;
            }
            var y = DropInfo.DropPosition.Y;
            drawingContext.DrawLine(new Pen(SystemColors.HighlightBrush, 2), new Point(0, y), new Point(AdornedElement.RenderSize.Width, y));
        }
    }

    public static class DragDrop
    {
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty =
            DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));

        private static DropTargetAdorner shownAdorner;

        public static bool GetIsDropTarget(UIElement target) { return (bool)target.GetValue(IsDropTargetProperty); }
        public static void SetIsDropTarget(UIElement target, bool value) { target.SetValue(IsDropTargetProperty, value); }
        public static IDropTarget GetDropHandler(UIElement target) { return (IDropTarget)target.GetValue(DropHandlerProperty); }
        public static void SetDropHandler(UIElement target, IDropTarget value) { target.SetValue(DropHandlerProperty, value); }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewDragEnter -= OnDragOver;
            element.PreviewDragOver -= OnDragOver;
            element.PreviewDragLeave -= OnDragLeave;
            element.PreviewDrop -= OnDrop;
            if ((bool)e.NewValue)
            {
                element.AllowDrop = true;
                element.PreviewDragEnter += OnDragOver;
                element.PreviewDragOver += OnDragOver;
                element.PreviewDragLeave += OnDragLeave;
                element.PreviewDrop += OnDrop;
            }
            else
            {
                element.AllowDrop = false;
            }
        }

        private static IDropTarget HandlerOf(object sender)
        {
            var element = (UIElement)sender;
            return GetDropHandler(element) ?? (element as FrameworkElement)?.DataContext as IDropTarget;
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            var handler = HandlerOf(sender);
            if (handler == null)
            {
                return;
            }
            var info = new DropInfo(sender, e);
            handler.DragOver(info);
            ShowAdorner(info);
            e.Effects = info.Effects;
            e.Handled = true;
        }

        private static void OnDragLeave(object sender, DragEventArgs e)
        {
            HideAdorner();
            e.Handled = true;
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            HideAdorner();
            var handler = HandlerOf(sender);
            if (handler == null)
            {
                return;
            }
            var info = new DropInfo(sender, e);
            handler.DragOver(info);
            if (info.Effects != DragDropEffects.None)
            {
                handler.Drop(info);
            }
            e.Effects = info.Effects;
            e.Handled = true;
        }

        private static void ShowAdorner(DropInfo info)
        {
            if (info.DropTargetAdorner == null || info.VisualTarget == null)
            {
                HideAdorner();
                return;
            }
            if (shownAdorner == null || shownAdorner.GetType() != info.DropTargetAdorner || shownAdorner.AdornedElement != info.VisualTarget)
            {
                HideAdorner();
                var layer = AdornerLayer.GetAdornerLayer(info.VisualTarget);
                if (layer == null)
                {
                    return;
                }
                shownAdorner = (DropTargetAdorner)Activator.CreateInstance(info.DropTargetAdorner, info.VisualTarget);
                layer.Add(shownAdorner);
            }
            shownAdorner.DropInfo = info;
            shownAdorner.InvalidateVisual();
        }

        private static void HideAdorner()
        {
            if (shownAdorner != null)
            {
                AdornerLayer.GetAdornerLayer(shownAdorner.AdornedElement)?.Remove(shownAdorner);
                shownAdorner = null;
            }
        }
    }
}
