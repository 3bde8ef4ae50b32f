/*
 * Code-behind for the numeric-setting user control; its constructor only loads the XAML-defined
 * layout through InitializeComponent.
 */
namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet
{
    using System.Windows.Controls;
    using FenviDor.Hmi.Locating;
    using FenviDor.Locating;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    
    public partial class NumericCharNumericSettingView : UserControl
    {
        public NumericCharNumericSettingView()
        {
            this.InitializeComponent();
        }
    }
}
