/*
 * Code-behind for the combination type dialog view; its constructor only loads its XAML-defined
 * components.
 */
using System.Data;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// CombinationTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class CombinationTypeView
    {
        public CombinationTypeView()
        {
            this.InitializeComponent();
        }
    }
}
