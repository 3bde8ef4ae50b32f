namespace FenviDor.Components.Parts.IOT.MQTT.ToolView
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class ReplicatorToolView
    {
        public ReplicatorToolView()
        {
            InitializeComponent();
        }
    }
}
