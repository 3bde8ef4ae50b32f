/*
 * Restricts what can be typed into the control's four value text boxes: each box's PreviewKeyDown
 * handler passes the key to one shared static check, which lets it through or marks it handled.
 */
namespace FenviDor.GraphicsDesigner.PublicProperty {
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// PublicPropertyView
    /// </summary>
    public partial class PublicPropertyView : UserControl {

        public PublicPropertyView() {
            InitializeComponent();
        }

        /// <summary>
        /// All four handlers are identical and delegate to RejectNonNumericKey, so changing the
        /// allowed keys there changes all four boxes at once.
        /// </summary>
        private void ValueTextBox1_PreviewKeyDown(object sender, KeyEventArgs e) {
            RejectNonNumericKey(e);
        }

        private void ValueTextBox2_PreviewKeyDown(object sender, KeyEventArgs e) {
            RejectNonNumericKey(e);
        }

        private void ValueTextBox3_PreviewKeyDown(object sender, KeyEventArgs e) {
            RejectNonNumericKey(e);
        }

        private void ValueTextBox4_PreviewKeyDown(object sender, KeyEventArgs e) {
            RejectNonNumericKey(e);
        }

        /// <summary>
        /// Because this runs during the preview phase, setting Handled stops the key before the
        /// text box processes it.
        /// </summary>
        private static void RejectNonNumericKey(KeyEventArgs e) {
            Key key = e.Key;
            if (key >= Key.D0 && key <= Key.D9) {
                return;
            }
            if (key >= Key.NumPad0 && key <= Key.NumPad9) {
                return;
            }
            // Space, minus, editing and caret-moving keys are also allowed.
            if (key == Key.Space
                || key == Key.OemMinus
                || key == Key.Back
                || key == Key.Delete
                || key == Key.Left
                || key == Key.Right
                || key == Key.Tab) {
                return;
            }
            // Every other key ends up here, for example Key.A or Key.OemPeriod, so a letter or
            // decimal point is never typed.
            e.Handled = true;
        }
    }
}
