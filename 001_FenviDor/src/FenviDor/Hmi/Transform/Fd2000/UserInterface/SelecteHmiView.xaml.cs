namespace FenviDor.Hmi.Transform.Fd2000.UserInterface
{
    using System.Windows.Controls;

    /// <summary>
    /// Logic for selecte hmi view.
    /// </summary>
    public partial class SelecteHmiView : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelecteHmiView"/> class.
        ///   ctor
        /// </summary>
        public SelecteHmiView()
        {
            // Loads the XAML, whose combo boxes bind to the lists and selections of the view model
            // and show the Value of each pair.
            this.InitializeComponent();
        }

        #endregion
    }
}
