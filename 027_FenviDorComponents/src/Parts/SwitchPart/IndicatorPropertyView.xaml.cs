/*
 * Code-behind for the indicator property page. It gives the view model the generated ContentColumn
 * and word condition box through IIndicatorPropertyView. It answers locate requests by mapping
 * each IndicatorPropertyLocationTable frame to the matching control on this view.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SwitchPart
{
    public partial class IndicatorPropertyView : IIndicatorPropertyView, ILocator
    {
        public IndicatorPropertyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Explicit implementation, so the view model can reach the column, for example to change
        /// its header, without it being public on the view.
        /// </summary>
        DataGridTextColumn IIndicatorPropertyView.ContentColumn
        {
            get
            {
                return ContentColumn;
            }
        }
        public FenviDor.HMI.Controls.WordConditionBox WordConditionBox
        {
            get { return wordConditionBox1; }
        }

        /// <summary>
        /// The dictionary is built inside a lambda, so the controls are looked up only when
        /// LocatingHelper invokes it, not when Locate is called.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
        {

            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                 new System.Collections.Generic.Dictionary<IdentityLocationFrame, System.Windows.FrameworkElement>
                 {
                    { IndicatorPropertyLocationTable.BitAddress, BitAddress},
                    { IndicatorPropertyLocationTable.WordAddress, WordAddress},
                    { IndicatorPropertyLocationTable.MultiCombineAddress, MultiCombineAddress},
                    { IndicatorPropertyLocationTable.wordConditionBox1, wordConditionBox1},
                    { IndicatorPropertyLocationTable.InvalidInputNotificationAddress, InvalidInputNotificationAddress},
                 }
                );

        }
    }
}
