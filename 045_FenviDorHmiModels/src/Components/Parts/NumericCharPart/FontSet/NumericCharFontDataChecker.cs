/*
 * Validates the font settings of a numeric/char part and resolves the locations of those errors.
 * The checker first runs the general font-with-style checker under the FontStyle frame. Then, only
 * for character display or input with UseFontStyle off, it flags a monospaced font when the
 * encoding is Unicode and a graphic font when the encoding is not ASCII-only. The location manager
 * repeats the same conditions: for Monospaced and GraphicalFont frames it returns true only when
 * that error condition holds, and it hands FontStyle frames to the general font location manager.
 * Both classes take the same three inputs, so any change to one condition must be made in both.
 */
using System;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Services.Fs;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.FontSet;

public class NumericCharFontDataChecker
{
    private readonly INewFontWithFontStyleData _model;
    private readonly INumericCharCharSetting _charSetting;
    private readonly INumericCharNormal _normal;

    public NumericCharFontDataChecker(INewFontWithFontStyleData model
    ,INumericCharCharSetting charSetting
    ,INumericCharNormal normal)
    {
        _model = model ?? throw new ArgumentNullException(nameof(model));
        _charSetting = charSetting ?? throw new ArgumentNullException(nameof(charSetting));
        _normal = normal ?? throw new ArgumentNullException(nameof(normal));
    }

    public void Check(IRuleContext ruleContext, Location parentLocation)
    {
        if (ruleContext is null)
        {
            throw new ArgumentNullException(nameof(ruleContext));
        }
        if (parentLocation is null)
        {
            throw new ArgumentNullException(nameof(parentLocation));
        }

        var checker = new NewFontWithFontStyleChecker(_model);
        checker.Check(ruleContext, parentLocation.AppendNew(NumericCharFontLocationTable.FontStyle));
        // Numeric operation modes skip both font rules below; only CharDisplay and CharInput are
        // checked.
        if (_normal.OperationAttrib == OperationAttrib.CharDisplay || _normal.OperationAttrib == OperationAttrib.CharInput)
        {
            // When a font style is used, the font comes from the style, and only the general check
            // above applies.
            if (!_model.UseFontStyle)
            {
                // Under a Unicode encoding a monospaced font is reported as an error.
                if (_charSetting.Encoding.IsUnicode)
                {
                    if (_model.Font.IsMonospaced)
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:HMI_NumericCharFontMonospacedRule}"),
                            parentLocation.AppendNew(NumericCharFontLocationTable.Monospaced));
                    }
                }

                // Any encoding that is not ASCII-only rejects graphic fonts. A Unicode encoding
                // can therefore raise both errors at once if the font is both monospaced and
                // graphic.
                if (!_charSetting.Encoding.IsOnlyAscii)
                {
                    if (_model.Font.FontType == FontType.Graphic)
                    {
                        ruleContext.AddErrorResult(
                            StringParser.Parse("${res:NumericChar.NotSupportedGraphicFont}"),
                            parentLocation.AppendNew(NumericCharFontLocationTable.GraphicalFont));
                    }
                }
            }
        }

    }
}

public class NumericCharFontDataLocationManager : LocationManager
{
    private readonly INewFontWithFontStyleData _model;
    private readonly INumericCharCharSetting _charSetting;
    private readonly INumericCharNormal _normal;
    
    public NumericCharFontDataLocationManager(INewFontWithFontStyleData model
    ,INumericCharCharSetting charSetting
    ,INumericCharNormal normal)
    {
        _model = model ?? throw new ArgumentNullException(nameof(model));
        _charSetting = charSetting ?? throw new ArgumentNullException(nameof(charSetting));
        _normal = normal ?? throw new ArgumentNullException(nameof(normal));
    }

    /// <summary>
    /// Answers whether the error at the given location still applies, by re-evaluating the
    /// checker's condition for that frame.
    /// </summary>
    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
        if (locatingContext is null)
        {
            throw new ArgumentNullException(nameof(locatingContext));
        }

        // Consumes the first frame. For FontStyle, the remaining frames are passed on to the
        // nested manager.
        var location = locatingContext.Dequeue<IdentityLocationFrame>();
        // Each table read creates a new frame, so this match depends on how IdentityLocationFrame
        // defines ==, not on instance identity.
        if (location == NumericCharFontLocationTable.Monospaced)
        {
            if (!_model.UseFontStyle)
            {
                if (_normal.OperationAttrib == OperationAttrib.CharDisplay || _normal.OperationAttrib == OperationAttrib.CharInput)
                {
                    if (_charSetting.Encoding.IsUnicode)
                    {
                        return _model.Font.IsMonospaced;
                    }
                }
            }

            // Any failed outer condition means the error cannot occur, so false is returned.
            return false;
        }

        if (location == NumericCharFontLocationTable.GraphicalFont)
        {
            if (!_model.UseFontStyle)
            {
                if (_normal.OperationAttrib == OperationAttrib.CharDisplay || _normal.OperationAttrib == OperationAttrib.CharInput)
                {
                    if (!_charSetting.Encoding.IsOnlyAscii)
                    {
                        return _model.Font.FontType == FontType.Graphic;
                    }
                }
            }

            return false;
        }

        if (location == NumericCharFontLocationTable.FontStyle)
        {
            var manager = new NewFontWithFontStyleLocationManager(_model);
            return manager.TryGetData(locatingContext, getData);
        }

        // Any frame other than the three in NumericCharFontLocationTable throws.
        throw new NotRecognizedLocationFrameException(location);
    }
}
