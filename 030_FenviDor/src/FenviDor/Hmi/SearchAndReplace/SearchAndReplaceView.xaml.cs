using System.Windows.Input;
using FenviDor.View;

namespace FenviDor.Hmi.SearchAndReplace
{
  /// <summary>
  /// Interaction logic for SearchAndReplaceView.xaml
  /// </summary>
  public partial class SearchAndReplaceView : IWindowPositionAware
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SearchAndReplaceView" /> class.
    /// </summary>
    public SearchAndReplaceView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Handles the MouseLeftButtonDown event of the view.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
    private void SearchAndReplaceView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Clicking the dialog's background takes keyboard focus. The event is marked handled only
      // when focus succeeds; otherwise it keeps routing.
      if (this.Focus())
        e.Handled = true;
    }

    /// <summary>
    /// Gets the name of the property.
    /// </summary>
    /// <value>
    /// The name of the property.
    /// </value>
    public string PropertyName
    {
      get
      {
        // Constant key for the saved window bounds. Changing it stops previously saved bounds from
        // being found under this name.
        return "SearchAndReplaceView_WindowBounds";
      }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="IWindowPositionAware" /> is resizable.
    /// </summary>
    /// <value>
    ///   <c>true</c> if resizable; otherwise, <c>false</c>.
    /// </value>
    public bool IsResizable
    {
      get
      {
        // Matches the no-resize dialog settings the manager uses to open this view.
        return false;
      }
    }
  }
}
