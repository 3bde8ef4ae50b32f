/*
 * Lets a user drag a control across a canvas as one undoable step. Drag start opens a transaction
 * on the current undo/redo session, each drag delta shifts the control held in the DataContext by
 * the mouse offset, and drag completion commits the transaction if it is still open. The
 * transaction field is shared by the three handlers and is reset after every drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FenviDor.UndoRedo;
using ICSharpCode.Core;
using Reversible;

namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    /// Custom thumb that can be applied to ContentControls.
    /// </summary>
    class MoveThumb : Thumb
    {
        private Transaction _MoveTrans;

        public MoveThumb()
        {
            this.DragDelta += new DragDeltaEventHandler(this.MoveThumb_DragDelta);
            this.DragStarted += new DragStartedEventHandler(this.MoveThumb_DragStarted);
            this.DragCompleted += new DragCompletedEventHandler(this.MoveThumb_DragCompleted);
        }

        void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            _MoveTrans = UndoRedoService.CurrentSession.Begin(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_MovePic}"), false);
        }

        void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_MoveTrans != null && !_MoveTrans.IsFinished)
            {
                _MoveTrans.Commit();
            }
            // Cleared even when the transaction had already finished, so the next drag always
            // begins its own.
            _MoveTrans = null;
        }

        /// <summary>
        /// Move the control on drag.
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Control control = DataContext as Control;
            if (control != null)
            {
                // Offsets add to the current Canvas position: Left 100 with a HorizontalChange of
                // 5 gives 105. An unset Canvas.Left reads as NaN, and the sum stays NaN.
                double left = Canvas.GetLeft(control) + e.HorizontalChange;
                double top = Canvas.GetTop(control) + e.VerticalChange;
                Canvas.SetLeft(control, left);
                Canvas.SetTop(control, top);
            }
        }
    }
}
