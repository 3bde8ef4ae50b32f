/*
 * Resolves a location path below a normal QR code component to either its trigger address or its
 * string address, taking one frame from the context per call. Unlike the popup window managers,
 * both frames resolve regardless of the model's settings.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.QRCodePart;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
  public class QRCodeNormalLocationManager : LocationManager
  {
    private readonly IQRCodeNormalModel _model;
    public QRCodeNormalLocationManager([NotNull] IQRCodeNormalModel model)
    {
      if (model == null) throw new ArgumentNullException("model");
      _model = model;
    }

    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

      if (identityLocationFrame == QRCodeLocationTable.TriggerAddress)
      {
        // If no frames are left, the path names the address itself; otherwise
        // AddressLocationManager resolves the remaining frames inside the address.
        if (!locatingContext.HasFrame)
        {
          if (getData != null)
            getData(_model.TriggerAddress);
          return true;
        }

        return new AddressLocationManager(_model.TriggerAddress).TryGetData(locatingContext, getData);
      }

      if (identityLocationFrame == QRCodeLocationTable.Address)
      {
        if (!locatingContext.HasFrame)
        {
          if (getData != null)
            getData(_model.Address);
          return true;
        }

        return new AddressLocationManager(_model.Address).TryGetData(locatingContext, getData);
      }

      // Any frame other than the two QRCodeLocationTable entries is rejected.
      throw new NotRecognizedLocationFrameException(identityLocationFrame);
    }
  }
}
