namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// View of FontTemplateViewModel: the project's font templates to pick from, with the editor opened on the
    /// selected row when editing is allowed.
    /// </summary>
    public partial class FontTemplateView
    {
        public FontTemplateView()
        {
            InitializeComponent();
        }
    }
}
