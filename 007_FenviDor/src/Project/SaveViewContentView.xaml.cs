using System.Windows.Controls;

namespace FenviDor.Project
{
	/// <summary>
	/// SaveViewContentView interaction logic
	/// </summary>
	public partial class SaveViewContentView : UserControl
	{
		/// <summary>
		/// Standard XAML view constructor.
		/// </summary>
		public SaveViewContentView()
		{
			InitializeComponent();
		}
	}
}
