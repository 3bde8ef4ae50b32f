using System.Windows.Controls;

namespace FenviDor.Project
{
	/// <summary>
	/// SaveAsView interaction logic
	/// </summary>
	public partial class SaveAsView : UserControl
	{
		/// <summary>
		/// Standard XAML view constructor.
		/// </summary>
		public SaveAsView()
		{
			InitializeComponent();
		}
	}
}
