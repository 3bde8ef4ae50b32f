namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// EllipseNormalView.xaml 的交互逻辑 (the view that EllipseNormalViewModel.xaml.cs held beside the older view model).
    /// </summary>
    public partial class EllipseNormalView
    {
        public EllipseNormalView()
        {
            InitializeComponent();
        }
    }
}
