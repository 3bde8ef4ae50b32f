// Stand-in for the IDE host's ICSharpCode.Core.Presentation.SplitButton: a button with a drop-down
// menu that opens below it when its arrow part is pressed.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ICSharpCode.Core.Presentation
{
    public class SplitButton : ButtonBase
    {
        public static readonly DependencyProperty DropDownMenuProperty =
            DependencyProperty.Register("DropDownMenu", typeof(ContextMenu), typeof(SplitButton), new FrameworkPropertyMetadata(null));

        public ContextMenu DropDownMenu
        {
            get { return (ContextMenu)GetValue(DropDownMenuProperty); }
            set { SetValue(DropDownMenuProperty, value); }
        }

        /// <summary>A click on the arrow part (the right 14 pixels) opens the drop-down menu below the
        /// button; elsewhere it is a plain click.</summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            if (DropDownMenu == null || e.GetPosition(this).X < ActualWidth - 14)
            {
                base.OnMouseLeftButtonDown(e);
                return;
            }
            e.Handled = true;
            DropDownMenu.PlacementTarget = this;
            DropDownMenu.Placement = PlacementMode.Bottom;
            DropDownMenu.IsOpen = true;
        }
    }
}
