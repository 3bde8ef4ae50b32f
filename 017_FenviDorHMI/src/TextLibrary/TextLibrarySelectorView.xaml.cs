/*
 * Code-behind for the text library selector view that also takes part in locating. Locate hands
 * the context to LocatingHelper along with a factory that maps the TextLibId location frame to the
 * view's ComboBox, so that frame resolves to the combo box once the view has loaded.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Locating;

namespace FenviDor.Hmi.TextLibrary
{
	/// <summary>
	/// TextLibrarySelectorView.xaml 的交互逻辑
	/// </summary>
	public partial class TextLibrarySelectorView : UserControl, ILocator
    {
        public TextLibrarySelectorView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
				{
					{TagPropertyLocationTable.TextLibId, ComboBox}
				});
        }
    }
}
