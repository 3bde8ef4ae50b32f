/*
 * Pairs the general-property tab view for an ellipse with its view model. The view model wraps
 * EllipseNormalInfo as Model, keeps the owning EllipseViewModel in MainVM and reuses the arc's
 * general-property title resource. CreateView returns a new EllipseNormalView on each call.
 */
using System.Windows;

using FenviDor.Components;

using FenviDor.View;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// EllipseNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class EllipseNormalView
    {
        public EllipseNormalView()
        {
            InitializeComponent();
        }
    }

    public class EllipseNormalViewModel : ScreenBase<EllipseNormalInfo>
    {
        #region Properties

        public EllipseViewModel MainVM { get; private set; }

        #endregion

        #region Constructor
        public EllipseNormalViewModel(EllipseNormalInfo info, EllipseViewModel mainViewModel)
        {
            DisplayName = "${res:FenviDor.Components.Arc.GeneralProperty}".Translate();
            Model = info;
            MainVM = mainViewModel;
        }
        #endregion

        #region Overrides

        protected override object CreateView()
        {
            return new EllipseNormalView();
        }

        #endregion


        /// <summary>
        /// Help context key for this tab; it differs from the arc tab's key even though the title
        /// resource is shared.
        /// </summary>
        public string HelpContextKey
        {
            get { return "Ellipse"; }
        }

    }
}
