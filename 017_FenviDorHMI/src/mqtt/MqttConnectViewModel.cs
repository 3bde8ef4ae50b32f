using FenviDor.Hmi.Common;
using FenviDor.Hmi.Mqtt;
using FenviDor.View;

namespace FenviDor.HMI.mqtt
{
    /// <summary>
    /// The connection page of the MQTT settings (<see cref="MqttConnectView"/>; MqttConfigViewModel shows
    /// it with the connection it loaded or imported): edits that connection in place, and its three
    /// browse buttons pick the client certificate, server certificate and client key files.
    /// </summary>
    public sealed class MqttConnectViewModel : ScreenWithModel<MqttConnectInfo>
    {
        /// <summary>
        /// The storage targets the connection's StoreType is chosen from.
        /// </summary>
        public StoreTypeCollection StoreTypeCollection { get; } = StoreTypeCollection.Fetch();

        public void BrowseClient()
        {
            var path = Browse();
            if (path != null)
            {
                Model.ClientCertPath = path;
            }
        }

        public void BrowseServer()
        {
            var path = Browse();
            if (path != null)
            {
                Model.ServerCertPath = path;
            }
        }

        public void BrowseClientPem()
        {
            var path = Browse();
            if (path != null)
            {
                Model.ClientPrivatePemPath = path;
            }
        }

        /// <summary>
        /// The picked file, or null when the dialog is cancelled.
        /// </summary>
        private static string Browse()
        {
            var dialog = FileBrowseHelper.OpenFileDialog("*.pem", "Certificate files|*.pem;*.crt;*.cer;*.key|All files|*.*");
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
