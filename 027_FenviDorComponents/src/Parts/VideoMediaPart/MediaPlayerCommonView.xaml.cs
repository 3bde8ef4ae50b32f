/*
 * Code-behind for the shared media player settings view; it only loads the XAML layout when
 * constructed.
 */
using System.Windows.Controls;
using FenviDor.Hmi.Address;
using FenviDor.Hmi;

namespace FenviDor.Components.Parts.VideoMediaPart {
	/// <summary>
	/// MediaPlayerCommonView.xaml 的交互逻辑
	/// </summary>
	public partial class MediaPlayerCommonView : UserControl {
        public MediaPlayerCommonView() {
			this.InitializeComponent();
		}
    }
}
