using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace FenviDor.AddressBrowser.Action
{
    /// <summary>
    /// Hooks the mouse gestures MouseEventTrigger listens for: a double click, a long press (the
    /// left button held LongTouchTime or longer) and a click on an element that was already selected.
    /// </summary>
    public static class MouseEvent
    {
        public static readonly TimeSpan LongTouchTime = TimeSpan.FromMilliseconds(500);

        public static void SetMouseDoubleClick(UIElement element, MouseButtonEventHandler handler)
        {
            element.MouseLeftButtonDown += (sender, e) =>
            {
                if (e.ClickCount == 2)
                {
                    handler(sender, e);
                }
            };
        }

        public static void SetMouseLongTouch(UIElement element, MouseButtonEventHandler handler)
        {
            var pressedAt = DateTime.MinValue;
            element.PreviewMouseLeftButtonDown += (sender, e) => pressedAt = DateTime.Now;
            element.PreviewMouseLeftButtonUp += (sender, e) =>
            {
                if (pressedAt != DateTime.MinValue && DateTime.Now - pressedAt >= LongTouchTime)
                {
                    handler(sender, e);
                }
                pressedAt = DateTime.MinValue;
            };
        }

        public static void SetMouseSelectedClick(UIElement element, MouseButtonEventHandler handler)
        {
            var wasSelected = false;
            element.PreviewMouseLeftButtonDown += (sender, e) => wasSelected = e.ClickCount == 1 && Selector.GetIsSelected(element);
            element.PreviewMouseLeftButtonUp += (sender, e) =>
            {
                if (wasSelected)
                {
                    handler(sender, e);
                }
                wasSelected = false;
            };
        }
    }
}
