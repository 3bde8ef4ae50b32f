using System.Windows.Controls;

namespace FenviDor.Project
{
	/// <summary>
	/// InitPasswordView interaction logic
	/// </summary>
	public partial class InitPasswordView : UserControl
	{
		/// <summary>
		/// Standard XAML view constructor.
		/// </summary>
		public InitPasswordView()
		{
			InitializeComponent();
		}
	}
}
