/*
 * Code-behind for the save-to-text-library dialog view; its constructor only loads the XAML
 * layout.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Tag
{
    public partial class SaveToTextLibView : UserControl
    {
        public SaveToTextLibView()
        {
            InitializeComponent();
        }
    }
}
