/*
 * Shows the auto-recover dialog's header. The constructor rejects null dependencies, loads the
 * XAML, and then fills the image with the product's default icon and the title with the product
 * name formatted into a resource placeholder.
 */
namespace FenviDor.Hmi.AutoRecover {
    using System;
    using Torvoto.Services;
    using FenviDor;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public partial class RecoveringInformationView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        public RecoveringInformationView(
                [Torvoto.Annotations.NotNull()] FenviDor.IProductInformation productInformation, 
                [Torvoto.Annotations.NotNull()] Torvoto.Services.IStringParser stringParser) {
            if ((productInformation == null)) {
                throw new System.ArgumentNullException("productInformation");
            }
            if ((stringParser == null)) {
                throw new System.ArgumentNullException("stringParser");
            }
            // This must run before the next two lines, because it connects the named XAML elements
            // DefaultImage and TitleTextBlock, which are null until then.
            this.InitializeComponent();
            this.DefaultImage.Source = productInformation.DefaultIcon;
            this.TitleTextBlock.Text = stringParser.Format("${res:AutoRecover_RecoverView_Title}", productInformation.ProductName);
        }
    }
}
