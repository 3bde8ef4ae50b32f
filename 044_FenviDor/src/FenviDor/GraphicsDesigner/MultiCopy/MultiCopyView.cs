using System;
using System.Windows;
using System.ComponentModel;

namespace FenviDor.GraphicsDesigner.MultiCopy {
	/// <summary>
	/// Interaction logic for MultiCopyView.xaml
	/// </summary>
	public class MultiCopyView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
		
		internal System.Windows.Controls.RadioButton CopyNumAndInnerRadio;
		
		internal System.Windows.Controls.RadioButton MouseCopyNumRadio;
		
		internal System.Windows.Controls.RadioButton MouseCopyInnerRadio;
		
		internal System.Windows.Controls.Button OK;
		
		private bool _contentLoaded;
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent() {
			if (_contentLoaded) {
				return;
			}
			_contentLoaded = true;
			System.Uri resourceLocater = new System.Uri("/FenviDor.GraphicsDesigner;component/multicopy/multicopyview.xaml", System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocater);
		}
		
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
			switch (connectionId)
			{
			case 1:
			this.CopyNumAndInnerRadio = ((System.Windows.Controls.RadioButton)(target));
			return;
			case 2:
			this.MouseCopyNumRadio = ((System.Windows.Controls.RadioButton)(target));
			return;
			case 3:
			this.MouseCopyInnerRadio = ((System.Windows.Controls.RadioButton)(target));
			return;
			case 4:
			this.OK = ((System.Windows.Controls.Button)(target));
			return;
			}
			this._contentLoaded = true;
		}
		
		public MultiCopyView() {
			this.InitializeComponent();
		}
	}
}
