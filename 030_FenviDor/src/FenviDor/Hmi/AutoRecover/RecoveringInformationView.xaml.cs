/*
 * Code-behind for a dialog view that shows the product's default icon and a title built from a
 * localized resource with the product name formatted into it.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor;

namespace FenviDor.Hmi.AutoRecover
{
    public partial class RecoveringInformationView
    {
        public RecoveringInformationView(
            [NotNull] IProductInformation productInformation,
            [NotNull] IStringParser stringParser)
        {
            // Both services are checked before InitializeComponent, so a null argument fails
            // before any visual tree is built.
            if (productInformation == null) throw new ArgumentNullException("productInformation");
            if (stringParser == null) throw new ArgumentNullException("stringParser");

            InitializeComponent();

            DefaultImage.Source = productInformation.DefaultIcon;

            TitleTextBlock.Text = stringParser.Format("${res:AutoRecover_RecoverView_Title}", productInformation.ProductName);
        }
    }
}
