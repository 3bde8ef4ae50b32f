/*
 * Validates the addresses of a normal QR code component by checking each address that
 * QRCodeNormalAddressProvider reports under the parent location. It also offers resource messages
 * for a character count that is out of range, one for Unicode and one for ASCII, as static methods
 * that need no instance.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Components.Parts.QRCodePart;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
  public class QRCodeNormalChecker : IChecker
  {
    private readonly IQRCodeNormalModel _model;
    public QRCodeNormalChecker([NotNull] IQRCodeNormalModel model)
    {
      if (model == null) throw new ArgumentNullException("model");
      _model = model;
    }

    public void Check(IRuleContext ruleContext, Location parentLocation)
    {
      if (ruleContext == null) throw new ArgumentNullException("ruleContext");
      if (parentLocation == null) throw new ArgumentNullException("parentLocation");

      var qrCodeNormalAddressProvider = new QRCodeNormalAddressProvider(_model);
      // Each result pairs an address with its location, so errors point at the option that holds
      // the address.
      foreach (var result in qrCodeNormalAddressProvider.GetAddresses(parentLocation))
      {
        AddressUtils.Check(result.Address, ruleContext, result.Location);
      }
    }

    public static string GetUnicodeCountOutOfRangeMessage()
    {
      return StringParser.Parse("${res:QRCodeForUnicodeLength}");
    }

    public static string GetASCIICountOutOfRangeMessage()
    {
      return StringParser.Parse("${res:QRCodeForASCIILength}");
    }
  }
}
