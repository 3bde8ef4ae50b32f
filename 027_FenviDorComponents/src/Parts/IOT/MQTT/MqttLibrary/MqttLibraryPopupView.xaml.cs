namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class MqttLibraryPopupView
    {
        public MqttLibraryPopupView()
        {
            InitializeComponent();
        }
    }
}
