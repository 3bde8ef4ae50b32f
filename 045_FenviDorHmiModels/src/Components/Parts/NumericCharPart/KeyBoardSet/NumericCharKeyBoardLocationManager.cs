/*
 * Resolves locations under a numeric/char part's keyboard settings, where KeyBoard is the only
 * recognised frame.
 */
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;

public class NumericCharKeyBoardLocationManager : LocationManager
{
    private readonly INumericCharKeyBoard _model;

    public NumericCharKeyBoardLocationManager(INumericCharKeyBoard model)
    {
        _model = model ?? throw new ArgumentNullException(nameof(model));
    }
    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
        // Consumes the first frame, and the remaining frames go to the keyboard-config manager.
        // Any other frame throws.
        var location = locatingContext.Dequeue<IdentityLocationFrame>();
        if (location == NumericCharKeyBoardLocationTable.KeyBoard)
        {
			var manager = new KeyBoardConfigLocationManager(_model.KeyBoradConfig);
			return manager.TryGetData(locatingContext, getData);
        }

        throw new NotRecognizedLocationFrameException(location);
    }
}
