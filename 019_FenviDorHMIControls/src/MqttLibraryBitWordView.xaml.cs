namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class MqttLibraryBitWordView
    {
        public MqttLibraryBitWordView()
        {
            InitializeComponent();
        }
    }
}
