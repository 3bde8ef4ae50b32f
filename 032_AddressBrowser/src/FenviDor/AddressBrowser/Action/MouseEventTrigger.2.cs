/*
 * Lets interaction triggers run their actions on custom mouse gestures. When attached to a
 * UIElement, MouseEventTrigger reads EventName once and passes the matching MouseEvent setter a
 * handler that invokes the trigger's actions with the event's arguments.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace FenviDor.AddressBrowser.Action
{
    public enum EventName
    {
        MouseDoubleClick, // 双击事件
        MouseLongTouch, // 长按触发
        MouseSelectedClick // 选中单击
    }
    /// <summary>
    /// 自定义Behavior用于处理鼠标触发相关事件
    /// </summary>
    public class MouseEventTrigger : TriggerBase<UIElement>
    {
        public EventName EventName { get; set; }


        protected override void OnAttached()
        {
            base.OnAttached();
            // EventName is read only here, so it must be set before attachment. Changing it later
            // registers no new handler.
            if (EventName == EventName.MouseDoubleClick)
                MouseEvent.SetMouseDoubleClick(AssociatedObject, (sender, e) => InvokeActions(e));
            else if (EventName == EventName.MouseLongTouch)
                MouseEvent.SetMouseLongTouch(AssociatedObject, (sender, e) => InvokeActions(e));
            else if (EventName == EventName.MouseSelectedClick)
                MouseEvent.SetMouseSelectedClick(AssociatedObject, (sender, e) => InvokeActions(e));
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
    }
}
