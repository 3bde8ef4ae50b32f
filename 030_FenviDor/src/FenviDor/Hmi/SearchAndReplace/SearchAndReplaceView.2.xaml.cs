/*
 * Code-behind for the search-and-replace control. It takes keyboard focus on mouse down and
 * reports, through IWindowPositionAware, a fixed settings key and that the window cannot be
 * resized.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.View;

namespace FenviDor.Hmi.SearchAndReplace
{
    public partial class SearchAndReplaceView : UserControl, IWindowPositionAware
    {
        #region Constructors and Destructors

        public SearchAndReplaceView()
        {
            this.InitializeComponent();
        }

        #endregion
        #region Event Handling

        private void TopViewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The event is marked handled only when focus was actually taken; otherwise it keeps
            // routing.
            if(this.Focus())
            {
                e.Handled = true;
            }
        }

        #endregion

        #region IWindowPositionAware Members

        public string PropertyName { get { return "SearchAndReplaceView_WindowBounds"; } }

        public bool IsResizable { get { return false; } }

        #endregion
    }
}
