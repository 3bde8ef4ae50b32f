/*
 * Code-behind for the JSON publish configuration view; the constructor only loads its XAML-defined
 * component.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.DataView {
    /// <summary>
    /// JsonConfigPublishView.xaml 的交互逻辑
    /// </summary>
    public partial class JsonConfigPublishView {
        public JsonConfigPublishView() {
            InitializeComponent();
        }
    }
}
