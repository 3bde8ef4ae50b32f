#region Using Statements

using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using FenviDor.View;

#endregion

namespace FenviDor.Hmi.Transform.Fd2000.UserInterface
{
    /// <summary>
    /// Interaction logic for TransformationBrowserView.xaml
    /// </summary>
    public partial class TransformationBrowserView : UserControl, IWindowPositionAware
    {
        /// <summary>
        /// Simple constructor.
        /// </summary>
        public TransformationBrowserView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName
        {
            get
            {
                // This key names the stored window bounds. It is the same key as the import
                // dialog, so both dialogs share one saved position.
                return "ImportDialog.WindowBounds";
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FenviDor.View.IWindowPositionAware"/> is resizable.
        /// </summary>
        /// <value><c>true</c> if resizable; otherwise, <c>false</c>.</value>
        public bool IsResizable
        {
            get
            {
                // The dialog is not resizable, so only its position is restored, not its size.
                return false;
            }
        }

        /// <summary>
        /// Sets the focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        /// The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void SetFocus(
            object sender,
            RoutedEventArgs e)
        {
            // This runs from the text box's Loaded event. The element is in the visual tree by
            // then and can take focus, so the user can type the file path right away.
            this.SourceProjectFileNameTextBox.Focus();
        }
    }
}
