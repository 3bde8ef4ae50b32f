/*
 * Drives a dialog that shows a QR code image. QRCoder encodes text, and WPF interop turns the
 * bitmap into a bindable ImageSource. Ok closes the dialog with a true result.
 */
using System;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media;
using Caliburn.Micro;
using FenviDor.View;
using ICSharpCode.Core;
using QRCoder;

namespace FenviDor.HMI
{
    public class PaymentQRCodeViewModel : ScreenBase<PaymentQRCodeViewModel>
    {
        public PaymentQRCodeViewModel()
        {
            DisplayName = StringParser.Parse("${res:Torvoto.Payment.Input.Helper}");
        }
        /// <summary>
        /// Setting it raises a change notification, so the bound image refreshes.
        /// </summary>
        public ImageSource CodeSourceImg
        {
            get
            {
                return codeSourceImg;
            }
            set
            {
                codeSourceImg = value;
                this.NotifyOfPropertyChange(() => this.CodeSourceImg);
            }
        }

        private string codePathURL = "https://vendor.example/";

        private ImageSource codeSourceImg;


        /// <summary>
        /// Encodes info at error-correction level Q and renders it with the given module size and
        /// colors and no center icon. It then converts the GDI bitmap through its HBITMAP handle
        /// into a WPF image.
        /// </summary>
        private void LoadQRCode(int pixelsPerModule, string info, System.Drawing.Color qrColor, System.Drawing.Color qrBackgroundColor, int iconSizePercent = 15, int iconBorderWidth = 6)
        {
            ImageSource imgSouce = Imaging.CreateBitmapSourceFromHBitmap(
                               new QRCode(new QRCodeGenerator().CreateQrCode(info, QRCodeGenerator.ECCLevel.Q)).GetGraphic(pixelsPerModule, qrColor, qrBackgroundColor, null, iconSizePercent, iconBorderWidth).GetHbitmap(),
                               IntPtr.Zero,
                               System.Windows.Int32Rect.Empty,
                               System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            CodeSourceImg = imgSouce;
        }

        public void Ok()
        {
            this.TryClose(true);
        }

        private PaymentQRCodeView qRCodeView;
        protected override object CreateView()
        {
            qRCodeView = new PaymentQRCodeView();
            return qRCodeView;
        }
    }
}
