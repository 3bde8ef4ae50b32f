/*
 * Resizes a control placed on a canvas by dragging one of its edges or corners, and records the
 * whole drag as one undoable transaction. The thumb's own alignments choose the edges it moves:
 * Top or Left also shift the control's canvas position, while Bottom or Right only change its
 * size. Drag start opens the transaction, each delta adjusts the control held in the DataContext,
 * and drag completion commits the transaction and clears the field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FenviDor.UndoRedo;
using ICSharpCode.Core;
using Reversible;

namespace FenviDor.HMI.SplashScreen
{
    class ResizeThumb : Thumb
    {
        private Transaction _ResizeTrans;

        public ResizeThumb()
        {
            this.DragDelta += new DragDeltaEventHandler(this.ResizeThumb_DragDelta);
            this.DragStarted += new DragStartedEventHandler(this.ResizeThumb_DragStarted);
            this.DragCompleted += new DragCompletedEventHandler(this.ResizeThumb_DragCompleted);
        }

        void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            _ResizeTrans = UndoRedoService.CurrentSession.Begin(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_ResizePic}"), false);
        }

        void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_ResizeTrans != null && !_ResizeTrans.IsFinished)
            {
                _ResizeTrans.Commit();
            }
            _ResizeTrans = null;
        }

        /// <summary>
        /// Resize the designer item.
        /// </summary>
        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Control control = DataContext as Control;
            if (control != null)
            {
                double deltaVertical;
                // Center and Stretch alignments leave the height unchanged.
                switch (VerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        // The clamp keeps the height from going below MinHeight. With ActualHeight
                        // 80, MinHeight 20 and a 70-pixel drag down, the delta is 60 and the
                        // height becomes 20. Dragging up gives a negative delta, which grows the
                        // control and raises its top.
                        deltaVertical = Math.Min(e.VerticalChange, control.ActualHeight - control.MinHeight);
                        double top = Canvas.GetTop(control) + deltaVertical;
                        // A step that would push the top edge above the canvas origin is dropped
                        // entirely, so neither the position nor the height changes.
                        if (top >= 0)
                        {
                            Canvas.SetTop(control, top);
                            control.Height -= deltaVertical;
                        }
                        break;
                    case VerticalAlignment.Bottom:
                        // The sign is flipped because dragging the bottom edge down, a positive
                        // change, must grow the control. The same MinHeight clamp applies.
                        deltaVertical = Math.Min(-e.VerticalChange, control.ActualHeight - control.MinHeight);
                        control.Height -= deltaVertical;
                        break;
                }

                double deltaHorizontal;
                switch (HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        deltaHorizontal = Math.Min(e.HorizontalChange, control.ActualWidth - control.MinWidth);
                        double left = Canvas.GetLeft(control) + deltaHorizontal;
                        if (left >= 0)
                        {
                            Canvas.SetLeft(control, left);
                            control.Width -= deltaHorizontal;
                        }
                        break;
                    case HorizontalAlignment.Right:
                        // The sign is flipped for the right edge, as for the bottom edge, and the
                        // width clamps at MinWidth.
                        deltaHorizontal = Math.Min(-e.HorizontalChange, control.ActualWidth - control.MinWidth);
                        control.Width -= deltaHorizontal;
                        break;
                }
            }
            // The event is marked handled even when the DataContext is not a Control.
            e.Handled = true;
        }
    }
}
