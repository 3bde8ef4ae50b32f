using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;

namespace Torvoto.Controls
{
    /// <summary>
    /// A text box for an IPv4 address. <see cref="Address"/> follows the text while it holds a valid
    /// address (IPAddress.None otherwise); setting it shows it as dotted text.
    /// </summary>
    public class IPv4TextBox : TextBox
    {
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register("Address", typeof(IPAddress), typeof(IPv4TextBox),
                new FrameworkPropertyMetadata(IPAddress.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAddressChanged));

        private bool _updating;

        public IPv4TextBox()
        {
            MaxLength = 15;
        }

        public IPAddress Address
        {
            get { return (IPAddress)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_updating)
                return;

            _updating = true;
            Address = TryParse(Text) ?? IPAddress.None;
            _updating = false;
        }

        private static void OnAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (IPv4TextBox)d;
            if (box._updating)
                return;

            box._updating = true;
            box.Text = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            box._updating = false;
        }

        private static IPAddress TryParse(string text)
        {
            // Four dotted parts only: IPAddress.TryParse also takes "1" or "1.2" as addresses.
            IPAddress address;
            return text != null && text.Split('.').Length == 4 && IPAddress.TryParse(text, out address)
                   && address.AddressFamily == AddressFamily.InterNetwork
                ? address
                : null;
        }
    }
}
