/*
 * A Blend interactivity trigger that fires its actions on one custom mouse gesture, chosen by
 * EventName. OnAttached registers a handler through the MouseEvent setter for double click, long
 * touch or selected click. That handler passes the event args on to InvokeActions.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace FenviDor.AddressBrowser.Action
{
    public enum EventName { MouseDoubleClick, MouseLongTouch, MouseSelectedClick }
    /// <summary>
    /// 鼠标触发器，通过自己添加的鼠标双击，长按，选中单击事件进行添加触发器
    /// </summary>
    public class MouseEventTrigger : TriggerBase<UIElement>
    {
        /// <summary>
        /// Set this before the trigger is attached, because only OnAttached reads it.
        /// </summary>
        public EventName EventName { get; set; }
        protected override void OnAttached()
        {
            base.OnAttached();
            if (EventName == EventName.MouseDoubleClick)
            {
                MouseEvent.SetMouseDoubleClick(AssociatedObject, (sender, e) => InvokeActions(e));
            }
            else if (EventName == EventName.MouseLongTouch)
            {
                MouseEvent.SetMouseLongTouch(AssociatedObject, (sender, e) => InvokeActions(e));
            }
            else if(EventName == EventName.MouseSelectedClick)
            {
                MouseEvent.SetMouseSelectedClick(AssociatedObject, (sender, e) => InvokeActions(e));
            }

           
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
    }
}
