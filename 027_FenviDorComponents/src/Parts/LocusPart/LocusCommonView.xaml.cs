using System.Windows.Controls;

namespace FenviDor.Components.Parts.LocusPart
{
    /// <summary>
    /// The path points page of a trajectory chart (LocusCommonViewModel).
    /// </summary>
    public partial class LocusCommonView : UserControl
    {
        public LocusCommonView()
        {
            InitializeComponent();
        }
    }
}
