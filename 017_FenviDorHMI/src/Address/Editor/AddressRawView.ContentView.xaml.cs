/*
 * Code-behind for a WPF user control that only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Address.Editor {
        public partial class LabelContentView : UserControl {
		public LabelContentView() {
			this.InitializeComponent();
		}
	}
}
